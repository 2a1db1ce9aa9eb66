/*
 * Loads the game's tunable values once from the "Data/config_FishRunning2" config into static
 * fields and serves them through static getters. ReadText turns AMOUNT_MONEY into a list of
 * integers. It reads four timer values, each keeping its default when the config value is empty.
 * It turns BET_DATA into BetData records keyed by id, and bet_ids keeps the ids in the order they
 * first appear. ReadText must run before any getter, because the three collections stay null until
 * it does.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.tool;
using System;

namespace com.brabenor.FishRunning2.config
{
    /// <summary>
    /// 配置文件中的赔率数据
    /// </summary>
    public class RateData
    {
        public string id;   // 赔率id
        public int rate;    // 赔率
        public int number_1; // 奖励个数 1
        public int number_2; // 奖励个数 2
        public int number_3; // 奖励个数 3
        public string fish_name1; // 鱼的名字 1
        public string fish_name2; // 鱼的名字 2
        public string fish_name3; // 鱼的名字 3
        public string fish_coin_name1; // 鱼币的名字1
        public string fish_coin_name2; // 鱼币的名字2
        public string fish_coin_name3; // 鱼币的名字3
    }

    /// <summary>
    /// 下注数据
    /// </summary>
    public class BetData
    {
        /// <summary>
        /// ReadText sets key and id to the same trimmed first field of a record.
        /// </summary>
        public string key;
        public string id;
        public float rate;      // 下注赔率
        public string fish_type;// 类型
        public string fish_num; // 类型的编号
        /// <summary>
        /// ReadText sets this for any non-blank third field, whatever that field's text is.
        /// </summary>
        public bool tip;        // 提示标记
    }

    /// <summary>
    /// 配置文件类
    /// </summary>
    public class FishRunningConfig
    {
        /// <summary>
        /// Maps each id to its BetData. When an id appears twice in BET_DATA, the later record
        /// replaces the earlier one.
        /// </summary>
        private static Dictionary<string, BetData> bet_data;
        private static List<int> AmountMoney;
        /// <summary>
        /// Ids in first-seen order with each id kept once, so a repeated id does not shift the
        /// indexes GetBetID uses.
        /// </summary>
        private static List<string> bet_ids;

        /// <summary>
        /// These are the defaults. ReadText replaces each one only when its config value is neither
        /// null nor empty.
        /// </summary>
        private static int bet_time = 20,
            wait_bet_time = 20,
            facc_animation_time = 10,
            facc_ready_time = 4;

        /** 加载配置数据 */
        public static void ReadText()
        {
            // Each call builds fresh collections, so calling ReadText again discards earlier data
            // instead of merging with it.
            AmountMoney = new List<int>();
            bet_ids = new List<string>();
            bet_data = new Dictionary<string, BetData>();
            Config config = Config.CreateConfigWithFile("Data/config_FishRunning2");
            string amount = config.GetValue("AMOUNT_MONEY");
            TestTool.Log("tag_fishrunning2", "amount = " + amount);
            // For example, "10|50|100" gives [10, 50, 100]. int.Parse throws on any piece that is
            // not a number, including the empty piece left by a trailing pipe.
            string[] number_list = amount.Split('|');
            foreach (string number in number_list)
            {
                int num = int.Parse(number);
                AmountMoney.Add(num);
            }

            string times = config.GetValue("BET_TIME");
            string wait_bet_times = config.GetValue("WAIT_BET_TIME");
            string facc_animation_times = config.GetValue("FACC_ANIMATION_TIME");
            string facc_ready_times = config.GetValue("FACC_READY_TIME");

            // For example, an empty BET_TIME keeps 20, while "15" sets 15. A value that is not a
            // number throws.
            bet_time = string.IsNullOrEmpty(times) ? bet_time : int.Parse(times);
            wait_bet_time = string.IsNullOrEmpty(wait_bet_times) ? wait_bet_time : int.Parse(wait_bet_times);
            facc_animation_time = string.IsNullOrEmpty(facc_animation_times) ? facc_animation_time : int.Parse(facc_animation_times);
            facc_ready_time = string.IsNullOrEmpty(facc_ready_times) ? facc_ready_time : int.Parse(facc_ready_times);

            string bet = config.GetValue("BET_DATA");
            string[] list = bet.Split('|');
            foreach (string d in list)
            {
                // Fields in order are id, rate, tip, fish type and fish number. For example,
                // "a1,2.5,,red,3" gives id "a1", rate 2.5 and tip false.
                string[] data = d.Split(',');
                if (data.Length < 5)
                {
                    // A record with fewer than five fields ends parsing. Records before it stay
                    // loaded and all records after it are skipped.
                    return;
                }
                BetData bd = new BetData();
                bd.key = bd.id = data[0].Trim();
                bd.rate = float.Parse(data[1].Trim());
                bd.tip = string.IsNullOrEmpty(data[2].Trim()) ? false : true;
                bd.fish_type = data[3].Trim();
                bd.fish_num = data[4].Trim();
                // A duplicate id overwrites the stored record, but its position in bet_ids stays
                // where the id first appeared.
                if (bet_data.ContainsKey(bd.id))
                {
                    bet_data[bd.id] = bd;
                }
                else
                {
                    bet_data.Add(bd.id, bd);
                }
                if (!bet_ids.Contains(bd.id))
                {
                    bet_ids.Add(bd.id);
                }
            }
        }

        /** 获取兑换的钱的配置 */
        public static List<int> GetAmount()
        {
            return AmountMoney;
        }

        /** 获取下注数据 */
        public static BetData GetBetData(string key)
        {
            // Returns null for an unknown key. Calling this before ReadText throws
            // NullReferenceException, because bet_data is still null.
            if (bet_data.ContainsKey(key))
            {
                return bet_data[key];
            }
            return null;
        }

        /// <summary>
        /// Returns the live dictionary itself, so anything a caller changes in it changes the
        /// config data.
        /// </summary>
        public static Dictionary<string, BetData> GetBetDatas()
        {
            return bet_data;
        }

        /** 下注时间配置 */
        public static int BetTime
        {
            get
            {
                return bet_time;
            }
        }

        /** 等待下注时间配置 */
        public static int WaitBetTime
        {
            get
            {
                return wait_bet_time;
            }
        }

        /** 开奖动画时间配置 */
        public static int FaccAnimationTime
        {
            get
            {
                return facc_animation_time;
            }
        }

        /** 开奖ready动画时间配置 */
        public static int FaccReadyTime
        {
            get
            {
                return facc_ready_time;
            }
        }

        /// <summary>
        /// An out-of-range index, including any index before ReadText has filled the list, returns
        /// an empty string instead of throwing.
        /// </summary>
        public static string GetBetID(int index)
        {
            if (index >= 0 && index < bet_ids.Count)
            {
                return bet_ids[index];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
