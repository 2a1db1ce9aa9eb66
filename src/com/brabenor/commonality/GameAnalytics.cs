/*
 * Sends gameplay, payment and account events to the Umeng and Reyun analytics SDKs. Start asks the
 * asset loader for a text config, and its callback parses that config and starts both SDKs with
 * their app keys and channels. Most other methods forward one game event to one or both SDKs.
 * Along the way they turn game enums into Umeng's bonus and pay-source enums, and they build Reyun
 * event names by adding suffixes such as "_Begin" or "_Start".
 */
using Umeng;
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.platform;

namespace com.brabenor.commonality
{
    /// <summary>
    /// 分析数据分析
    /// </summary>
    public static class GameAnalytics
    {

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <param name="loader"></param>
        public static void Start(tool.StreamAssetsLoader loader)
        {
            loader.RequestSource("config_analytics.txt", OnRqeuestOver);
        }
        /// <summary>
        /// Set only by the load callback, so it stays null until the config file has arrived.
        /// </summary>
        static tool.Config config;

        private static void OnRqeuestOver(byte[] data)
        {

            // The loaded bytes are decoded as UTF-8 before parsing. The keys Umeng_AppKey,
            // Umeng_Channel, Reyun_AppKey and Reyun_Channel are then read from the parsed config.
            string str = System.Text.Encoding.UTF8.GetString(data);
            config = tool.Config.CreateConfigWithText(str);

            Umeng.Analytics.StartWithAppKeyAndChannelId(config.GetValue("Umeng_AppKey"), config.GetValue("Umeng_Channel"));
            ReyunTrack.initWithKeyAndChannelId(config.GetValue("Reyun_AppKey"), config.GetValue("Reyun_Channel"));
        }

        public static void SignIn(string user_id)
        {
            Umeng.GA.ProfileSignIn(user_id);
            ReyunTrack.setLoginSuccessBusiness(user_id);
        }

        public static void SignOff()
        {
            Umeng.GA.ProfileSignOff();
        }


        /// <summary>
        /// Only Reyun records the payment start. The platform enum's name is sent as the payment
        /// type, with a fixed "CNY" currency.
        /// </summary>
        public static void PayStart(string order_id,float cash,Platform type,int type2,int coin)
        {
            ReyunTrack.setPaymentStart(order_id, type.ToString(), "CNY",  cash);
        }

        public static void Pay(string order_id,float cash, Platform type, int type2,int coin)
        {

            // Umeng receives the amount, a pay source worked out from both platform values, and
            // the coin count. Reyun receives the order id and the platform name instead.
            Umeng.GA.Pay(cash, GetPaySource(type, type2), coin);
            ReyunTrack.setPayment(order_id, type.ToString(),"CNY",cash);
        }

     
        public static void Bouns(int coin,BounsType b)
        {
            Umeng.GA.Bonus(coin, GetBounsType(b));
        }


        public enum BounsType
        {
            FirstPay, Mail, Activty, Pay, Miracle, Knapsack
        }

        public static Umeng.GA.BonusSource GetBounsType(BounsType bouns)
        {
            // Any value not listed, such as an integer cast to the enum, maps to kBONUS_UNKNOWN.
            switch (bouns)
            {
                case BounsType.Pay:
                    return Umeng.GA.BonusSource.kBONUS_PAY;
                case BounsType.Activty:
                    return Umeng.GA.BonusSource.kBONUS_ACTIVITY;
                case BounsType.FirstPay:
                    return Umeng.GA.BonusSource.kBONUS_FIRST_PAY;
                case BounsType.Mail:
                    return Umeng.GA.BonusSource.kBONUS_MAIL;
                case BounsType.Miracle:
                    return Umeng.GA.BonusSource.kBONUS_MIRACLE;
                case BounsType.Knapsack:
                    return Umeng.GA.BonusSource.kBONUS_KNAPSACK;
                default:
                    return Umeng.GA.BonusSource.kBONUS_UNKNOWN;
            }
        }

        public static Umeng.GA.PaySource GetPaySource(Platform type, int type2)
        {
            switch (type)
            {
                case Platform.Apple: return Umeng.GA.PaySource.kPAY_APP_STORE;
                case Platform.Bilibili: return Umeng.GA.PaySource.kPAY_BILIBILI;
                case Platform.Huasudu: return Umeng.GA.PaySource.kPAY_HUASUDU;
                case Platform.I4: return Umeng.GA.PaySource.kPAY_I4;
                case Platform.Kuyou: return Umeng.GA.PaySource.kPAY_KUYOU;
                case Platform.Lenovo: return Umeng.GA.PaySource.kPAY_LENOVO;
                case Platform.Meizu: return Umeng.GA.PaySource.kPAY_MEIZU;
                case Platform.OPPO: return Umeng.GA.PaySource.kPAY_OPPO;
                // Nubia and UC share one platform value, so the second type picks between them:
                // type2 1 gives kPAY_NUBIA, and any other value gives kPAY_UC.
                case Platform.NubiaUC:
                    {
                        if (type2 == 1)
                            return Umeng.GA.PaySource.kPAY_NUBIA;
                        else
                            return Umeng.GA.PaySource.kPAY_UC;
                    }
                default: return Umeng.GA.PaySource.kPAY_OTHER;
            }
        }




        public enum CostType
        {
            Turret, Skill, Miracle, Knapsack
        }
        internal static void Use(CostType type, int amount, int price)
        {
            // The enum's name becomes the item string, so CostType.Skill is reported as "Skill".
            Use(type.ToString(), amount, price);
        }

        internal static void Use(string type, int amount, int price)
        {
            Debug.Log("Game Use:" + type + "   " + amount + "  " + price);
            Umeng.GA.Use(type, amount, price);
        }

        internal static void Exit()
        {
            ReyunTrack.exitSdk();
        }

        internal static void RegiestIn(string account)
        {
            ReyunTrack.setRegisterWithAccountID(account);
        }

        public static void EventBegin(string evt_id, string label)
        {
            // An empty or null label sends the bare event. Reyun gets a built name: evt_id "shop"
            // with label "open" becomes "shop_open_Begin", and without a label it becomes
            // "shop_Begin".
            if (string.IsNullOrEmpty(label))
            {
                Umeng.Analytics.EventBegin(evt_id);
                ReyunTrack.setEvent(evt_id + "_Begin");
            }
            else
            {
                Umeng.Analytics.EventBegin(evt_id, label);
                ReyunTrack.setEvent(evt_id + "_" + label + "_Begin");
            }
        }

        public static void LevelStart(string level)
        {
            Umeng.GA.StartLevel(level);
            // For level "3" the Reyun event is "3_Start", and LevelEnd likewise sends "3_End".
            ReyunTrack.setEvent(level + "_Start");
        }
        public static void LevelEnd(string level)
        {
            Umeng.GA.FinishLevel(level);
            ReyunTrack.setEvent(level + "_End");
        }

        public static void EventEnd(string evt_id, string label)
        {
            // Only Umeng is told that an event ended; Reyun gets no matching end event.
            if (string.IsNullOrEmpty(label))
            {
                Umeng.Analytics.EventEnd(evt_id);
            }
            else
            {
                Umeng.Analytics.EventEnd(evt_id, label);
            }
        }

        public static void Event(string evt_id, System.Collections.Generic.Dictionary<string, string> dic = null, int count = 0)
        {
            // A null dictionary sends a plain event and ignores count. With a dictionary, a count
            // above zero is passed along, while zero or less sends the attributes alone.
            if (dic == null)
            {
                Umeng.Analytics.Event(evt_id);
            }
            else
            {
                if (count > 0)
                {
                    Umeng.Analytics.Event(evt_id, dic, count);
                }
                else
                {
                    Umeng.Analytics.Event(evt_id, dic);
                }
            }
        }
    }
}
