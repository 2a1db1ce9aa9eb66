using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 背包道具列表
    /// </summary>
    public class PayloadKnapsackItemList : com.brabenor.tool.ISerializableJson
    {
        public class KnapsackItem : com.brabenor.tool.ISerializableJson
        {
            public string id;
            public string name;
            /// <summary>
            /// Rarity number: 9 and above legend, 5 to 8 rare, below normal.
            /// </summary>
            public int raity;
            public string desc;
            public string desc_get;
            public int icon;
            public int num;
            /// <summary>
            /// KnapsackType number.
            /// </summary>
            public int type;
            /// <summary>
            /// An OPT name.
            /// </summary>
            public string opt;
            /// <summary>
            /// Pieces needed to compound a chip.
            /// </summary>
            public int compound_num;
            public string info_ex;
            public string group;

            public KnapsackItem()
            {
            }

            public KnapsackItem(string id, string name, int raity, string desc, string desc_get, int icon, int num, int type, OPT opt, int compound_num, string info_ex, string group)
            {
                this.id = id;
                this.name = name;
                this.raity = raity;
                this.desc = desc;
                this.desc_get = desc_get;
                this.icon = icon;
                this.num = num;
                this.type = type;
                this.opt = opt.ToString();
                this.compound_num = compound_num;
                this.info_ex = info_ex;
                this.group = group;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                id = (string)dic["id"];
                name = (string)dic["name"];
                raity = (int)dic["raity"];
                desc = (string)dic["desc"];
                desc_get = (string)dic["desc_get"];
                icon = (int)dic["icon"];
                num = (int)dic["num"];
                type = (int)dic["type"];
                opt = (string)dic["opt"];
                compound_num = (int)dic["compound_num"];
                info_ex = (string)dic["info_ex"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public KnapsackItem[] items;

        public void Deserialize(Dictionary<string, object> dic)
        {
            items = com.brabenor.tool.JsonConvert.Deserialize<KnapsackItem>(dic["items"] as List<object>).ToArray();
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
