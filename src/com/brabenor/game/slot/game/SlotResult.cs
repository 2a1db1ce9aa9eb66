/*
 * Turns a deserialized server payload into the client's spin result: winning lines, payout,
 * special-case flags and the 5×3 tile grid. SetMaxType then derives the highest tile type
 * involved, which callers read as max_type.
 */
using System.Collections.Generic;
using com.brabenor.tool;
using com.brabenor.game.slot.protocal;

namespace com.brabenor.game.slot.game
{
    public class SlotResultLine
    {
        public int line;
        public int type;
        public int count;
        public bool left;
    }

    public class SlotResult
    {

        public bool is_all_same = false;
        public bool is_all_people = false;
        public bool is_all_weapon = false;
        public bool result;

        public int max_type;

        private int player_money_got;
        private int money_new;

        /// <summary>
        /// Indexed [column, line], 5 by 3. On success the string from the payload overwrites it; on
        /// failure these initial values remain.
        /// </summary>
        public int[,] type_array = {  { 0,0,0},

                                      { 0,2,4},
                                      { 8,1,5},
                                      { 2,1,3},
                                      { 2,1,5}
                                   };

        private List<SlotResultLine> list_result_line = new List<SlotResultLine>();
        public string err_msg = string.Empty;

        /// <summary>
        /// On failure only err_msg is copied; the lines, money values and flags keep their
        /// defaults.
        /// </summary>
        public SlotResult(PayloadSlotResult payload)
        {
            result = payload.result;
            if (result)
            {
                for (int i = 0; i < payload.result_line_list.Count; i++)
                {
                    SlotResultLine line_type = new SlotResultLine();
                    line_type.line = payload.result_line_list[i].line;
                    line_type.type = payload.result_line_list[i].type;
                    line_type.count = payload.result_line_list[i].count;
                    line_type.left = payload.result_line_list[i].left;
                    list_result_line.Add(line_type);
                }
				player_money_got=payload.player_money_got;
				money_new=payload.money_new;
				is_all_same = payload.is_all_same;
				is_all_people = payload.is_all_people;
				is_all_weapon = payload.is_all_weapon;

				string type_array_string = payload.type_array_string;
				string[] str = type_array_string.Split(',');
				// Fills the grid in column order, three values per column: entry i goes to column
				// i/3, line i%3, so entry 7 lands at [2,1]. Fewer than 15 entries throws, and
				// entries past the fifteenth are ignored.
				for (int i = 0; i < 3 * 5; i++)
				{
				    type_array[i / 3, i % 3] = int.Parse(str[i]);
				}
                SetMaxType();
            }
            else
            {
                err_msg = payload.err_msg;
            }
        }

		/// <summary>
		/// Result is 0 when no case applies and no lines are present.
		/// </summary>
		public void SetMaxType()
		{
		    max_type = 0;
		    if (is_all_same)
		    {
		        max_type = type_array[0, 0];
		    }

		    // The all-people and all-weapon cases scan the whole grid. Otherwise the line types
		    // are scanned, and that scan can raise the value set by is_all_same.
		    if (is_all_people || is_all_weapon)
		    {
		        for (int i = 0; i < 5; ++i)
		        {
		            for (int j = 0; j < 3; ++j)
		            {
		                if (type_array[i, j] > max_type)
		                {
		                    max_type = type_array[i, j];
		                }
		            }
		        }
		    }
		    else
		    {
		        for (int i = 0; i < list_result_line.Count; ++i)
		        {
		            if (list_result_line[i].type > max_type)
		            {
		                max_type = list_result_line[i].type;
		            }
        		}
			}
		}

        public int[,] GetTypeArray()
        {
            return type_array;
        }

        public List<SlotResultLine> GetResultLineList()
        {
            return list_result_line;
        }

        public int GetPlayerMoneyGet()
        {
            return player_money_got;
        }

        public int GetMoneyNew()
        {
            return money_new;
        }
    }
}
