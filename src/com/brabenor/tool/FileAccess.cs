/*
 * Reads and writes files under Unity's persistentDataPath; each method puts that directory and a
 * separator in front of the given relative path. There are byte and text variants for both reading
 * and writing. The byte reader returns null when the read fails. The text reader returns an empty
 * string when the file is missing.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.brabenor.tool
{
    public static class FileAccess
    {
        public static void WriteFile(string path, byte[] data)
        {
            FileStream file = null;
            path = Application.persistentDataPath + Path.DirectorySeparatorChar + path;
            // FileMode.Create makes a new file or truncates an existing one, so old content is
            // fully replaced.
            file = File.Open(path, FileMode.Create);
            file.Write(data, 0, data.Length);
            file.Close();
        }

        public static byte[] ReadFile(string path)
        {
            FileStream file = null;
            path = Application.persistentDataPath + Path.DirectorySeparatorChar + path;
            // Any exception, such as a missing file, is swallowed here and falls through to return
            // null.
            try
            {
                file = File.Open(path, FileMode.Open);
                if (file != null)
                {
                    byte[] bytes = new byte[file.Length];
                    file.Read(bytes, 0, (int)file.Length);
                    file.Close();
                    return bytes;
                }
            }
            catch (System.Exception)
            {

            }

            return null;
        }
        public static String ReadFileString(string path)
        {
            path = Application.persistentDataPath + Path.DirectorySeparatorChar + path;
            if (File.Exists(path))
            {
                return File.ReadAllText(path);
            }
            else
            {
                return "";
            }
        }
        public static void WriteFileString(string path, String data)
        {
            path = Application.persistentDataPath + Path.DirectorySeparatorChar + path;
            // WriteAllText overwrites any existing file at this path.
            File.WriteAllText(path, data);
        }

    }
}
