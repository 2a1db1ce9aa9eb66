/*
 * Parses the server's spin response from a JSON dictionary; SlotResult then copies these fields.
 * Only deserialization is supported.
 */
using System;
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.game.slot.protocal
{
    public class PayloadSlotResult : ISerializableJson
    {

        public List<ResultLine> result_line_list = new List<ResultLine>();
        public int player_money_got;
        public int money_new;
        public bool is_all_same;
        public bool is_all_people;
        public bool is_all_weapon;
        public string type_array_string;
        public bool result;

        public string err_msg;
        public PayloadSlotResult()
        {
        }

        #region ISerializableJson 成员

        /// <summary>
        /// Throws because this type is only ever read from the server.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// result is read first and decides which keys are required. On success every key except
        /// result_line_list must be present with a matching boxed type, or the indexer or cast
        /// throws.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                // When the key is absent, result_line_list stays the empty list created at
                // construction.
                if (dic.ContainsKey("result_line_list"))
                {
                    result_line_list = JsonConvert.Deserialize<ResultLine>(dic["result_line_list"] as List<object>);
                }
                money_new = (int)dic["money_new"];
                player_money_got = (int)dic["player_money_got"];
                is_all_same = (bool)dic["is_all_same"];
                is_all_people = (bool)dic["is_all_people"];
                is_all_weapon = (bool)dic["is_all_weapon"];
                type_array_string = (string)dic["type_array_string"];
            }
            else
            {
               // Only err_msg is read on failure; the other fields keep their defaults.
               err_msg = (string)dic["err_msg"];
            }
        }

        #endregion

        /// <summary>
        /// One winning line from the response; each of its four keys is required.
        /// </summary>
        public class ResultLine : ISerializableJson
        {
            public int line;
            public int type;
            public int count;
            public bool left;
            #region ISerializableJson 成员

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                line = (int)dic["line"];
                type = (int)dic["type"];
                count = (int)dic["count"];
                left = (bool)dic["left"];
            }

            #endregion
        }

    }


}
