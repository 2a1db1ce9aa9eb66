/*
 * Turns the config's "Platform" entry into a channel object: the text is parsed as a Platform enum
 * name, and a switch builds the matching IPlatformInstance. Most channels get their own class,
 * while channels needing no setup share PlatformDefault, built with a fixed class-name string and
 * the parsed value. Each call returns a fresh object, so per-instance state, such as the login
 * flag in PlatformITools, starts over.
 */
using System;

namespace com.brabenor.platform
{
    public static class PlatformFactory
    {
        public static IPlatformInstance CreatePlatform(com.brabenor.tool.Config config)
        {
            // Enum.Parse is case-sensitive here: "Baidu" yields Platform.Baidu, "baidu" throws
            // ArgumentException, and a null entry throws ArgumentNullException. A numeric string
            // is accepted as the underlying value even when no member has that value, and such a
            // value then falls through to default.
            Platform platform_type = (Platform)Enum.Parse(typeof(Platform), config.GetValue("Platform"));
            // Example: the config value "Mi" parses to Platform.Mi, which returns a
            // PlatformDefault whose GetClassName gives "com.brabenor.platform.Mi" and whose
            // GetPlatformType gives (int)Platform.Mi.
            switch (platform_type)
            {
                case Platform.YJ:
                    return new PlatformYJ();
                case Platform.YJSingle:
                    return new PlatformYJSingle();
                case Platform.Appstore:
                    return new PlatformAppstore();
                case Platform.As:
                    return new PlatformAS();
                case Platform.Baidu:
                    return new PlatformBaidu();
                case Platform.Guopan:
                    return new PlatformGuopan();
                case Platform.Huawei:
                    return new PlatformHuawei();    //华为
                case Platform.KO:
                    return new PlatformKO();
                case Platform.Kugou:
                    return new PlatformKugou();
                case Platform.Mi:
                    // The PlatformDefault cases pass platform_type through unchanged, so the
                    // reported type always matches what the config named. Only the class-name
                    // literal differs from case to case.
                    return new PlatformDefault("com.brabenor.platform.Mi", platform_type);
                case Platform.Midas:
                    return new PlatformMidas();
                case Platform.Migu:
                    return new PlatformMigu();
                case Platform.MSDK:
                    return new PlatformMSDK();
                case Platform.Qihoo360:
                    return new PlatformQihoo();
                case Platform.UCSA:
                    return new PlatformUC();
                case Platform.Xunlei:
                    return new PlatformXunlei();    //迅雷
                case Platform.XY:
                    return new PlatformXY();
                case Platform.Meizu:
                    return new PlatformMeizu();
                case Platform.ITools:
                    return new PlatformITools();
                case Platform.Vivo:
                    return new PlatformDefault("com.brabenor.platform.Vivo", platform_type);
                case Platform.Wandou:
                    return new PlatformDefault("com.brabenor.platform.Wandou", platform_type);
                case Platform.XSDK:
                    return new PlatformXSDK();
                case Platform.ZH:
                    return new PlatformDefault("com.brabenor.platform.ZH", platform_type);
                case Platform.Oppo:
                    return new PlatformOppo();
                case Platform.MatchVS:
                    return new PlatformDefault("com.brabenor.platform.MatchVS", platform_type);
                case Platform.SMSDK:
                    return new PlatformSMSDK();
                case Platform.UU:
                    return new PlatformDefault("com.brabenor.platform.UU", platform_type);
                case Platform.Jolo:
                    return new PlatformJolo();
                case Platform.Yixin:
                    return new PlatformYixin();
                case Platform.UUCun:
                    return new PlatformUUCun();
                case Platform.Anqu:
                    return new PlatformAnqu();
                case Platform.Letv:
                    return new PlatformLetv();
                case Platform.Lesp:
                    return new PlatformLesp();
                case Platform.Jinli:
                    return new PlatformDefault("com.brabenor.platform.Jinli", platform_type);
                case Platform.YSDK:
                    return new PlatformYSDK();
                case Platform.IAppPay:
                    return new PlatformIAppPay();
                case Platform.PP:
                    return new PlatformDefault("com.brabenor.platform.PP", platform_type);
                case Platform.YYH:
                    return new PlatformYYH();
                case Platform.IMI:
                    return new PlatformDefault("com.brabenor.platform.IMI", platform_type);
                case Platform.Yufutong:
                    return new PlatformYufutong();
                case Platform.Halopay:
                    return new PlatformHalopay();
                case Platform.BaiduDKSingle:
                    return new PlatformDefault("com.brabenor.platform.BaiduDKSingle", platform_type);



                // A parsed value with no case returns null instead of throwing, so callers have to
                // check the result before calling InitPlatform on it.
                default:
                    return null;
            }
        }

    }

}
