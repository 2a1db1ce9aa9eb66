/*
 * Forwards the game id and communication key from config into ji as strings at init. Login,
 * logout, more-game and pay add nothing.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  国盘数字科技
    /// </summary>
    public class PlatformGuopan : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string appID = config.GetValue("Guppan_App_ID");//游戏ID   必填
            string appKey = config.GetValue("Guopan_App_Key");//游戏通讯密码   必填
            // Neither value is parsed, so App_ID is stored as text here, unlike the channels that
            // run int.Parse on their id.
            ji.Add(InputKey.App_ID, appID);
            ji.Add(InputKey.App_Key, appKey);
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
            return "com.brabenor.platform.Guopan";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Guopan;
        }
    }
}
