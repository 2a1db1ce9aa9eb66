/*
 * Loads the fish-race betting table, the stake amounts and the two phase durations from
 * Data/config_FishRunning into static fields that the UI reads. ReadText must run before any
 * getter, because the lists stay null until it does and every later call reads those same shared
 * lists. Entries are grouped by config column, and each entry pairs two fish numbers with a payout
 * rate and with the sprite and coin names looked up by those numbers.
 */
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.FishRunning.config{
	
	
	public class FishRunningConfig {
		
		/// <summary>
		/// Holds one group per config column that produced at least one entry, so an index here can
		/// skip over empty columns in the file.
		/// </summary>
		static List<List<RateData>> rate_data;
		static List<int> AmountMoney;
		
		static int bet_time = 20;
		static int wait_bet_time = 20;
		
		public static void ReadText(){
			rate_data = new List<List<RateData>>();
			AmountMoney = new List<int>();
			
			Config config = Config.CreateConfigWithFile("Data/config_FishRunning");
			
			int col = int.Parse(config.GetValue("COLUMN"));
			
			for( int i = 0 ; i < col ; i++ ){
			
				List<RateData> rate_data_group = new List<RateData>();
				
				int cel = int.Parse(config.GetValue("COLUMN_" + i));
				
				for( int j = 0 ; j < cel ; j++ ){
					
					RateData rdata = new RateData();
					// Each entry is written as "a-b|rate". For example, "3-5|12" gives number_1 3,
					// number_2 5, rate 12 and id "3-5". Values missing either separator are
					// skipped, and non-numeric parts make int.Parse throw.
					string str__ = config.GetValue("COLUMN_" + i +"_" + j);
					string[] rates = str__.Split(new char[]{'|'});
					string[] nums = rates[0].Split(new char[]{'-'});
					if(rates.Length < 2 || nums.Length < 2)continue;
					rdata.number_1 = int.Parse(nums[0]);//图片上的类型
					rdata.number_2 = int.Parse(nums[1]);
					rdata.rate = int.Parse(rates[1]);
					rdata.id = rates[0];
					rdata.fish_name1 = config.GetValue("FISH_TYPE_" + rdata.number_1.ToString());
					rdata.fish_name2 = config.GetValue("FISH_TYPE_" + rdata.number_2.ToString());
					rdata.fish_coin_name1 = config.GetValue("FISH_RAND_" + rdata.number_1.ToString());//coin大小类型
					rdata.fish_coin_name2 = config.GetValue("FISH_RAND_" + rdata.number_2.ToString());
					TestTool.Log("tag_fishrunning",i+ "-------" + j + "--data=" + rdata.number_1 + "," +
						rdata.number_2 + "|" + rdata.rate + "|" + rdata.id +
						"-----fish_name1 = " + rdata.fish_name1 + "---fish_name2=" + rdata.fish_name2);
					rate_data_group.Add(rdata);
				}
				
				if(rate_data_group.Count > 0)rate_data.Add(rate_data_group);
			}

            //amount money
            string amounts = config.GetValue("AMOUNT_MONEY");
			TestTool.Log("tag_fishrunning","amount = " + amounts);
			// Stakes are separated by '|', so "100|1000|10000" gives three stakes. The UI sends
			// the position of the chosen stake in this list, not the amount itself.
			string[] amounts_group = amounts.Split(new char[]{'|'});
			foreach(string s in amounts_group){
				int amount_s = int.Parse(s);
				AmountMoney.Add(amount_s);
			}
			
			int tmp_bet_time = int.Parse(config.GetValue("BET_TIME"));
			int tmp_wait_bet_time = int.Parse(config.GetValue("WAIT_BET_TIME"));
			
			// A zero in the file keeps the built-in default of 20.
			bet_time = (tmp_bet_time == 0 ? bet_time : tmp_bet_time);
			wait_bet_time = (tmp_wait_bet_time == 0 ? wait_bet_time : tmp_wait_bet_time);
		}
		
		public static List<List<RateData>> GetRateDataList(){
			return rate_data;
		}
		
		/// <summary>
		/// Matches the id string exactly, so "5-3" does not find an entry stored as "3-5". Returns
		/// the first match, or null if there is none.
		/// </summary>
		public static RateData GetRateData(string id){
			foreach(List<RateData> rate_data_group in rate_data){
				foreach(RateData rdata in rate_data_group){
					if(rdata.id == id)return rdata;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Finds an entry whose fish pair matches id in either order and returns a new RateData
		/// whose number, name and coin fields follow the order given in id. For example, "5-3"
		/// against stored "3-5" gives number_1 5 and number_2 3, with the same rate and id. Returns
		/// null when nothing matches or when id has no '-'.
		/// </summary>
		public static RateData HistoryRateDataTest(string id){
			foreach(List<RateData> rate_data_group in rate_data){
				foreach(RateData rdata in rate_data_group){
					string[] nums = id.Split(new char[]{'-'});
					if(nums.Length < 2)continue;
					int num1 = int.Parse(nums[0]);
					int num2 = int.Parse(nums[1]);
					if((num1.Equals(rdata.number_1) 
						&& num2.Equals(rdata.number_2))
						|| (num2.Equals(rdata.number_1) 
						&& num1.Equals(rdata.number_2))){
						RateData rate_data_ = new RateData();
						rate_data_.id = rdata.id;
						rate_data_.rate = rdata.rate;
						if(!num1.Equals(rdata.number_1)){
							rate_data_.number_1 = rdata.number_2;
							rate_data_.number_2 = rdata.number_1;
							rate_data_.fish_name1 = rdata.fish_name2;
							rate_data_.fish_name2 = rdata.fish_name1;
							rate_data_.fish_coin_name1 = rdata.fish_coin_name2;
							rate_data_.fish_coin_name2 = rdata.fish_coin_name1;
						}else{
							rate_data_.number_1 = rdata.number_1;
							rate_data_.number_2 = rdata.number_2;
							rate_data_.fish_name1 = rdata.fish_name1;
							rate_data_.fish_name2 = rdata.fish_name2;
							rate_data_.fish_coin_name1 = rdata.fish_coin_name1;
							rate_data_.fish_coin_name2 = rdata.fish_coin_name2;
						}
						return rate_data_;
					}
				}
			}
			return null;
		}
		
		public static List<int> GetAmount(){
			return AmountMoney;
		}
		
		//下注时间
		public static int BetTime{get{return bet_time;}}
		//服务器广播倒数时间
		public static int WaitBetTime{get{return wait_bet_time;}}

	}
}
