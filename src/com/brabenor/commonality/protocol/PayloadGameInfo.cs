using System;
using System.Collections.Generic;
using com.brabenor.fish.ui;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 游戏基本信息 (GAME_INFO_RESP)
    /// </summary>
    public class PayloadGameInfo : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// 新手引导进度, in the order it is passed. Join0 and Join3 mark where the practice part
        /// and the whole guide are over.
        /// </summary>
        public enum NewBeeState
        {
            PractisepStart = 1,
            LockEnabled,
            LockTrigger,
            LockFishTrigger,
            LockFishFire_Ing,
            LockFishEnd,
            RageEnabled,
            RageTrigger,
            RageFishTrigger,
            RageFishFire_Ing,
            RageFishEnd,
            NormalStart,
            CrystalEnabled,
            CrystalTrigger,
            CrystalFire_Ing,
            NewBeeEnd,
            Join0 = RageFishEnd,
            Join3 = NewBeeEnd,
        }

        /// <summary>
        /// guide_state is one int: the low byte is the NewBeeState, the bits above are the
        /// ArrowGuideType flags already shown.
        /// </summary>
        public class GuideState
        {
            public NewBeeState newbee_state;
            public Flag32<ArrowGuideType> arrow_state = new Flag32<ArrowGuideType>();

            public void SetArrowGuide(ArrowGuideType type)
            {
                arrow_state.AddFlag(type);
            }
        }

        public class Annoucement : com.brabenor.tool.ISerializableJson
        {
            public string title;
            public string content;

            public void Deserialize(Dictionary<string, object> dic)
            {
                title = (string)dic["title"];
                content = (string)dic["content"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public class DailyGift : com.brabenor.tool.ISerializableJson
        {
            public int money;

            public void Deserialize(Dictionary<string, object> dic)
            {
                money = (int)dic["money"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 活跃度礼包: needs liveness, gives rmb.
        /// </summary>
        public class TaskLivenessGift : com.brabenor.tool.ISerializableJson
        {
            public int liveness;
            public int rmb;

            public void Deserialize(Dictionary<string, object> dic)
            {
                liveness = (int)dic["liveness"];
                rmb = (int)dic["rmb"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public class ExtConfig : com.brabenor.tool.ISerializableJson
        {
            public int e8_vip;
            public int e8_vip_money;
            public int e8_vip_to_charge;
            public List<PayloadVipState.PayloadVipList> e8_vip_list;
            public List<object> e8_vip_states;
            public int e8_rich;
            public bool e8_rich_bought;
            public string e8_rich_due;
            public int e8_rich1_price;
            public int e8_rich3_price;
            public int e8_pirate;
            public int e8_pirate_pwr;
            public PayloadPayItemList.PayItem e8_quick_pay_item;
            public int e8_g_card;
            public int e8_n_card;
            /// <summary>
            /// Turret rank times 1000.
            /// </summary>
            public int pao_mul;
            public int flower_table_least;
            public List<TaskLivenessGift> task_gift;
            public Dictionary<string, object> e8_bagitem;

            public void Deserialize(Dictionary<string, object> dic)
            {
                e8_vip = (int)dic["e8_vip"];
                e8_vip_money = (int)dic["e8_vip_money"];
                e8_vip_to_charge = (int)dic["e8_vip_to_charge"];
                e8_vip_list = com.brabenor.tool.JsonConvert.Deserialize<PayloadVipState.PayloadVipList>(dic["e8_vip_list"] as List<object>);
                e8_vip_states = dic["e8_vip_states"] as List<object>;
                e8_rich = (int)dic["e8_rich"];
                e8_rich_bought = (bool)dic["e8_rich_bought"];
                e8_rich_due = (string)dic["e8_rich_due"];
                e8_rich1_price = (int)dic["e8_rich1_price"];
                e8_rich3_price = (int)dic["e8_rich3_price"];
                e8_pirate = (int)dic["e8_pirate"];
                e8_pirate_pwr = (int)dic["e8_pirate_pwr"];
                e8_quick_pay_item = com.brabenor.tool.JsonConvert.Deserialize<PayloadPayItemList.PayItem>(dic["e8_quick_pay_item"] as Dictionary<string, object>);
                e8_g_card = (int)dic["e8_g_card"];
                e8_n_card = (int)dic["e8_n_card"];
                pao_mul = (int)dic["pao_mul"];
                flower_table_least = (int)dic["flower_table_least"];
                task_gift = com.brabenor.tool.JsonConvert.Deserialize<TaskLivenessGift>(dic["task_gift"] as List<object>);
                e8_bagitem = dic["e8_bagitem"] as Dictionary<string, object>;
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public PayloadUserMoney user_money;
        /// <summary>
        /// 0 for a new player.
        /// </summary>
        public int newbee;
        public int speakers;
        public int task_state;
        /// <summary>
        /// Unlocked avatars, comma separated.
        /// </summary>
        public string ext_avatar;
        public Annoucement annoucement;
        public Dictionary<string, object> some_config;
        public GuideState guide_state = new GuideState();
        public ExtConfig ext_config;

        /// <summary>
        /// guide_state packed back into one int, as the server keeps it.
        /// </summary>
        public int GetFlag()
        {
            return (int)guide_state.newbee_state | (int)guide_state.arrow_state.GetValue();
        }

        /// <summary>
        /// annoucement may be absent or null; every other key is required.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
            newbee = (int)dic["newbee"];
            speakers = (int)dic["speakers"];
            task_state = (int)dic["task_state"];
            ext_avatar = (string)dic["ext_avatar"];
            if (dic.ContainsKey("annoucement") && dic["annoucement"] != null)
            {
                annoucement = com.brabenor.tool.JsonConvert.Deserialize<Annoucement>(dic["annoucement"] as Dictionary<string, object>);
            }
            some_config = dic["some_config"] as Dictionary<string, object>;
            int guide = (int)dic["guide_state"];
            guide_state.newbee_state = (NewBeeState)(guide & 0xFF);
            guide_state.arrow_state.SetFlag((ArrowGuideType)(guide & ~0xFF));
            ext_config = com.brabenor.tool.JsonConvert.Deserialize<ExtConfig>(dic["ext_config"] as Dictionary<string, object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
