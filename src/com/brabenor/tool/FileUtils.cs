using System.IO;

namespace com.brabenor.tool
{
    public static class FileUtils
    {
        /// <summary>
        /// Writes text to path/name, creating the folder if needed and replacing any old file.
        /// </summary>
        public static void writeFile(string path, string name, string text)
        {
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, name), text);
        }
    }
}
