/*******
* 伪文件：Payload_AttendanceState.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
   /// <summary>
   /// Parses a colon-separated string: every segment except the last goes into types in order, and
   /// the last segment is parsed as the integer number. For "a:b:5", types is ["a","b"] and number
   /// is 5.
   /// </summary>
   public class DataBouns
    {
        private string[] types;
        private int number;
        /// <summary>
        /// The string must contain at least one colon; otherwise types is empty and both type
        /// getters index out of range. int.Parse throws FormatException if the last segment is not
        /// an integer.
        /// </summary>
        public DataBouns(string str) {
            String[] datas = str.Split(':');
            types = new String[datas.Length - 1];
            for (int i = 0; i < datas.Length - 1; i++)
            {
                types[i] = datas[i];
            }
           number = int.Parse(datas[datas.Length - 1]);
        }
        /// <summary>
        /// Returns the last type segment, "b" for "a:b:5"; with a single type segment it equals
        /// GetShowType.
        /// </summary>
        public  string GetRealType() {
            return types[types.Length - 1];
        }
        /// <summary>
        /// Returns the first segment, "a" for "a:b:5".
        /// </summary>
        public string GetShowType() {
            return types[0];
        }
        /// <summary>
        /// GetBounsIndex compares this value together with GetRealType to match cards.
        /// </summary>
        internal int GetNumber()
        {
            return number;
        }
    }

    [System.Serializable]
    public class PayloadAttendanceState : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// Each element arrives as a colon string and is parsed by DataBouns.
        /// </summary>
        public DataBouns[] gift_daily;
        public int pos;
        public int patch;
        public int can_patch_num;
        public bool rich;
        public PayloadUserMoney rich_daily;
        public bool sign_in;
        public PayloadAttendanceState()
        {
        }
        
        /// <summary>
        /// Every key read here is required, and a missing one throws KeyNotFoundException. The
        /// (int) casts unbox, so the values must be boxed ints. rich and sign_in are sent as ints,
        /// where 1 means true and any other value means false.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            List<object> objs =dic["gift_daily"] as List<object> ;
            gift_daily = new DataBouns[objs.Count];
            for (int i = 0; i < objs.Count;i++ )
            {
                string str = objs[i] as string;
                gift_daily[i] = new DataBouns(str);
            }
            pos = (int)(dic["pos"]);
            patch = (int)dic["patch"];
            rich = ((int)dic["rich"]) == 1? true : false;
            sign_in = ((int)dic["sign_in"]) == 1 ? true : false;
            can_patch_num = (int)dic["can_patch_num"];
             rich_daily = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["rich_daily"] as Dictionary<string, object>);
             // The decrement runs after the raw value is stored, so a server count of 3 with
             // sign_in 0 leaves can_patch_num at 2.
             if (!sign_in)
             {
                 can_patch_num--;
             }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lowercase name, so this is not an override of ToString. Fields are joined with no
        /// separators, for example "pos:1patch:0can_patch_num:2rich:Falsesign_in:True".
        /// </summary>
        public string toString()
        {
            return "pos:"+pos+"patch:"+patch+ "can_patch_num:"+ can_patch_num+ "rich:"+ rich+ "sign_in:"+ sign_in;
        }
    }
}
