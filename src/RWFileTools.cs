/*
 * Static helpers that read a whole file as UTF-8 text or replace a file's contents with a string.
 * The two read methods differ only on a missing file: one returns null, the other throws
 * IOException. The two write methods differ only in whether a UTF-8 byte order mark is written.
 * None of them changes the text itself, and any IOException raised inside is caught and thrown
 * again to the caller.
 */
using System.Text;
using System.IO;

public static class RWFileTools
{
    public static string ReadStringFromFile(string path)
    {
        try
        {
            // A missing file yields null rather than an exception, so callers must check for null;
            // an existing empty file yields an empty string.
            if (!File.Exists(path))
            {
                return null;
            }
            using (FileStream fs = new FileStream(path, System.IO.FileMode.Open))
            {
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                string text = sr.ReadToEnd();
                // Closing the reader also closes fs; the later Close and Dispose calls and the
                // using block run on an already closed stream.
                sr.Close();
                sr.Dispose();
                fs.Close();
                fs.Dispose();
                return text;
            }
        }
        catch (IOException io)
        {
            throw io;
        }
    }

    public static void WriteStringToFile(string path, string text)
    {
        try
        {
            // FileMode.Create makes the file or truncates an existing one, so earlier contents are
            // lost.
            using (FileStream fs = new FileStream(path, System.IO.FileMode.Create))
            {
                // Passing false suppresses the byte order mark, so the file begins directly with
                // the text's bytes.
                UTF8Encoding encoding = new UTF8Encoding(false);
                StreamWriter sw = new StreamWriter(fs, encoding);
                sw.Write(text);
                sw.Flush();
                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
            }
        }
        catch (IOException io)
        {
            throw io;
        }
    }


    public static string ReadDecryptStringFromFile(string path)
    {
        try
        {
            if (!File.Exists(path))
            {
                // Unlike ReadStringFromFile, a missing file is reported as an IOException, which
                // the catch below throws again.
                throw (new IOException("File not exists!"));
            }
            using (FileStream fs = new FileStream(path, System.IO.FileMode.Open))
            {
                StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                string EncryptText = sr.ReadToEnd();

                sr.Close();
                sr.Dispose();
                fs.Close();
                fs.Dispose();
                return EncryptText;
            }
        }
        catch (IOException io)
        {
            throw io;
        }
    }

    public static void WriteEncryptStringToFile(string path, string text)
    {
        try
        {
            using (FileStream fs = new FileStream(path, System.IO.FileMode.Create))
            {
                // Encoding.UTF8 makes the writer emit a byte order mark at the start of the new
                // file; the StreamReader in the read methods recognises it and drops it.
                StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                sw.Write(text);
                sw.Flush();
                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
            }
        }
        catch (IOException io)
        {
            throw io;
        }
    }
}
