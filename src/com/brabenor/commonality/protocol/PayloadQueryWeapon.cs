/*******
* 伪文件：Payload_QueryWeapon.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 查询武器状态
    /// </summary>
    [System.Serializable]
    public class PayloadQueryWeapon : com.brabenor.tool.ISerializableJson
    {
        public int power;
        /// <summary>
        /// 武器等级
        /// </summary>
        public Dictionary<string, int> turret_level;
        /// <summary>
        /// 当前装备的武器等级
        /// </summary>
        public string curr_equip;
        /// <summary>
        /// 升级所需的价格
        /// </summary>
        public Dictionary<string, int> price;
        /// <summary>
        /// 技能参数
        /// </summary>
        public string[] skill_param;
        /// <summary>
        /// 需要的能量
        /// </summary>
        public Dictionary<string, int> paopower;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PayloadQueryWeapon()
        {
        }

        /// <summary>
        /// All six keys are required. Three server keys differ from the field names: "weapon" fills
        /// turret_level, "pao" fills curr_equip and "skill" fills skill_param.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            power = (int)dic["power"];

            Dictionary<string, object> ps = dic["weapon"] as Dictionary<string, object>;
            // Each call builds new dictionaries, so deserializing the same instance twice does not
            // hit duplicate-key errors from Add. The (int) unboxing throws InvalidCastException if
            // a value was boxed as long or double.
            turret_level = new Dictionary<string, int>();
            foreach (KeyValuePair<string, object> kvp in ps)
            {
                turret_level.Add(kvp.Key, (int)kvp.Value);
            }
            curr_equip = (string)dic["pao"];
             // Built the same way as turret_level: a new dictionary with every value unboxed to
             // int.
             Dictionary<string, object> pr = dic["price"] as Dictionary<string, object>;
            price = new Dictionary<string, int>();
            foreach (KeyValuePair<string, object> kvp in pr)
            {
                int p = (int)kvp.Value;
                price.Add(kvp.Key, p);
            }
            List<object> skills = dic["skill"] as List<object>;
            // Skill strings are copied in their original order. The (string) cast keeps null
            // elements and throws for any non-string element.
            skill_param = new string[skills.Count];
            for(int i=0; i<skills.Count;i++){
                skill_param[i] =(string) skills[i];
           }
             // A third copy with the same pattern, taken from "paopower", where each value is the
             // energy for a key.
             Dictionary<string, object> poe = dic["paopower"] as Dictionary<string, object>;
              paopower = new Dictionary<string, int>();
            foreach (KeyValuePair<string, object> kvp in poe)
            {
                int p = (int)kvp.Value;
                paopower.Add(kvp.Key, p);
            }




            
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
