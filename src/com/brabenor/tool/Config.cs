using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.brabenor.tool
{
	/*
	 * 只读配置，key=value 每行一条
	 * 用于 Resources/Data 下的配置文件
	 */
	public class Config
	{
		private Dictionary<string, string> dic = new Dictionary<string, string>();

		public static Config CreateConfigWithFile(string file)
		{
			TextAsset text = Resources.Load(file) as TextAsset;
			return CreateConfigWithText(text.text);
		}

		public static Config CreateConfigWithText(string text)
		{
			Config config = new Config();
			StringReader sr = new StringReader(text);
			string line;
			while ((line = sr.ReadLine()) != null)
			{
				int index = line.IndexOf('=');
				if (index < 0) continue;
				config.dic[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
			}
			return config;
		}

		public string GetValue(string key)
		{
			string value;
			return dic.TryGetValue(key, out value) ? value : "";
		}
	}
}
