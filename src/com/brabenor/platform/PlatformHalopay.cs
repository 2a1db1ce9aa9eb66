/*
 * Connects Halopay to the platform interface with every action left empty, so only the class name
 * and type number carry data.
 */
using com.brabenor.tool;

namespace com.brabenor.platform {
    public class PlatformHalopay : IPlatformInstance {
        public void InitPlatform(JSONInput ji, Config config) { }
        public void Login(JSONInput ji) { }
        public void Logout(JSONInput ji) { }
        public void MoreGame(JSONInput ji) { }
        public void Pay(JSONInput ji, Payorder order) { }
        public string GetClassName() {
            return "com.brabenor.platform.Halopay";
        }
        public int GetPlatformType() {
            // Halopay is declared 42nd in Platform, so this returns 41.
            return (int)Platform.Halopay;
        }
    }
}
