/*
 * Copies seven config entries into ji unchanged during InitPlatform. The other hooks are empty,
 * and the class name and platform type are constants.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  华为：渠道
    ///  注册 Developer
    ///  申请应用信息：http://developer.huawei.com/consumerBG/cn/union/service/personinfo
    ///  appId 登陆华为签名认证：http://developer.huawei.com/consumerBG/cn/union/service/memberinfo
    ///  登陆接入流程：http://developer.huawei.com/consumerBG/cn/union/service/docs/50/management#id2
    ///  登陆接口：HwUnionAgent.getInstance().login("returnSign",accountCallback);
    ///  支付签名认证：http://developer.huawei.com/consumerBG/cn/union/service/docs/50/management#id41
    ///  
    ///  环境配置（参见“华为PC开放接口接入指导文档”）：
    ///  1、为了支持游戏，游戏厂商需要从相关签名供应商（或者游戏自身）获得以下几个公私钥：
    ///      悬浮窗公钥，通过华为联盟网站获得，一个应用一个公钥；
    ///      支付回调的验签使用的公钥，厂商在华为联盟网站上获得，一个应用一个公钥；
    ///      支付时使用的公私钥，需要从签名供应商（或者游戏自身）获得，一个应用一个签名工具；
    ///      登陆时使用的公私钥，需要从签名供应商（或者游戏自身）获得，一个应用一个签名工具；
    ///  2、悬浮窗公钥获取：
    ///       登陆华为联盟网站——>我的产品——>你的应用名称——>申请悬浮窗相关功能——>填写信息——>系统审核——>获取悬浮窗公钥——>配置
    ///  3、支付回调验签时的公钥：
    ///       登陆华为联盟网站——>我的产品——>你的应用名称——>获得公钥（该信息获取后可用于支付）
    ///  4、生成购买支付/查询订单所需秘钥
    ///      登陆/支付RSA密钥：
    ///          commons-codec-1.8.jar
    ///          juds-merchant-sdk-java-2.1.5.2.jar
    ///SDK版本：juds-sdk-for-android-5.0.0.301-double-jdk16.jar
    ///  
    ///产品版本：1
    /// </summary>
    public class PlatformHuawei : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            // None of these seven values is parsed or checked here. Whatever GetValue returns is
            // forwarded as a string.
            string appID = config.GetValue("Huawei_App_ID");    // 必须填写：完整的appid，应用支付平台签名认证中获取；必填
            string payId = config.GetValue("Huawei_Pay_ID");    // 必须填写：完整的支付ID，在支付平台签名认证中获取；必填
            string buoySign = config.GetValue("Huawei_Buoy_Rsa_Private"); // 必须填写：悬浮窗RSA私钥，PC挂件计费有使用到；在华为联盟网站上获取；（在打包配置orientation为“landscape”(横屏)时一定要设置）；必填
            string payPri = config.GetValue("Huawei_Pay_Rsa_Private");    // 必须填写：支付需要的私钥，在支付相关请求的时候用到；登陆RSA密钥生成
            string payPub = config.GetValue("Huawei_Pay_Rsa_Public");     // 必须填写：支付需要的公钥，登陆RSA密钥生成(校验支付回调的结果签名)，在支付平台上获取；
            string username = config.GetValue("Huawei_User_Name");        // 必须填写：游戏账号输入；当开启登陆时生效；
            string landscape = config.GetValue("Huawei_Landscape");       // 必须填写："landscape"为横屏；选填

            // Only App_ID goes through an InputKey constant. The other six use literal key names,
            // so whatever reads ji must use exactly these spellings, such as "pay_rsa_private" and
            // "buoy_rsa_private".
            ji.Add(InputKey.App_ID, appID);
            ji.Add("pay_id", payId);
            ji.Add("buoy_rsa_private", buoySign);
            ji.Add("pay_rsa_private", payPri);
            ji.Add("pay_rsa_public", payPub);
            ji.Add("user_name", username);
            // The landscape entry is passed as raw text; nothing here compares it with the word
            // landscape or turns it into a flag.
            ji.Add("landscape", landscape);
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

        /// <summary>
        /// Pay adds no order fields for this channel, so the only channel data in ji is what
        /// InitPlatform put there.
        /// </summary>
        public void Pay(JSONInput ji, Payorder order)
        {

        }

        public string GetClassName()
        {
            return "com.brabenor.platform.Huawei";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Huawei;
        }
    }
}
