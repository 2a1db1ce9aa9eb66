/*
 * Reads and writes whole text files as UTF-8 strings.
 */
using System.IO;
using System.Text;

/// <summary>
/// 自定义工具类
/// </summary>
public static class MyTools
{
    /// <summary>
    /// 从文件中读取出字符串
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <returns>字符串数据</returns>
    public static string ReadStringFromFile(string path)
    {
        try
        {
            //判断文件是否存在，不存在则创建  
            if (!File.Exists(path))
            {
                // Disposing the stream that File.Create returns releases the handle, so the
                // FileStream below can open the file. A missing file therefore yields an empty
                // string rather than an error.
                File.Create(path).Dispose();
            }

            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
            {
                // A UTF-8 reader detects and skips a leading byte-order mark, so text written by
                // WriteStringToFile comes back without it.
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);

                string data = reader.ReadToEnd();
                reader.Close();
                reader.Dispose();
                stream.Close();
                stream.Dispose();

                return data;
            }
        }
        catch (System.IO.IOException exc)
        {

            throw exc;
        }
    }

    /// <summary>
    /// 把字符串写入文件
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="text">字符串</param>
    public static void WriteStringToFile(string path, string text)
    {
        try
        {
            // FileMode.Create truncates an existing file, so its old contents are fully replaced.
            // With Encoding.UTF8 the writer emits a byte-order mark before the text.
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
                writer.Write(text);
                writer.Flush();
                writer.Close();
                writer.Dispose();
                stream.Close();
                stream.Dispose();
            }
        }
        catch (System.IO.IOException exc)
        {
            throw exc;
        }

    }
}
