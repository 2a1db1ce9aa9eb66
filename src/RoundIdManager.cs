/*
 * Keeps two small per-device counters as JSON files under the persistent data path. GetRoundID and
 * SetRoundID read and bump a round counter for the current day, or the current week for weekly
 * matches. GetRaceShowgFlag counts how often it has been asked about a race id. Each map is stored
 * as a serialized Dictionary<int,int>, and old keys are kept when a new period starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RoundIdManager
{
		//在手机运行路径下创建一个txt文件
		public static string default_path = Application.persistentDataPath + "/RoundIdManager.txt";

		public static string raceidflag_path = Application.persistentDataPath + "/RaceFlagManager.txt";

		//获取round_id
		public static int GetRoundID (GameInfo.Mode mode)
		{
				int raceID = 0;
				int round_id = 0;
				if (mode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH) {
						// Seconds since 1970-01-01 UTC are reduced by integer division, so partial
						// days are dropped: 1,000,000 s gives 277 h and then 11 days. Weeks are
						// counted from that date, a Thursday, so the weekly id changes at Thursday
						// 00:00 UTC.
						raceID = (int)Convert.ToInt64 ((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) / 60 / 60 / 24 / 7;
				} else {
						raceID = (int)Convert.ToInt64 ((DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0)).TotalSeconds) / 60 / 60 / 24;
				}
				// Returns 0 when the file or the period is missing, and also when the stored count
				// is 0.
				string str = RWFileTools.ReadStringFromFile (default_path);
				if (str != null) {
						Dictionary<int,int> dic = JsonConvert.DeserializeObject<Dictionary<int,int>> (str);
						if (dic.ContainsKey (raceID)) {
								round_id = dic [raceID];
						}
				}
				return round_id;
		}	
		
		//设置round_id
		public static void SetRoundID (GameInfo.Mode mode)
		{
				int raceID = 0;
				//01 获取游戏运行环境时间与1970到现在的天数，不够一天按整天算
				if (mode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH) {
						TimeSpan ts2 = DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0);
						raceID = (int)Convert.ToInt64 (ts2.TotalSeconds) / 60 / 60 / 24 / 7;
				} else {
						TimeSpan ts2 = DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0);
						raceID = (int)Convert.ToInt64 (ts2.TotalSeconds) / 60 / 60 / 24;
				}

				//03 读取数据
				string str = RWFileTools.ReadStringFromFile (default_path);
				// When the file cannot be read (null) a new map is written, so the counter
				// starts from a missing file as GetRaceShowgFlag does for its own file.
				if (str != null) {
						Dictionary<int,int> dic = JsonConvert.DeserializeObject<Dictionary<int,int>> (str);
						if (dic != null) {
								// The first call in a period stores 0 and each later call adds 1,
								// so after three calls GetRoundID returns 2.
								if (dic.ContainsKey (raceID)) {
										dic [raceID] = dic [raceID] + 1;
								} else {  //保存的raceID值小与现在的值，
										dic [raceID] = 0;
								}

								RWFileTools.WriteStringToFile (default_path, JsonConvert.SerializeObject (dic));
						} else {
								Dictionary<int,int> dic2 = new Dictionary<int, int> ();
								dic2.Add (raceID, 0);
								RWFileTools.WriteStringToFile (default_path, JsonConvert.SerializeObject (dic2));
						} 
				} else {
						Dictionary<int,int> dic3 = new Dictionary<int, int> ();
						dic3.Add (raceID, 0);
						RWFileTools.WriteStringToFile (default_path, JsonConvert.SerializeObject (dic3));
				}
		}

		//赛场弹窗是否出现标记
		public static int GetRaceShowgFlag (int raceid)
		{
				// Returns how many earlier calls were made for this race id: 0 on the first call,
				// 1 on the second. The file is written every time, so reading the flag also
				// changes it.
				int showgFlag = 0;
				string str = RWFileTools.ReadStringFromFile (raceidflag_path);
				if (str != null) {
						Dictionary<int,int> dic = JsonConvert.DeserializeObject<Dictionary<int,int>> (str);
						if (dic != null) {
								if (dic.ContainsKey (raceid)) {
										showgFlag = dic [raceid];
										showgFlag = showgFlag + 1;
										dic [raceid] = showgFlag;
								} else {  //保存的raceID值小与现在的值，
										dic.Add (raceid, 0);
								}
								RWFileTools.WriteStringToFile (raceidflag_path, JsonConvert.SerializeObject (dic));
						} else {
								Dictionary<int,int> dic2 = new Dictionary<int, int> ();
								dic2.Add (raceid, 0);
								RWFileTools.WriteStringToFile (raceidflag_path, JsonConvert.SerializeObject (dic2));
						} 
				} else {
						Dictionary<int,int> dic3 = new Dictionary<int, int> ();
						dic3.Add (raceid, 0);
						RWFileTools.WriteStringToFile (raceidflag_path, JsonConvert.SerializeObject (dic3));
				}
				return showgFlag;
		}
}
