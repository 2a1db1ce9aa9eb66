/*
 * Forwards the game code, game name and notify address from config into ji at init. The other
 * hooks are empty.
 */
using System;

namespace com.brabenor.platform
{
    /// <summary>
    ///  厂商：Jolo游戏联盟
    /// </summary>
    public class PlatformJolo : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            String Game_Code = config.GetValue("Jolo_Game_Code");
            String Game_Name = config.GetValue("Jolo_Game_Name");
            String Notify_URL = config.GetValue("Jolo_Notify_URL");
            
            // The game code fills the generic App_ID slot and the game name fills App_Name, both
            // as strings. The notify address goes under url_server, as in the other channels.
            ji.Add(InputKey.App_ID, Game_Code);
            ji.Add(InputKey.App_Name, Game_Name);
            ji.Add(InputKey.url_server, Notify_URL);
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
            return "com.brabenor.platform.Jolo";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Jolo;
        }
    }
}
