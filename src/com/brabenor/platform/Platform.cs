using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.platform {
    /// <summary>
    /// Type numbers come from declaration order, starting at BELVADEX as zero.
    /// </summary>
    public enum Platform {
        /// <summary>
        /// Inserting or reordering members shifts every later number reported by GetPlatformType,
        /// so new channels belong at the end.
        /// </summary>
        YJ, YJSingle, YJTest,
        Qihoo360, /*360*/
        Baidu,
        Mi,
        MSDK,
        As,
        Wandou, /*豌豆*/
        XY,
        Migu, /*咪咕*/
        Huawei,/*华为*/
        Xunlei, /*迅雷*/
        Guopan, /*果盘*/
        KO,
        Kugou, /*酷狗*/
        Midas,
        UCSA, /*UC*/
        Appstore, /*App*/
        Meizu, /*魅族*/
        ITools, /*ITools*/
        Vivo,/*Vivo*/
        XSDK,
        ZH,
        Oppo,/*Oppo游戏助手*/
        MatchVS,
        SMSDK, /*三星*/
        UU, /*UU*/
        Jolo, /*Jolo*/
        Yixin, /*易信*/
        UUCun, /*UU村*/
        Anqu, /*安趣*/
        Letv, /*乐视*/
        Lesp,
        Jinli, /*金立*/
        YSDK,
        IAppPay, /*爱贝*/
        PP, /*PP助手*/
        YYH, /*应用汇*/
        IMI,
        Yufutong, /*渝付通*/
        Halopay, /*Halopay*/
        /// <summary>
        /// Last member, so adding one after it leaves all existing numbers unchanged.
        /// </summary>
        BaiduDKSingle,
        Apple, Bilibili, Huasudu, I4, Kuyou, Lenovo, Mine, NubiaUC, OPPO,
    };
}
