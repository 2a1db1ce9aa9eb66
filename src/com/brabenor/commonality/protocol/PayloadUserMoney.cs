using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 玩家金币, 钻石 (rmb), 龙晶 (coupon)
    /// </summary>
    public class PayloadUserMoney : com.brabenor.tool.ISerializableJson
    {
        public int money;
        public int rmb;
        public int coupon;

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("money", money);
            dic.Add("rmb", rmb);
            dic.Add("coupon", coupon);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            money = (int)dic["money"];
            rmb = (int)dic["rmb"];
            coupon = (int)dic["coupon"];
        }
    }
}
