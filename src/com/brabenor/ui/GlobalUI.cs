/*
 * Scene-wide UI hub for the mini game. One static instance, reached through GlobalUI.instance,
 * forwards most requests to the ICommonality interface taken from the Commonality component, and
 * also owns score popups, the trumpet view, web pages and the subsidy panels. Awake loads the
 * account, UI-text and activity configs and sets the static service labels. Start then fetches
 * com, initialises the child views and ui_manager, and keeps one of the two subsidy views active
 * depending on is_shield. Members that use com without a null check rely on Start having run.
 */
using System;
using LitJson;
using UnityEngine;
using com.brabenor.account;
using com.brabenor.commonality;
using com.brabenor.commonality.protocol;
using com.brabenor.fish.ui;
using com.brabenor.game.fish;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.commonality.inter;

namespace com.brabenor.ui
{
    /// <summary>
    /// 小游戏全局界面管理
    /// </summary>
    public class GlobalUI : MonoBehaviour
    {
        /// <summary>
        /// Log tag used by SomeConfigSwitchHideTest.
        /// </summary>
        public const string tag_global = "tag_global";
        /// <summary>
        /// 通用界面
        /// </summary>
        [SerializeField]
        private Commonality commonality_;

        /// <summary>
        /// 分数界面
        /// </summary>
        [SerializeField]
        private MenuScoreManager score_ui;

        [SerializeField]
        private TrumpetUIView view_trumpet;

        [SerializeField]
        private WebView web_view;
        [SerializeField]
        private ResourceCache resource_cahe;
        [SerializeField]
        public GlobalUIManger ui_manager;

        /// <summary>
        /// Assigned in Awake, so the most recently woken GlobalUI replaces any earlier one.
        /// </summary>
        public static GlobalUI instance;

        /// <summary>
        /// Filled in Start from commonality_. It is null until then, which is why many members
        /// check it.
        /// </summary>
        public ICommonality com;

        /// <summary>
        /// 补给
        /// </summary>
        public SubsidiesView subsidies;

        public SubsidiesViewShield subsidies_shield;

        public BrokeContactUsView brokeContactus ;

        /// <summary>
        /// Private, so it is written only by IsShieldSelectForPhone. Start reads it to decide which
        /// subsidy view to deactivate.
        /// </summary>
        private static bool is_shield = false;

        public SubsidiesStoreView subsidies_store;

        /// <summary>
        /// 用户金钱信息
        /// </summary>
        [System.NonSerialized]
        private GameMoneyS user_money;

        public static bool is_receive_relie = true;

        /// <summary>
        /// Read by GetText. GetText has no null check, so text lookups need Awake to have run.
        /// </summary>
        private Config config_game_ui_text;

        /// <summary>
        /// Supplies the hosts for the activity pages built in ShowWebView.
        /// </summary>
        private Config config_activity;

        /// <summary>
        /// Holds the last non-null sprite passed to SetTrumpetFlagActive. ShowTrumpet and
        /// SetTrumpetMessage reuse it, so the flag cannot be lit until some caller has supplied a
        /// sprite.
        /// </summary>
        private UISprite trumpet_flag;

        public static FirstPayState first_pay_state;

        public static string phone_label;

        public static string qq_label;

        public static string qq_group;

        public static FlagSwitch flag_switch;
        public static UISelectGameButtonView.SelectType pre_select_game;
        /// <summary>
        /// Defaults to "0" and is replaced in Start by the string from the Android activity.
        /// </summary>
        private static string showOnPhoneBoxFlag = "0";
        public bool isPlayingGame = false;
        private void Awake()
        {
            // Set before the config loads, so other scripts can reach the instance from their own
            // Start.
            instance = this;
            // Replaces any earlier FlagSwitch, so switch flags set before this Awake are lost.
            flag_switch = new FlagSwitch();
            Config config = Config.CreateConfigWithFile("Data/config_account");
            config_game_ui_text = Config.CreateConfigWithFile("Data/config_game_ui_text");
            config_activity = Config.CreateConfigWithFile("Data/config_activity");
            phone_label = config.GetValue("Service_Phone");
            qq_label = config.GetValue("Service_QQ");
            qq_group = config.GetValue("Service_QQ_Group");
            pre_select_game = UISelectGameButtonView.SelectType.Game1;
        }
        /// <summary>
        /// 从SDK返回0613补给条件
        /// </summary>
        private void initShowOnPhoneBoxFlag()
        {
            // Uses Unity's Android bridge to get the current activity from UnityPlayer and call
            // its Java method getFirstFlag with the argument 2. The returned string replaces the
            // "0" default.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            string flag = jo.Call<string>("getFirstFlag",2);
            showOnPhoneBoxFlag = flag;
        }
        /// <summary>
        /// 获取0613补给条件
        /// </summary>
        public static string getShowOnPhoneBoxFlag()
        {
            return showOnPhoneBoxFlag;
        }
        // Use this for initialization
        private void Start()
        {
            // user_money is created only here, so UerMoney is null and SetUerMoney cannot run
            // before Start.
            user_money = new GameMoneyS();
            // Every com-based member depends on this assignment.
            com = commonality_.GetInterface();
            if (view_trumpet)
            {
                view_trumpet.InitData(SendTrumpetMessage, qq_label, phone_label, qq_group);
            }
            ui_manager.InitData();

            Debug.Log("1024GlobalUI:is_shield:"+is_shield);
            // Both subsidy views are initialised before one is deactivated. For example, code "1"
            // from IsShieldSelectForPhone makes is_shield false, so the shield variant is switched
            // off and the plain view stays.
            subsidies_shield.Init();
            subsidies.Init();
            brokeContactus.Init();
            if (is_shield)
            {
                subsidies.gameObject.SetActive(false);
            }
            else
            {
                subsidies_shield.gameObject.SetActive(false);
            }
            subsidies_store.Init();
            initShowOnPhoneBoxFlag();
        }

        /// <summary>
        /// 0723，更改条件，窗体有弹开，首冲活动不进行弹出
        /// </summary>
        /// <returns></returns>
        public bool isBoxShown()
        {
            if (subsidies.activeSelf)
                return true;
            if (subsidies_shield.activeSelf)
                return true;
            if (subsidies_store.activeSelf)
                return true;
            if (brokeContactus.activeSelf)
                return true;
            return false;
        }
        /// <summary>
        /// 获得是否是新手
        /// </summary>
        internal int GetNewBee
        {
            get
            {
                if (com != null && com.GetGameInfo() != null)
                {
                    return com.GetGameInfo().newbee;
                }
                return 1;
            }
        }

        /// <summary>
        /// Without game info the getter reports NewBeeEnd, and the setter does nothing.
        /// </summary>
        internal PayloadGameInfo.NewBeeState NewbeeState
        {
            get
            {
                if (com != null && com.GetGameInfo() != null)
                {
                    return com.GetGameInfo().guide_state.newbee_state;
                }
                return PayloadGameInfo.NewBeeState.NewBeeEnd;
            }
            set
            {
                if (com != null && com.GetGameInfo() != null)
                {
                     com.GetGameInfo().guide_state.newbee_state = value;
                }
            }
        }

        /// <summary>
        /// Returns true without game info, so a missing profile reads as the guide already being
        /// flagged.
        /// </summary>
        internal bool ArrowGuideHasFlag(ArrowGuideType type)
        {
            if (com != null && com.GetGameInfo() != null)
            {
                return com.GetGameInfo().guide_state.arrow_state.HasFlag(type, true);
            }
            return true;
        }
        /// <summary>
        /// Writes only a flag that is not yet set, then passes the updated flags on through
        /// InGameRequestNewbee. An already-set flag causes no request.
        /// </summary>
        internal void SaveArrowGuidHasFlag(ArrowGuideType type)
        {
            if (com != null && com.GetGameInfo() != null)
            {
                bool flag = ArrowGuideHasFlag(type);
                if (!flag)
                {
                    com.GetGameInfo().guide_state.SetArrowGuide(type);
                    InGameRequestNewbee();
                }
            }
        }

        /// <summary>
        /// Only the Pay sync type turns switch_exercise on; this method never turns it off.
        /// </summary>
        internal void OpenExerciseSwitch(SyncType type)
        {
            if (type == SyncType.Pay)
            {
                flag_switch.switch_exercise = true;
            }
        }

        public void RequestSource(string p, ResourceCache.OnRequestOver over)
        {
            resource_cahe.RequestSource(p, over);
        }

        public void ShowMessage(string text)
        {
            com.ShowMessage(text);
        }

        public GameMoneyS UerMoney { get { return user_money; } }

        /// <summary>
        /// Copies money, coupon and rmb into the existing object instead of keeping the caller's
        /// GameMoney, so references taken from UerMoney see the new values.
        /// </summary>
        internal void SetUerMoney(GameMoney user_money)
        {
            this.user_money.money = user_money.money;
            this.user_money.coupon = user_money.coupon;
            this.user_money.rmb = user_money.rmb;
        }
        

        /// <summary>
        /// One-slot array reused by EscapeGame to carry its callback into CloseBox. A second
        /// EscapeGame call overwrites slot 0 before the first box is answered.
        /// </summary>
        public object[] objs = new object[1];

        /// <summary>
        /// 使用小喇叭
        /// </summary>
        /// <param name="fun"></param>
        public void InGameUseHorn(string p, SocketListener.Recieve fun)
        {
            com.InGameUseHorn(p, fun);
        }
        /// <summary>
        /// 使用弹头
        /// </summary>
        /// <param name="fun"></param>
        public void InGameUseDantou(string p, SocketListener.Recieve fun)
        {
            com.InGameUseDantou(p, fun);
        }
        /// <summary>
        /// 请求背包数据
        /// </summary>
        /// <param name="fun"></param>
        public void InGameRequestKnapsackData(SocketListener.Recieve fun)
        {
            com.InGameRequestKnapsackData(fun);
        }
        /// <summary>
        /// 请求是否为新手
        /// </summary>
        public void InGameRequestNewbee() 
        {
            // Sends the current flag value from game info. The reply goes to NewBeeCallBack, which
            // ignores it.
            if (com != null && com.GetGameInfo() != null)
            {
                int flag = com.GetGameInfo().GetFlag();
                com.InGameRequestNewbee(flag, NewBeeCallBack);
            }
        }

        private void NewBeeCallBack(object[] head)
        {
        }

        /// <summary>
        /// 打开游戏内通用界面
        /// </summary>
        /// <param name="action"></param>
        internal void OpenCommonalityUI(CommonalityAction action)
        {
            com.Action(action);
        }

        internal void OpenCommonalityStore(StoreTag tag)
        {
            // StoreTag is passed as its int value, with no store callback.
            com.ShowStore((int)tag, null);
        }

        internal GameAssets GetGameAssets()
        {
            return com.GetGameAssets();
        }

        internal void RegistCallback(ICommonalityCallback callback)
        {
            com.RegistCallback(callback);
        }

        internal void HideLoading()
        {
            com.HideLoading();
        }

        internal void ShowConnect(bool show)
        {
            com.ShowConnect(show);
        }

        internal void OpenCommonalityKnapsack(int tag, int hand_select_icon = -1)
        {
            // A hand_select_icon of -1 is the value used when no icon is given.
            com.ShowKnapsack(tag, hand_select_icon);
        }
        internal void OpenCommonlityKnapsakHandSelect(int tag, int icon)
        { 

        }

        /// <summary>
        /// 显示分数
        /// </summary>
        /// <param name="p"></param>
        /// <param name="index"></param>
        internal void ShowScore(int p, int index,bool is_pivot=false, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            score_ui.ShowScore(p, index, is_pivot, pivot);
        }

        internal void ShowScore(Vector3 vect3, int score)
        {
            score_ui.ShowScore(vect3, score);
        }
        internal void ShowScore(Vector3 vect3, int score, float size)
        {
            score_ui.ShowScore(vect3, score,size);
        }

        internal void ShowScore(Vector3 vect3, int score, float size, int depth)
        {
            score_ui.ShowScore(vect3, score, size,depth);
        }

        public Transform GetShowScoreTransform
        {
            get { return score_ui.GetTransform; }
        }
        /// <summary>
        /// 帮助界面开启
        /// </summary>
        /// <param name="fun_show"></param>
        internal void ShowHelp(Action<bool> fun_show)
        {
            ui_manager.ShowHelp(fun_show);
        }

        /// <summary>
        /// 帮助界面关闭
        /// </summary>
        internal void CloseHelp()
        {
            ui_manager.CloseHelp();
        }

        /// <summary>
        /// Message code 0 shows the Net_Error text and 1 shows Another_Login. Any other code shows
        /// an empty message. The box closes itself through CloseSingleBox.
        /// </summary>
        internal void ShowSingleMessage(int message_box)
        {
            if (com == null)
            {
                return;
            }
            string st = string.Empty;
            switch (message_box)
            {
                case 0:
                    st = GetText("Net_Error");
                    break;
                case 1:
                    st = GetText("Another_Login");
                    break;
            }

            com.ShowSingleMessage(st, new CallbackSingle(CloseSingleBox));
        }

        /// <summary>
        /// Same code mapping as above, but the caller's callback handles the box.
        /// </summary>
        internal void ShowSingleMessage(int message_box, CallbackSingle callback)
        {
            if (com == null)
            {
                return;
            }
            string st = string.Empty;
            switch (message_box)
            {
                case 0:
                    st = GetText("Net_Error");
                    break;
                case 1:
                    st = GetText("Another_Login");
                    break;
            }

            com.ShowSingleMessage(st, callback);
        }

        internal void ShowSingleMessage(string text, CallbackSingle callback)
        {
            if (com != null)
            {
                com.ShowSingleMessage(text, callback);
            }
        }

        /// <summary>
        /// The Another_Login text is looked up even when com is null, in which case nothing is
        /// shown.
        /// </summary>
        internal void ShowSelectMessageAnotherLogin(CallbackSelect callback,bool tip_active=false)
        {
            string st = string.Empty;
            st = GetText("Another_Login");
            if (com != null)
            {
                com.ShowSelectMessageOtherLogin(st, callback , tip_active);
            }
        }

        /// <summary>
        /// Uses CloseSelectBox as the callback, which only destroys the box whichever button was
        /// pressed.
        /// </summary>
        internal void ShowSelectMessage(string text, bool tip_active = false)
        {
            if (com != null)
            {
                com.ShowSelectMessage(text, new CallbackSelect(CloseSelectBox), tip_active);
            }
        }

        internal void ShowSelectMessage(string text, CallbackSelect callback, bool tip_active = false)
        {
            if (com != null)
            {
                com.ShowSelectMessage(text, callback ,tip_active);
            }
        }

        /// <summary>
        /// Returns false while com is absent.
        /// </summary>
        internal bool isMessageBoxShown()
        {
            if (com != null)
            {
                return com.isMessageBoxShown();
            }
            return false;
        }
        internal string GetCommonalityText(string str)
        {
            return string.Empty;
        }


        /// <summary>
        /// 关闭单按钮弹窗
        /// </summary>
        /// <param name="box"></param>
        /// <param name="objs"></param>
        private void CloseSingleBox(MessageBox box, object[] objs)
        {
            box.Destroy();
        }

        /// <summary>
        /// 关闭双按钮弹窗
        /// </summary>
        /// <param name="box"></param>
        /// <param name="objs"></param>
        private void CloseSelectBox(SelectMessageBox box, bool b, object[] objs)
        {
            box.Destroy();
        }

        /// <summary>
        /// 喇叭是否激活
        /// </summary>
        /// <returns></returns>
        public bool isTrupetShown()
        {

            return view_trumpet.activeSelf ;
        }

        /// <summary>
        /// 关闭游戏所有打开的界面，只在登录，与从服务器返回的时候调用
        /// </summary>
        internal void CloseAllBox()
        {
            web_view.Close(); 
            CloseHelp();
            view_trumpet.TrumpetHide();
            subsidies.Hide();
            subsidies_shield.Hide();
            subsidies_store.Hide();
            brokeContactus.Hide();

			global::com.brabenor.commonality.inter.TutorialUIManager.HideAll ();

            if (com != null)
            {
                com.Close(CommonalityAction.None);
                com.DestroyAllBox();
            }
        }


        /// <summary>
        /// The result string selects the exit path. "11" and "10" both hand com a CloseBox/Exit
        /// callback and differ only in the flag passed. "00" shows this class's own Exit_Apply
        /// confirmation. Any other value does nothing.
        /// </summary>
        public void DoExitGame(string resultExit)
        {
            Debug.Log("resultExit:" + resultExit);
            if ("11".Equals(resultExit))
            { //MM显示退出框 
                if (com != null)
                {
                    // CloseBox reads objs[0] as an Action<bool>, so Exit runs with the button
                    // result and quits only on true.
                    com.DoIsExitGame(new CallbackSelect(CloseBox, new Action<bool>(Exit)),true);
                }
            }
            else if ("10".Equals(resultExit))
            { //不显示退出框    
                if (com != null)
                {
                    com.DoIsExitGame(new CallbackSelect(CloseBox, new Action<bool>(Exit)), false);
                }
            }
            else if ("00".Equals(resultExit))
            { // 一样的退出框
                EscapeGame( (b) => 
                {
                    if (b)
                    {
                        ApplicationQuit();
                    }
                });
            }
            
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void ExitGame()
        {
            //调用相应的SDK退出方法
            Debug.Log("EscapeGame(Exit)");
            // Calls the current Android activity's showChannelExitDialog with an empty string
            // argument.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("showChannelExitDialog","");
        }

        internal void closeWebView()
        {
        }

        public void FreeAllDigital()
        {
            score_ui.FreeAllDigital();
        }


        /// <summary>
        /// 离开小游戏
        /// </summary>
        public void EscapeGame(Action<bool> fun)
        {
            if (com != null)
            {
                com.DestroyAllBox();
            }
            objs[0] = fun;
            GlobalUI.instance.ShowSelectMessage(GetText("Exit_Apply"), new CallbackSelect(CloseBox, objs));
        }

        /// <summary>
        /// Destroys the box before calling back. objs[0] must hold an Action&lt;bool&gt;, since the
        /// as-cast yields null for anything else.
        /// </summary>
        private void CloseBox(SelectMessageBox box, bool b, object[] objs)
        {
            box.Destroy();
            Action<bool> fun = objs[0] as Action<bool>;
            fun(b);
        }
        /// <summary>
        /// 退出应用程序
        /// </summary>
        public void ApplicationQuit()
        {
            Debug.Log("-game_exit");
            if (com != null)
            {
                com.Quit();
            }
            else
            {
                GameAnalytics.Exit();
                Application.Quit();
            }
        }

        private void Exit(bool b)
        {
            if (b)
            {
                ApplicationQuit();
            }
        }

        /// <summary>
        /// Returns GameOption.shake unchanged.
        /// </summary>
        public static bool Shake()
        {

            if (!GameOption.shake)
            {
                return false;
            }
            return true;
        }

        private void SendTrumpetMessage(string text)
        {
            com.UserBroadcast(text);
        }

        /// <summary>
        /// Only a param that trims to "1" shows the message. For example, " 1 " passes, while "0",
        /// empty or null is ignored. The flag is lit through the cached trumpet_flag.
        /// </summary>
        internal void SetTrumpetMessage(string text, string param)
        {
            if (!string.IsNullOrEmpty(param) && param.Trim().Equals("1"))
            {
                if (view_trumpet)
                {
                    view_trumpet.SetMessage(text, MessageData.MessageType.Chat);
                    SetTrumpetFlagActive(trumpet_flag, true);
                }
            }
        }

        internal void SetTrumpetMessageNumber(int num)
        {
            if (view_trumpet)
            {
                view_trumpet.SetMessageNumber(num);
            }
        }

        internal void ShowTrumpet(System.Action hide_fun = null)
        {
            if (view_trumpet)
            {
                view_trumpet.PlayAnim(hide_fun);
                view_trumpet.Reposition();
            }
            // Opening the trumpet hides the flag, and off_switch true also clears switch_trumpet.
            SetTrumpetFlagActive(trumpet_flag, false, true);
        }

        internal int GetTrumpetNum()
        {
            if (view_trumpet)
            {
                return view_trumpet.GetTrumpetNum();
            }
            return 0;
        }

        /// <summary>
        /// A null sprite makes the call do nothing and keeps the earlier cache. Lighting the flag
        /// needs the trumpet view to be inactive. So active true while the view is open matches
        /// neither branch and changes nothing. Turning off clears switch_trumpet only when
        /// off_switch is set.
        /// </summary>
        internal void SetTrumpetFlagActive(UISprite trumpet_flag, bool active , bool off_switch=false)
        {
            if (trumpet_flag)
            {
                this.trumpet_flag = trumpet_flag;
                if (view_trumpet && !view_trumpet.gameObject.activeSelf && active)
                {
                    trumpet_flag.gameObject.SetActive(true);
                    flag_switch.switch_trumpet = true;
                }
                else if (!active)
                {
                    trumpet_flag.gameObject.SetActive(false);
                    if (off_switch)
                    {
                        flag_switch.switch_trumpet = false;
                    }
                }
            }
        }

        internal string GetText(string text)
        {
            // Throws if the key is missing and GetValue returns null. Literal backslash-n pairs
            // from the config become real line breaks.
            string gt = config_game_ui_text.GetValue(text);
            gt = gt.Replace("\\n", "\n");
            return gt;
        }
        
        /// <summary>
        /// Handlers are set after Show and replace any that ShowWebView assigned. Any message from
        /// the page closes the view.
        /// </summary>
        internal void ShowWebViewTOS( ){
            
            web_view.m_url = GlobalObject.g_switch.terms_of_service;

            web_view.Show(true);

            web_view.OnLoadBengin = (webView, loadingUrl) =>
            {
                com.ShowConnect(true);
            };
            web_view.OnLoadComplete = (webView, success, errorMessage) =>
            {
                com.ShowConnect(false);
            };
            web_view.OnReceivedMessage = (webView, message) =>
            {
                web_view.Close();
            };
        } 
        
        /// <summary>
        /// 活动网页
        /// </summary>
        internal void ShowWebViewWithTips(WebViewType type, string message) {
            GlobalUI.instance.ShowMessage(message);
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(
                    delegate() {
                        ShowWebView(type);
                    }, 0.5f));
        }

        internal void ShowWebView(WebViewType type)
        {
            GameAccount account = GlobalObject.instance.GetCurrentAccount();
            GameConfig config = AccountManager.instance.game_config;
            // Query shared by every page type. For example, game 5 and agent 2 give a string
            // starting game_id=5&agent_id=2&, followed by the account id, token and client
            // version.
            string url_params = string.Format("game_id={0}&agent_id={1}&user_id={2}&token={3}&currentVer={4}", config.game,
                config.agent, account.id, account.token, config.ClientVersion);
            switch (type)
            {
                case WebViewType.Exercise:
                    // The first three types place a config_activity host into an http URL with a
                    // fixed path. The Stimulation types append the query straight onto a full
                    // prefix from g_switch, with no separator added.
                    web_view.m_url = String.Format("http://{0}/index?{1}", config_activity.GetValue("exercise_url"), url_params);
                    break;
                case WebViewType.Exchange:
                    web_view.m_url = String.Format("http://{0}/index.action?{1}", config_activity.GetValue("exchange_url"), url_params);
                    break;
                case WebViewType.RankingList:
                    web_view.m_url = String.Format("http://{0}/index.action?{1}", config_activity.GetValue("rankinglist_url"),
                        url_params);
                    break;
                case WebViewType.StimulationGame1:
                    web_view.m_url = String.Format("{0}{1}", GlobalObject.g_switch.stimulation_url_game1,
                        url_params);
                    break;
                case WebViewType.StimulationGame2:
                    web_view.m_url = String.Format("{0}{1}", GlobalObject.g_switch.stimulation_url_game2,
                        url_params);
                    break;
            }
            web_view.Show(true,false);
            
            web_view.OnLoadBengin = (webView, loadingUrl) =>
            {
                com.ShowConnect(true);
            };
            web_view.OnLoadComplete = (webView, success, errorMessage) =>
            {
                com.ShowConnect(false);
            };
            web_view.OnReceivedMessage = (webView, message) =>
            {
                // Page messages are routed by their path. A close request from the view is handled
                // as path "close".
                CloseWebView(message.path,type);
            };
            web_view.OnWebViewShouldClose = (webView) =>
            {
                CloseWebView("close",type);
            };
        }

        /// <summary>
        /// All six switches start on, and keys in some_config can only turn them off; a missing key
        /// leaves its switch on. gameinfo itself must not be null, since the first log line reads
        /// from it. The final values are pushed to the help menu and com even when some_config is
        /// null.
        /// </summary>
        internal void SomeConfigSwitchHideTest(PayloadGameInfo gameinfo)
        {
            TestTool.Log(tag_global, "SomeConfigSwitchHideTest=" + gameinfo.some_config);
            GlobalObject.g_switch.app_switch = true;
            GlobalObject.g_switch.gold_card_switch = true;
            GlobalObject.g_switch.exchange_switch = true;
            GlobalObject.g_switch.stimulation_switch = true;
            GlobalObject.g_switch.phone_switch = true;
			GlobalObject.g_switch.aibei_switch = true;
            if (gameinfo != null&& gameinfo.some_config != null)
            {
                TestTool.Log(tag_global, "gameinfo.task_state=" + gameinfo.task_state);
                string key = "new_app_off";
                string ret = string.Empty;
                foreach (string temp in gameinfo.some_config.Keys)
                {
                    TestTool.Log(tag_global, "temp=" + (temp + "=" + gameinfo.some_config[temp]));
                }
                if (gameinfo.some_config.ContainsKey(key))
                {
                    ret = gameinfo.some_config[key] as string;
                    // The value is a comma-separated version list. For example, "1.0.2,1.0.3" with
                    // bundle version "1.0.3" turns off the app, gold card and exchange switches.
                    // Only the bundle version is trimmed, so entries must match exactly with no
                    // spaces.
                    string[] allfals = ret.Split(',');
                    string version = AccountManager.instance.game_config.BundleVersion.Trim();
                    foreach (var t in allfals)
                    {
                        if (!string.IsNullOrEmpty(t) && t.Equals(version))
                        {
                            GlobalObject.g_switch.app_switch = false;
                            GlobalObject.g_switch.gold_card_switch = false;
                            GlobalObject.g_switch.exchange_switch = false;
                            break;
                        }
                    }

                }
                //实物兑换
                key = "dj_off";
                if (gameinfo.some_config.ContainsKey(key))
                {
                    ret = gameinfo.some_config[key] as string;
                    // The single-flag keys switch off only when their value is exactly "1".
                    if (ret.Equals("1"))
                    {
                        GlobalObject.g_switch.exchange_switch = false;
                    }
                }
                key = "jk_off";
                if (gameinfo.some_config.ContainsKey(key))
                {
                    ret = gameinfo.some_config[key] as string;
                    if (ret.Equals("1"))
                    {
                        GlobalObject.g_switch.gold_card_switch = false;
                    }
                }
                //实物显示
                key = "zcj_off";
                if (gameinfo.some_config.ContainsKey(key))
                {
                    ret = gameinfo.some_config[key] as string;
                    if (ret.Equals("1"))
                    {
                        GlobalObject.g_switch.stimulation_switch = false;
						// Also passes true for the CTM tutorial type.
						global::com.brabenor.commonality.inter.TutorialUIManager.TutorialTypeState (global::com.brabenor.commonality.inter.TutorialType.CTM,true);
                    }
                }
                //查看手机伙伴
                key = "sz_off";
                if (gameinfo.some_config.ContainsKey(key))
                {
                    ret = gameinfo.some_config[key] as string;
                    if (ret.Equals("1"))
                    {
                        GlobalObject.g_switch.phone_switch = false;
                    }
                }
				//判斷艾貝            
				key = "new_aibei_off";
				if (gameinfo.some_config.ContainsKey(key))
				{
					ret = gameinfo.some_config[key] as string;
					// Uses the same version-list match as new_app_off, but affects only
					// aibei_switch.
					string[] allfals = ret.Split(',');
					string version = AccountManager.instance.game_config.BundleVersion.Trim();
					foreach (var t in allfals)
					{
						if (!string.IsNullOrEmpty(t) && t.Equals(version))
						{
							GlobalObject.g_switch.aibei_switch = false;
							break;
						}
					}
				}

            }
            // app_switch drives both the announcement button and com's exchange switch.
            ui_manager.AnnouceActive(GlobalObject.g_switch.app_switch);
			this.com.SetExchangeSwitch(GlobalObject.g_switch.app_switch);
            this.com.MobileActive(GlobalObject.g_switch.phone_switch);
			this.com.SetRelease(GlobalObject.g_switch.aibei_switch);
        }

        /// <summary>
        /// For the three activity pages, an Exchange page with isshiled "1" schedules a download
        /// hint after 0.5 seconds. Path "close" then syncs money and closes com's task UI, and
        /// "go_appstore" opens the money store. Stimulation pages notify the shared resource cache.
        /// Every type ends by closing the web view.
        /// </summary>
        private void CloseWebView(string path,WebViewType type) {
            switch (type) {
                case WebViewType.Exercise:
                case WebViewType.Exchange:
                case WebViewType.RankingList :
                    // Reads the static code on IsShieldPlayForPhone, which starts as "1".
                    if (type == WebViewType.Exchange && IsShieldPlayForPhone.isshiled.Equals("1"))
                    {
                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(
                            delegate()
                            {
                                UICommonality.instance.ShowHintDownload(HintDownloadView.BGTYPE.Exchange);
                            }, 0.5f));
                    }
                    if (string.Equals(path, "close")) {

                        OpenCommonalityUI(CommonalityAction.Sync_Money);
                        if (com != null)
                        {
                            com.Close(CommonalityAction.Task);
                        }
                    }
                    else if (string.Equals(path, "go_appstore")) {
                        OpenCommonalityStore(StoreTag.Money);
                    }

                    break;
                case WebViewType.StimulationGame1:
				case WebViewType.StimulationGame2:
					ResourceCache.share_cache.OnStimulationPanelShowFinish ();
					break;
            }
            web_view.Close();
        }

        internal void ShowPirateTip()
        {
            ui_manager.ShowPirateTip();
        }
        
        /// <summary>
        /// Exactly "1" clears is_shield. Any other code, including null, sets it.
        /// </summary>
        public static void IsShieldSelectForPhone(string code)
        {
            if ("1".Equals(code))
            {
                GlobalUI.is_shield = false;
            }
            else
            {
                GlobalUI.is_shield = true;
            }
        }

        public bool getIs_shield()
        {
            return GlobalUI.is_shield;
        }

    }   


}
