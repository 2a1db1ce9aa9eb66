/*
 * Passes four descriptive config entries into ji under literal keys and sets cm_online to 1 at
 * init. Login, logout, more-game and pay add nothing, so no order data reaches ji through this
 * class.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：咪咕
    /// </summary>
    public class PlatformMigu : IPlatformInstance
    {
        /// <summary>
        /// 咪咕
        ///     cm_online = 1 :      默认值为1，当cmOnline不设置时为正式上线计费，开发及测试阶段不要设置计费
        ///    gameName =            游戏名称（必填），长度不限，但需与计费申请中填写的游戏名称一致
        ///    provider =            游戏厂商名称（必填），长度不限，但需与计费申请中填写的游戏厂商名称一致
        ///    serviceTel =          游戏厂商客服电话（非必填），长度不限
        ///    loginNo =             用户手机号码（非必填），如果存在，设置即可（非必填项）
        /// </summary>
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            // Each entry is read by its migu_ config key and stored under a differently spelled ji
            // key; for example, migu_service_tel becomes serviceTel. The optional ones are added
            // unconditionally, like the required ones.
            string gameName = config.GetValue("migu_game");
            string provider = config.GetValue("migu_provider");
            string serviceTel = config.GetValue("migu_service_tel");
            string loginNo = config.GetValue("migu_login_no");
            // cm_online is hard-coded to 1 rather than read from config, so switching it for
            // development or testing means editing this line.
            ji.Add("cm_online", 1);
            ji.Add("gameName", gameName);
            ji.Add("provider", provider);
            ji.Add("serviceTel", serviceTel);
            ji.Add("loginNo", loginNo);
        }

        public void Login(JSONInput ji)
        {
        }

        public void Logout(JSONInput ji)
        {
        }

        public void MoreGame(JSONInput ji)
        {
        }

        public void Pay(JSONInput ji, Payorder order)
        {
        }

        public string GetClassName()
        {
            // The returned name ends in Cmgame, not Migu, so it cannot be derived from the type
            // name.
            return "com.brabenor.platform.Cmgame";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Migu;
        }
    }
}
