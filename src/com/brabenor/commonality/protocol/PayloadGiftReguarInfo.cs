using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 定时送: the steps of the day (list), how many are taken (level), seconds until the next one
    /// (next_at) and its coins (next_money); end once all are taken.
    /// </summary>
    public class PayloadGiftReguarInfo : com.brabenor.tool.ISerializableJson
    {
        public class Reguar : com.brabenor.tool.ISerializableJson
        {
            public int time;
            public int money;

            public Dictionary<string, object> Serialize()
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("time", time);
                dic.Add("money", money);
                return dic;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                time = (int)dic["time"];
                money = (int)dic["money"];
            }
        }

        public int level;
        public List<Reguar> list;
        public float next_at;
        public int next_money;
        public bool end;

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            List<object> objs = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                objs.Add(list[i].Serialize());
            }
            dic.Add("level", level);
            dic.Add("list", objs);
            dic.Add("next_at", next_at);
            dic.Add("next_money", next_money);
            dic.Add("end", end);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            level = (int)dic["level"];
            list = com.brabenor.tool.JsonConvert.Deserialize<Reguar>(dic["list"] as List<object>);
            // Whole seconds come as int, fractions as double.
            next_at = Convert.ToSingle(dic["next_at"]);
            next_money = (int)dic["next_money"];
            end = (bool)dic["end"];
        }
    }
}
