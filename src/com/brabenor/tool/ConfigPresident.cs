/*
 * Loads key=value lines from a file into a dictionary, lets callers read and change entries, and
 * writes every entry back on Save. Keys and values are trimmed at load, and a missing or empty
 * file starts with an empty table.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace com.brabenor.tool
{
	/*
	 * 通用文件类 
	 * 用于管理保存读取持久化数据
	 * 
	 */

	public class ConfigPresident
	{
		private Dictionary<string, string> dic;
		private string file;
		public ConfigPresident(string file)
		{
			this.file = file;
			
			dic = new Dictionary<string, string>();
			string readbuffer = FileAccess.ReadFileString(file);
			if (string.IsNullOrEmpty(readbuffer))
			{
				return;
			}

			StringReader sr = new StringReader(readbuffer);
			string line;
			// Reading stops at the first empty line, so entries after a blank line are not loaded.
			while (!string.IsNullOrEmpty((line = sr.ReadLine())))
			{
				int index = line.IndexOf('=');
				if (index < 0) continue;
				string key = line.Substring(0, index);
				// For example, " name = Bob " gives key "name" and value "Bob". Only the first '='
				// splits the line, so "a=b=c" gives the value "b=c".
				string value = line.Substring(index + 1, line.Length - index - 1);
				// A key that appears twice makes Add throw and ends construction.
				dic.Add(key.Trim(), value.Trim());
			}
		}

		public string GetValue(string key)
		{
			if (dic.ContainsKey(key))
			{
				return dic[key];
			}
			// Missing keys return an empty string rather than null.
			return "";
		}

		public void SetValue(string key, string value)
		{
			if (dic.ContainsKey(key))
			{
				dic[key] = value;
			}
			else
			{
				dic.Add(key, value);
			}
		}

		public void Save()
		{
			string buffer = "";
			foreach (var kv in dic)
			{
				// Values from SetValue are written untrimmed. A value containing a newline would
				// load back as separate lines.
				buffer += kv.Key + "=" + kv.Value + "\n";
			}
			FileAccess.WriteFileString(file, buffer);
		}
	}
}
