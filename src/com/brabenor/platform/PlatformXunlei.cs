/*
 * Init copies the game id, key and name into ji and joins three settings into App_EX. Pay adds the
 * order's user id as Token. Both methods write Debug as the string "0", so a Pay call after init
 * writes that key a second time.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：迅雷
    /// </summary>
    public class PlatformXunlei : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string XunleiGameID = config.GetValue("Xunlei_Game_ID");    // 必须填写
            string XunleiGameName = config.GetValue("Xunlei_Game_Name");    // 必须填写
            string XunleiAppKey = config.GetValue("Xunlei_App_Key");    // 必须填写
            string XunleiExchangeRate = config.GetValue("Xunlei_Exchange_Rate");    // 必须填写
            string XunleiExchangeUnit = config.GetValue("Xunlei_Exchange_Unit");    // 必须填写
            string XunleiChannel = config.GetValue("Xunlei_Channel");   // 必须填写

            ji.Add(InputKey.App_ID, XunleiGameID);
            ji.Add(InputKey.App_Key, XunleiAppKey);
            ji.Add(InputKey.App_Name, XunleiGameName);
            // The three settings are joined with commas in a fixed order: rate "10", unit "coin"
            // and channel "2" give "10,coin,2". The order matters to anything that splits the
            // string.
            ji.Add(InputKey.App_EX, XunleiExchangeRate + "," + XunleiExchangeUnit + "," + XunleiChannel);
            // The value is the string "0", not a bool, even though the existing comment describes
            // a boolean type.
            ji.Add(InputKey.Debug, "0");    // 数据类型：布尔值；选填
        }

        /// <summary>
        /// 登陆实现
        /// </summary>
        /// <param name="ji"></param>
        public void Login(JSONInput ji)
        {
        }

        public void Logout(JSONInput ji)
        {
        }

        public void MoreGame(JSONInput ji)
        {
        }

        /// <summary>
        /// 充值/支付实现
        /// </summary>
        /// <param name="ji"></param>
        /// <param name="order"></param>
        public void Pay(JSONInput ji, Payorder order)
        {
            // The token is the order's user id as text; nothing else from the order is copied.
            ji.Add(InputKey.Token, order.user_id.ToString());
            ji.Add(InputKey.Debug, "0");    // 数据类型：布尔值；选填
        }

        public string GetClassName()
        {
            return "com.brabenor.platform.Xunlei";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Xunlei;
        }
    }
}
