using System;
using System.IO;
using UnityEngine;
namespace UnityEditor.XCodeEditor
{	
	/// <summary>
	/// Edits a text file in place by inserting after, or replacing, a marker string. The
	/// constructor only logs a missing file, so later calls on it will throw.
	/// </summary>
	public class XClass: IDisposable
	{
	    private string filePath;

		public XClass( string fPath )
		{
		    filePath = fPath;
			if( !File.Exists (filePath) ){
				Debug.LogError(filePath+"路径下文件不存在");
				return;
			}
		}
		
		/// <summary>
		/// Puts text on its own line after the line holding the first match of the marker. With
		/// "a\nMARK x\nb" it gives "a\nMARK x\n&lt;text&gt;\nb".
		/// </summary>
		public void WriteBelow( string below, string text ) {
            StreamReader sr = new StreamReader(filePath);
            string content = sr.ReadToEnd();
            sr.Close();

            int index = content.IndexOf(below);
            if (index == -1) {
                Debug.LogError(filePath+ "中没有找到标致"+ below);
                return;
            }
            //找到所在行的末尾
            int rowIndex = content.IndexOf("\n", index + below.Length);
            // The marker is on the last line with no newline, so the text goes at the end of the
            // file.
            if (rowIndex == -1) {
                rowIndex = content.Length;
            }
            content = content.Substring(0, rowIndex) + "\n" + text + "\n" + content.Substring(rowIndex);

            StreamWriter sw = new StreamWriter(filePath);
            sw.Write(content);
            sw.Close();
		}

        public void Replace(string below, string newText) {
            StreamReader sr = new StreamReader(filePath);
            string content = sr.ReadToEnd();
            sr.Close();

            int index = content.IndexOf(below);
            if (index == -1)
            {
                Debug.LogError(filePath + "中没有找到标致" + below);
                return;
            }
            
            // Replaces every occurrence, not only the first.
            content = content.Replace(below, newText);

            StreamWriter sw = new StreamWriter(filePath);
            sw.Write(content);
            sw.Close();
        }
		
		public void Dispose(){}
    }
}
