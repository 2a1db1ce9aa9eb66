/*
 * Shows tutorial and prompt popups one at a time and remembers which ones have already been shown.
 * A caller asks for a TutorialType through the static wrappers, and SetTotutorial picks one of two
 * views. The point-to view has a texture, clickable cases and an arrow; the select view has an
 * explanation and up to two buttons. Both are filled from inspector data whose texts come from the
 * Data/config_Tutorial file, and either may start a countdown. A click or the countdown's end
 * first hides everything through HideTutorial, then reports the type and a choice id to the
 * caller's callback. Static TipOff flags stop gated prompts from repeating and are saved to and
 * loaded from the "tutorial" file as one comma-separated line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool.timer;
using com.brabenor.tool;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// A UIManager component; OnAwake builds one controller for each of the three serialized views,
    /// so those views must be assigned in the inspector.
    /// </summary>
    public class TutorialUIManager : UIManager
    {
        /// <summary>
        /// Point-to view: explanation panels, a texture whose uv rect is animated, pooled clickable
        /// cases and an arrow.
        /// </summary>
        [SerializeField]
        private PointToUIView view_pointto;
        private PointToUIController controller_pointto;
        /// <summary>
        /// Select view: explanation text with up to two buttons whose labels come from the config
        /// text after '|'.
        /// </summary>
        [SerializeField]
        private SelectUIView view_select;
        private SelectUIController contorller_select;
        /// <summary>
        /// Countdown label shown beside either view; its controller owns the timer that can end a
        /// tutorial without a click.
        /// </summary>
        [SerializeField]
        private CountDownUIView view_countdown;
        private CountDownUIController contorller_countdown;
        /// <summary>
        /// Inspector layout for each point-to type; InitData fills each entry's explain text and
        /// indexes it by type, and a later entry with the same type replaces an earlier one.
        /// </summary>
        [SerializeField]
        private PointToTutorialData[] pointtos;
        /// <summary>
        /// Inspector layout for each select type, indexed the same way, with explain and button
        /// texts parsed from config.
        /// </summary>
        [SerializeField]
        private SelectTutorialData[] selects;
        private Dictionary<TutorialType, PointToTutorialData> pointto_dic;
        private Dictionary<TutorialType, SelectTutorialData> select_dic;
        /// <summary>
        /// True while a tutorial started through ShowTutorial is up; while set, further
        /// ShowTutorial calls are refused. Only HideTutorial clears it.
        /// </summary>
        private bool playing;
        private Config config_tutorial;
        /// <summary>
        /// Set in OnAwake; every static wrapper acts through it.
        /// </summary>
        private static TutorialUIManager instance;

        /// <summary>
        /// Substituted for the word "fight" in the APFM text each time that prompt is shown.
        /// </summary>
        public static int PirateFight = 0;                      
        /// <summary>
        /// Each TipOff flag records that its tutorial was shown: showing sets it to true through
        /// SetTutorialTypeState, and the gated types are refused while it is true. The flags are
        /// static, so they belong to no single component.
        /// </summary>
        public static bool PFE_TipOff;                  
        public static bool NE_TipOff;                   
        public static bool CTM_TipOff;                   
        /// <summary>
        /// Starts true; loading overwrites it only when the saved line has at least six entries.
        /// </summary>
        public static bool GCT_TipOff = true;										 
        public static bool FOTSR_TipOff;								
        public static bool BPP_TipOff;									 
        public static bool NBGB_TipOff;
        public static bool CMTZ_TipOff;
        public static bool TGE_TipOff;
        public static bool Knapsack_TipOff;
        /// <summary>
        /// Starts true and is not part of the saved line, so only SetTutorialTypeState or
        /// TutorialTypeState can change it.
        /// </summary>
        public static bool JingDian_TipOff = true;

        /// <summary>
        /// Name handed to FileAccess for both reading and writing the saved TipOff line.
        /// </summary>
        private const string file = "tutorial";

        private Dictionary<string, string> dict_tutorial;
        /// <summary>
        /// Raw entries of the saved line in the order WriteAccess writes them;
        /// InitCurrAccountTutorialState parses them by index.
        /// </summary>
        private List<string> list_tutorial;
        private string curr_account;
        /// <summary>
        /// When the NE prompt was last shown; saved as the sixth entry and compared with today's
        /// date on load.
        /// </summary>
        private DateTime guizu_pre_date;                      
        /// <summary>
        /// Substituted for the word "money" in the VIP_P text; set through VipUpqradeMoney.
        /// </summary>
        private int vip_need_money;                            

        /// <summary>
        /// Last type passed to SetTutorialTypeState, whether or not it was shown; HideTutorialCheck
        /// and CurrTutorialType read it.
        /// </summary>
        [System.NonSerialized]
        public TutorialType curr_type;

        /// <summary>
        /// Turns on the OnGUI test buttons; hidden in the inspector and off by default.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private bool open_testbutton = false;
        /// <summary>
        /// Toggled by the bottom-right test button to show or hide the column of type buttons.
        /// </summary>
        private bool GUI_Show = true;
      
        #region init
        protected override void OnUpdateS1()
        {
        } 
        /// <summary>
        /// 设置按钮事件。防止通过点击触发事件。
        /// </summary>
        /// <param name="temp"></param>
        public void resetFocusDelay(TutorialCase temp)
        {
            // DelayToInvoke runs the action after the 0.5 delay through a coroutine on this
            // component. Focus is reset only if the case's button is still active by then, so a
            // case hidden in the meantime is left alone.
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                if (temp.isButtonActive())
                {
                    temp.resetFocus();
                }
            },0.5f));
        }
        /// <summary>
        /// Makes temp NGUI's hovered object after the same 0.5 delay, skipped if temp was
        /// deactivated meanwhile.
        /// </summary>
        public void setFocusDelay(GameObject temp)
        {
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                if (temp.activeSelf) {
                    UICamera.hoveredObject = temp;
                }
            }, 0.5f));
        }
        #endregion

        protected override void OnStart()
        {

        }

        #region mysql
        /// <summary>
        /// Order matters here. The controllers register their callbacks on the views before
        /// InitData. InitData creates the point-to pool before HideTutorial recycles it, and
        /// HideTutorial then starts every view hidden with playing false.
        /// </summary>
        protected override void OnAwake()
        {
            // The last component to wake replaces any earlier one as the target of the static
            // wrappers.
            instance = this;
            
            controller_pointto = new PointToUIController(view_pointto, this);
            contorller_select = new SelectUIController(view_select, this);
            contorller_countdown = new CountDownUIController(view_countdown, this);
            InitData();

            HideTutorial();
        }

        /// <summary>
        /// Saves the TipOff line when the component is destroyed, so flags changed during play are
        /// kept for the next run.
        /// </summary>
        private void OnDestroy()
        {
            WriteAccess();
        }

        /// <summary>
        /// Loads the saved flags, then the config, then fills the inspector data with texts.
        /// LoadAccess appends to list_tutorial, so the list must exist before it runs.
        /// </summary>
        private void InitData()
        {
            dict_tutorial = new Dictionary<string, string>();
            list_tutorial = new List<string>();

            LoadAccess();

            config_tutorial = Config.CreateConfigWithFile("Data/config_Tutorial");

            pointto_dic = new Dictionary<TutorialType, PointToTutorialData>();
            select_dic = new Dictionary<TutorialType, SelectTutorialData>();

            foreach (var item in pointtos)
            {
                // Point-to entries take the whole config text as their explanation; select entries
                // split theirs below.
                item.explain = GetString(item.type);
                if (pointto_dic.ContainsKey(item.type))
                {
                    pointto_dic[item.type] = item;
                }
                else
                {
                    pointto_dic.Add(item.type, item);
                }
            }

            foreach (var item in selects)
            {
                // Select texts have the form explain|button1@button2: "Text|Yes@No" gives explain
                // "Text" and text_btns ["Yes", "No"].
                string str_text = GetString(item.type);
                item.text_btns = new List<string>();
                string[] str_list = str_text.Split('|');
                item.explain = str_list[0];
                // Without a '|', only a warning is logged and the entry gets no buttons, so
                // SelectUIView hides both. This includes an unmapped type, whose empty text splits
                // into one element.
                if (str_list.Length < 2)
                {
                    Debug.LogWarning("The configuration file has no length less than 2");
                }
                else {
                    // Repeated button texts are kept once: "OK@OK" gives a single button.
                    string[] btns = str_list[1].Split('@');
                    foreach (var btn in btns)
                    {
                        if (!item.text_btns.Contains(btn))
                        {
                            item.text_btns.Add(btn);
                        }
                    }
                }
                if (select_dic.ContainsKey(item.type))
                    select_dic[item.type] = item;
                else
                    select_dic.Add(item.type, item);
            }

            // The views' InitData registers click handlers and builds the case pool; the countdown
            // starts hidden.
            view_select.InitData();
            view_pointto.InitData();
            contorller_countdown.HideView();
        }

        /// <summary>
        /// Chooses the view for type and returns whether the request passed its gate; ShowTutorial
        /// stores the result in playing. Types outside both case lists return false.
        /// </summary>
        private bool SetTotutorial(Action<TutorialType,int> back,TutorialType type,int countdown_time = 0)
        {
            switch (type)
            {
                case TutorialType.NBL://context1,手指
                case TutorialType.PFE://超级炸弹1，手指
                case TutorialType.BPP://聚宝盆，箭头
                case TutorialType.CTM://话费卷，箭头
                case TutorialType.GCT://黄金炮，手指
                case TutorialType.FOTSR://炮台库房，箭
                case TutorialType.CMTZ:
                case TutorialType.Lock:
                case TutorialType.Rage:
                case TutorialType.LockFish:
                case TutorialType.RageFish:
                case TutorialType.CrystalFish:
                case TutorialType.Normal:
                case TutorialType.JingDianChang:
                    // NBL, Normal, Lock, Rage, RageFish and CrystalFish always pass. BPP, FOTSR,
                    // PFE and JingDianChang pass only while their TipOff flag is false. The other
                    // types in this case list reach break and return false.
                    if (type == TutorialType.NBL || type == TutorialType.Normal ||
                        type == TutorialType.Lock || type == TutorialType.Rage
                        || type == TutorialType.RageFish || type == TutorialType.CrystalFish
                        || (type == TutorialType.BPP && !BPP_TipOff) 
                        || (type == TutorialType.FOTSR && !FOTSR_TipOff) 
                        || (type == TutorialType.PFE && !PFE_TipOff) || (type == TutorialType.JingDianChang && !JingDian_TipOff))//控制游戏中Tiaptip出现的方式  
                    {
                        // The shared dictionary entry is used, not a copy. It is null when the
                        // type has no inspector entry, and then ShowView shows nothing and no
                        // countdown starts.
                        PointToTutorialData data = GetPointToTutorialData(type);
                        view_pointto.ShowView(back, data);
                        // Marks the type as shown, so a gated type is refused on its next request
                        // until its flag is cleared, and records the type as curr_type.
                        SetTutorialTypeState(type, true);
                        if (type == TutorialType.NBL)
                        {
                           
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,37);
                        }
                        else if (type ==TutorialType.CTM)
                        {
              
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,38);
                        }
                        if (data != null)
                        {
                            // countdown_time is passed through unchanged; zero tells the countdown
                            // to use the data's own time.
                            contorller_countdown.StartEnabled(data.type, data.countdown, back, countdown_time);
                        }
                        return true;
                    }
                    break;
                case TutorialType.GMTM:
                case TutorialType.NBGB:
                case TutorialType.OPRA:
                case TutorialType.NE:
                case TutorialType.VIP_P:
                case TutorialType.ACFM:
                case TutorialType.APFM:
                case TutorialType.NCCCF:
                case TutorialType.IAOD:
                case TutorialType.ExitLobby:
                case TutorialType.ExitLobby2:
                case TutorialType.FunFishMoneyNotEnough:
                case TutorialType.ExitNeverGame:
                case TutorialType.TreasureGameExplain:
                case TutorialType.Knapsack:
                    // Every listed type passes here except three cases. NE, NBGB and
                    // TreasureGameExplain need their TipOff flag false. Knapsack matches neither
                    // clause, so it returns false.
                    if ((type != TutorialType.NE && type != TutorialType.NBGB  && type != TutorialType.TreasureGameExplain 
                        && type != TutorialType.Knapsack) ||
                        (type == TutorialType.NE && !NE_TipOff) || (type == TutorialType.NBGB && !NBGB_TipOff) || (type == TutorialType.TreasureGameExplain && !TGE_TipOff))
                    {

                        SelectTutorialData template = GetSelectTutorialData(type);
                        // A copy is shown so the substitutions below change only this showing, not
                        // the template kept in select_dic. Otherwise the placeholder word would be
                        // replaced once and be missing the next time a different amount is needed.
                        SelectTutorialData data = template == null ? null : new SelectTutorialData(template);
                        if (type == TutorialType.NE)
                        {
                            // Recorded so that a saved NE flag only counts for the day the prompt
                            // was shown.
                            guizu_pre_date = System.DateTime.Now;
                        }
                        else if (type == TutorialType.VIP_P && data != null)
                        {
                            // With vip_need_money at 500, every "money" in the text becomes "500".
                            data.explain = data.explain.Replace("money", vip_need_money.ToString());
                        }
                        else if (type == TutorialType.APFM && data != null)
                        {
                            data.explain = data.explain.Replace("fight", PirateFight.ToString());
                        }
                        view_select.ShowView(back, data);
                        SetTutorialTypeState(type, true);
                        if (data != null)
                        {
                            // Unlike the point-to branch, the select countdown ignores
                            // countdown_time and always starts from the data's time.
                            contorller_countdown.StartEnabled(data.type, data.countdown, back,0);
                        }
                        return true;
                    }
                    break;
              
            }
            return false;
        }

        /// <summary>
        /// Turns each literal backslash-n pair read from the config into a real newline, so config
        /// texts can hold line breaks.
        /// </summary>
        private string GetText(string text)
        {
            string value = config_tutorial.GetValue(text);
            value = value.Replace("\\n", "\n");
            return value;
        }

        /// <summary>
        /// Returns null for types with no inspector entry, and callers pass that null on to the
        /// views.
        /// </summary>
        private PointToTutorialData GetPointToTutorialData(TutorialType type)
        {
            if (pointto_dic.ContainsKey(type))
            {
                return pointto_dic[type];
            }
            return null;
        }
        private SelectTutorialData GetSelectTutorialData(TutorialType type)
        {
            if (select_dic.ContainsKey(type))
            {
                return select_dic[type];
            }
            return null;
        }

        /// <summary>
        /// Maps each type to its config key. Types without a key, such as LockFish, RageFish and
        /// CrystalFish, get an empty string.
        /// </summary>
        private string GetString(TutorialType type)
        {
            if (type == TutorialType.NBL)
            {
                return GetText("NewBeeLogin");

            }
            else if (type == TutorialType.GMTM)
            {
                return GetText("GameMoneyTooMuch");

            }
            else if (type == TutorialType.PFE)
            {
                return GetText("PowerFirstEnough");
            }
            else if (type == TutorialType.NBGB)
            {
                return GetText("NewBeeGameBack");
            }
            else if (type == TutorialType.OPRA)
            {
                return GetText("RepairAttendance");
            }
            else if (type == TutorialType.NE)
            {
                return GetText("NobleExpired");
            }
            else if (type == TutorialType.VIP_P)
            {
                return GetText("VIP_Prompt");
            }
            else if (type == TutorialType.BPP)
            {
                return GetText("BingdingPhonePrompt");
            }
            else if (type == TutorialType.CTM)
            {
                return GetText("CouponTooMuch");
            }
            else if (type == TutorialType.GCT)
            {
                return GetText("GoldCardTutorial");
            }
            else if (type == TutorialType.ACFM)
            {
                return GetText("AttackCouponFishMiss");
            }
            else if (type == TutorialType.APFM)
            {
                return GetText("AttackPriateFishMiss");
            }
            else if (type == TutorialType.FOTSR)
            {
                return GetText("FirstOpenTurretStoreRoom");
            }
            else if (type ==TutorialType.NCCCF)
            {
                return GetText("NormalCannonContinuousFire");
            }
            else if (type == TutorialType.IAOD)
            {
                return GetText("InsufficientAmountOfDiamonds");
            }
            else if (type == TutorialType.CMTZ)
            {
                return GetText("CouponMoreThanZero");
            }
            else if (type == TutorialType.ExitLobby)
            {
                return GetText("ExitLobby");
            }
            else if (type == TutorialType.ExitLobby2)
            {
                return GetText("ExitLobby2");
            }
            else if (type == TutorialType.FunFishMoneyNotEnough)
            {
                return GetText("FunFishMoneyNotEnough");
            }
            else if (type == TutorialType.ExitNeverGame)
            {
                return GetText("ExitNeverGame");
            }
            else if (type == TutorialType.TreasureGameExplain)
            {
                return GetText("TreasureGameExplain");
            }
            else if (type == TutorialType.Knapsack)
            {
                return GetText("Knapsack");
            }
            else if (type == TutorialType.Lock)
            {
                return GetText("Lock");
            }
            else if (type == TutorialType.Rage)
            {
                return GetText("Rage");
            }
            else if (type == TutorialType.Normal)
            {
                return GetText("Normal");
            }
            else if (type == TutorialType.JingDianChang)
            {
                return GetText("JingDianChang");
            }
            return string.Empty;
        }
        /// <summary>
        /// 加载数据到list
        /// </summary>
        private void LoadAccess()
        {
            // A missing or empty file leaves every flag at its static default.
            string test_str = FileAccess.ReadFileString(file);
            if (string.IsNullOrEmpty(test_str))
            {
                return;
            }
            // Entries are stored untrimmed; InitCurrAccountTutorialState trims each one before
            // parsing.
            string[] strs = test_str.Split(',');
            foreach (var item in strs)
            {
                list_tutorial.Add(item);
            }
            // Applies the loaded entries at once, during InitData.
            InitCurrAccountTutorialState(null);
        }

        public void VipUpqradeMoney(int money)
        {
            vip_need_money = money;
        }
        /// <summary>
        /// Sets the TipOff flag of the types that have one; for any other type only curr_type
        /// changes. SetTotutorial calls it with true whenever a tutorial is shown.
        /// </summary>
        public void SetTutorialTypeState(TutorialType type , bool tipoff)
        {
            if (type == TutorialType.PFE)
            {
                PFE_TipOff = tipoff;
            }
            else if (type == TutorialType.NE)
            {
                NE_TipOff = tipoff;
            }
            else if(type ==TutorialType.CTM)
            {
                CTM_TipOff = tipoff;
            }
            else if (type ==TutorialType.GCT)
            {
                GCT_TipOff = tipoff;
            }
            else if (type == TutorialType.FOTSR)
            {
                FOTSR_TipOff = tipoff;
            }
            else if (type == TutorialType.BPP)
            {
                BPP_TipOff = tipoff;
            }
            else if (type == TutorialType.NBGB)
            {
                NBGB_TipOff = tipoff;
            }
            else if (type == TutorialType.CMTZ)
            {
                CMTZ_TipOff = tipoff;
            }
            else if (type == TutorialType.TreasureGameExplain)
            {
                TGE_TipOff = tipoff;
            }
            else if (type == TutorialType.Knapsack)
            {
                Knapsack_TipOff = tipoff;
            }
            else if (type == TutorialType.JingDianChang)
            {
                JingDian_TipOff = tipoff;
            }
            curr_type = type;
        }

        /// <summary>
        /// 文件写入
        /// </summary>
        public void WriteAccess()
        {        
            // Each flag is written as 0 or 1. The line order is pfe, ne, ctm, gct, fotsr, NE date,
            // cmtz, tge, knapsack, which is the index order InitCurrAccountTutorialState reads
            // back. The BPP, NBGB and JingDian flags are not written.
            int is_pfe = Convert.ToInt32(PFE_TipOff);
            int is_ne = Convert.ToInt32(NE_TipOff);
            int is_ctm = Convert.ToInt32(CTM_TipOff);
            int is_gct = Convert.ToInt32(GCT_TipOff);
            int is_fotsr = Convert.ToInt32(FOTSR_TipOff);
            int is_cmtz = Convert.ToInt32(CMTZ_TipOff);
            int is_tge = Convert.ToInt32(TGE_TipOff);
            int is_kn = Convert.ToInt32(Knapsack_TipOff);

            // Written in the current culture's default date format and read back with
            // DateTime.Parse.
            string data_Str = guizu_pre_date.ToString();
            string curr_str = String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}", is_pfe, is_ne, is_ctm, is_gct, is_fotsr, data_Str,is_cmtz,is_tge, is_kn);
            FileAccess.WriteFileString(file, curr_str);
        }

        /// <summary>
        /// 游戏TiptOff状态获取
        /// </summary>
        /// <param name="type"></param>
        public bool GetTutorialTipOffState(TutorialType type)
        {
            //获取游戏中tiptoff
            bool state = false;
            // Types that have no flag report false.
            if (type == TutorialType.PFE)
            {
                state = PFE_TipOff;
            }
            else if (type == TutorialType.NE)
            {
                state = NE_TipOff;
            }
            else if (type == TutorialType.CTM)
            {
                state = CTM_TipOff;
            }
            else if (type == TutorialType.GCT)
            {
                state = GCT_TipOff;
            }
            else if (type == TutorialType.FOTSR)
            {
                state = FOTSR_TipOff;
            }
            else if (type == TutorialType.BPP)
            {
                state = BPP_TipOff;
            }
            else if (type == TutorialType.NBGB)
            {
                state = NBGB_TipOff;
            }
            else if (type == TutorialType.CMTZ)
            {
                state = CMTZ_TipOff;
            }
            else if (type == TutorialType.TreasureGameExplain)
            {
                state = TGE_TipOff;
            }
            else if (type == TutorialType.Knapsack)
            {
                state = Knapsack_TipOff;
            }
            else if (type == TutorialType.JingDianChang)
            {
                state = JingDian_TipOff;
            }
            return state;
        }

        #endregion

        /// <summary>
        /// Only one tutorial runs at a time: while one is playing, a request is refused rather than
        /// queued. Otherwise all views are hidden first so that no leftover view or countdown
        /// lingers. The new tutorial is then shown with no callback.
        /// </summary>
        public bool ShowTutorial(TutorialType type, int countdown_time = 0)
        {
            if (playing)
            {
                return false;
            }
            HideTutorial();
            playing = SetTotutorial(null,type, countdown_time);
            return playing;
        }
        /// <summary>
        /// Same as the overload above, but back receives the type and the chosen id when a case or
        /// button is clicked or the countdown ends.
        /// </summary>
        public bool ShowTutorial(Action<TutorialType, int> back,TutorialType type, int countdown_time = 0)
        {
            if (playing)
            {
                return false;
            }
            HideTutorial();
            playing = SetTotutorial(back,type, countdown_time);
            return playing;
        }

        /// <summary>
        /// True if any of the three views is active, including a view opened by the test buttons
        /// without setting playing.
        /// </summary>
        public bool isBoxShown()
        {
            return view_select.GetTransform().gameObject.activeSelf || view_pointto.GetTransform().gameObject.activeSelf || contorller_countdown.getGameOject().activeSelf;
        }
        public void reBoxSetFocus()
        {
            if (view_select.GetTransform().gameObject.activeSelf) {
                view_select.resetFocus();
            }

        }
        /// <summary>
        /// Clears playing and closes all three views. closeBox gives hover back, the point-to
        /// HideView recycles the cases, and the countdown's HideView stops its timer. Every click
        /// path and the countdown's end call this before the caller's callback.
        /// </summary>
        public void HideTutorial()
        {
            playing = false;
            view_select.closeBox();
            view_pointto.HideView();
            contorller_countdown.HideView();
        }

        public bool IsPlaying()
        {
            return playing;
        }

        /// <summary>
        /// Returns false when a tutorial is playing and curr_type is in the list below, so
        /// IsHideTutorial leaves it up; otherwise returns true. For example, playing with curr_type
        /// VIP_P gives false, and with GMTM gives true.
        /// </summary>
        public bool HideTutorialCheck()
        {
            if (playing)
            {
                switch (curr_type)
                {
                    case TutorialType.NBL:
                    case TutorialType.NBGB:
                    case TutorialType.OPRA:
                    case TutorialType.VIP_P:
                    case TutorialType.BPP:
                    case TutorialType.CTM:
                    case TutorialType.Lock:
                    case TutorialType.Rage:
                    case TutorialType.Normal:
                    case TutorialType.IAOD:
                    case TutorialType.CMTZ:
                        {
                            return false;
                        }
                    default:break;
                }
            }
            return true;
        }
        /// <summary>
        /// Parses the entries loaded at startup rather than rereading the file. Fewer than six
        /// entries change nothing. Six give the first five flags and the NE date, and entries seven
        /// to nine, when present, give CMTZ, TGE and Knapsack. Any non-zero integer means true, and
        /// int.Parse throws on an entry that is not an integer.
        /// </summary>
        public void InitCurrAccountTutorialState(string curr_account)
        {
            if (list_tutorial == null)
            {
                return;
            }
            else if (list_tutorial.Count >= 6)
            {
                // An empty date entry keeps the date already held, which for a fresh component is
                // DateTime's default value.
                string listString = list_tutorial[5].Trim();
                if (!string.IsNullOrEmpty(listString))
                {
                    this.guizu_pre_date = System.DateTime.Parse(list_tutorial[5].Trim());
                }
                DateTime curr_date = System.DateTime.Now;
                bool usefulFlag = true;
                // The NE flag survives only if the saved date is today. A saved 1 with yesterday's
                // date loads as false, so the NE prompt can show again.
                if (usefulFlag && curr_date.Year != this.guizu_pre_date.Year || curr_date.Month != this.guizu_pre_date.Month || curr_date.Day != this.guizu_pre_date.Day)
                {
                    usefulFlag = false;
                }
                PFE_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[0].Trim()));
                NE_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[1].Trim())) && usefulFlag;
                CTM_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[2].Trim()));
                GCT_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[3].Trim()));
                FOTSR_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[4].Trim()));

                #region 加载CMTZ提示状态,与TGE状态，Knapsack状态
                if (list_tutorial.Count >= 7)
                {
                    CMTZ_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[6].Trim()));
                }
                if (list_tutorial.Count >= 8)
                {
                    TGE_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[7].Trim()));
                }
                if (list_tutorial.Count >= 9) {
                    Knapsack_TipOff = Convert.ToBoolean(int.Parse(list_tutorial[8].Trim()));
                }
                #endregion
            }
        }

        /// <summary>
        /// Reapplies the entries loaded at startup; does nothing before OnAwake has set the
        /// instance.
        /// </summary>
        public static void InitCurrAccountTutorialFile(string curr_account)
        {
            if (null != instance)
            {
                instance.InitCurrAccountTutorialState(curr_account);
            }
        }
        public static bool isShown() {
            return instance.isBoxShown();
        }

        public static void reSetFocus()
        {
            instance.reBoxSetFocus();
        }
        /// <summary>
        /// tipoff defaults to true, which marks a type as shown without showing it.
        /// </summary>
        public static void TutorialTypeState(TutorialType type, bool tipoff = true)
        {
            if (null != instance)
            {
                instance.SetTutorialTypeState(type, tipoff);
            }
        }
        public static void WriteAccessSave()
        {
            if (null != instance)
            {
                instance.WriteAccess();
            }
        }
        /// <summary>
        /// Returns false and shows nothing before OnAwake, or while another tutorial is playing.
        /// </summary>
        public static bool ShowTutorialBackNull(TutorialType type,int countdown_time = 0)
        {
            if (null != instance)
            {
                return instance.ShowTutorial(type, countdown_time);
            }
            return false;
        }
        public static bool ShowTutorialBack(Action<TutorialType, int> back,TutorialType type, int countdown_time = 0)
        {
            if (null != instance)
            {
                return instance.ShowTutorial(back,type, countdown_time);
            }
            return false;
        }
        public static void VipUpqradeNeedMoney(int money)
        {
            if (null != instance)
            {
                instance.VipUpqradeMoney(money);
            }
        }

        public static bool Playing()
        {
            if (null != instance)
            {
                return instance.IsPlaying();
            }
            return false;
        }

        public static void HideAll()
        {
            if (null != instance)
            {
                instance.HideTutorial();
            }
        }

        /// <summary>
        /// 通过是否能隐藏，来判断是否对should变化影响
        /// </summary>
        /// <returns></returns>
        public static bool IsHideTutorial()
        {
            // Without an instance the check is skipped and true is returned. A blocked type
            // returns false with nothing hidden; otherwise all views are hidden and true is
            // returned.
            if (null != instance)
            {
                if (!instance.HideTutorialCheck())
                {
                    return false;
                }
            }
            HideAll();
            return true;
        }

        /// <summary>
        /// Falls back to NE when no instance exists.
        /// </summary>
        public static TutorialType CurrTutorialType()
        {
            if (null != instance)
            {
                return instance.curr_type;
            }
            return TutorialType.NE;
        }

        public static bool TutorialTipOffState(TutorialType type)
        {
            if (null != instance)
            {
                return instance.GetTutorialTipOffState(type);
            }
            return false;
        }

        /// <summary>
        /// Debug panel drawn only when open_testbutton is set. It has one 200 by 20 button per
        /// TutorialType, with the button for value i at y = i * 20, plus a bottom-right toggle.
        /// </summary>
        private void OnGUI()
        {
            if (!open_testbutton)
            {
                return;
            }
            if (GUI_Show)
            {
                float height = 20;
                for (int i = 0; i < (int)TutorialType.TUTORIAL_TYPE_COUNT; i++)
                {
                    TutorialType curr_type = (TutorialType)i;
                    string btn_str = "show_" + curr_type.ToString();
                    if (GUI.Button(new Rect(0, i * height, 200, height), btn_str))
                    {
                        // A press hides everything. Only the select-group types are then shown,
                        // straight through the select view with a copied template. This bypasses
                        // the TipOff gates, the countdown and the playing flag.
                        HideTutorial();
                        switch (curr_type)
                        {
                            case TutorialType.NBL://context1,手指
                            case TutorialType.PFE://超级炸弹1，手指
                            case TutorialType.BPP://聚宝盆，箭头
                            case TutorialType.CTM://话费卷，箭头
                            case TutorialType.GCT://黄金炮，手指
                            case TutorialType.FOTSR://炮台库房，箭头
                            case TutorialType.CMTZ:
                            case TutorialType.Lock:
                            case TutorialType.Rage:
                            case TutorialType.LockFish:
                            case TutorialType.RageFish:
                            case TutorialType.Normal:
                            case TutorialType.JingDianChang:
                                break;
                            case TutorialType.GMTM:
                            case TutorialType.NBGB:
                            case TutorialType.OPRA:
                            case TutorialType.NE:
                            case TutorialType.VIP_P:
                            case TutorialType.ACFM:
                            case TutorialType.APFM:
                            case TutorialType.NCCCF:
                            case TutorialType.IAOD:
                            case TutorialType.ExitLobby:
                            case TutorialType.ExitLobby2:
                            case TutorialType.FunFishMoneyNotEnough:
                            case TutorialType.TreasureGameExplain:
                            case TutorialType.Knapsack:
                                SelectTutorialData template = GetSelectTutorialData(curr_type);
                                SelectTutorialData data = template == null ? null : new SelectTutorialData(template);
                                view_select.ShowView(null,data);
                                break;
                        }

                    }
                }
            }
            if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 30, 200, 30), "buttons_state"))
            {
                GUI_Show = !GUI_Show;
            }
        }

        #region arroud
        /// <summary>
        /// One clickable area of a point-to tutorial. id is what the callback receives when the
        /// area is clicked; position and size are passed to TutorialCase.InitData.
        /// </summary>
        [Serializable]
        public class TurorialCaseData
        {
            public int id;
            public Vector2 touch_case_position;
            public Vector2 touch_case_size;
        }

        /// <summary>
        /// Inspector layout for one point-to type; explain is not serialized and is filled from
        /// config by InitData at startup.
        /// </summary>
        [Serializable]
        public class PointToTutorialData
        {
            public TutorialType type;
            [HideInInspector]
            [NonSerialized]
            public string explain;

            public Vector2 explain_size;
            public Vector2 explain_bg_size;
            public Vector2 explain_position;
            public bool mirror_mermaid;//美人鱼左右翻转
            public bool hide_explain;
            public bool show_tip;//新加属性  用来控制Arrow的提示是否显示
            public PointToUIView.ShowMode show_mode;

            /// <summary>
            /// Target uv rect of the view's texture: the tween's end rect when a TweenTextureRect
            /// is assigned, otherwise set directly.
            /// </summary>
            public Rect rect2;

            [Header("卡区列表")]
            public TurorialCaseData[] cases;
            [Header("倒计时设置")]
            public CountDownData countdown;

            [Header("箭头参数设置")]
            public ArrowData arrow;
        }

        //select界面使用到
        [Serializable]
        public class SelectTutorialData
        {
            /// <summary>
            /// Inspector layout for one select type; explain and text_btns are not serialized and
            /// are filled from config by InitData.
            /// </summary>
            public TutorialType type;
            public Vector2 position;
            public Vector2 label_positoin;
            public bool mirror_mermaid;
            [HideInInspector]
            [NonSerialized]
            public string explain;
            [HideInInspector]
            [NonSerialized]
            public List<string> text_btns;
            public CountDownData countdown;
            /// <summary>
            /// Used for each showing so that text substitutions don't touch the template. countdown
            /// refers to the same CountDownData object, and text_btns go through
            /// ToolList.ResetList.
            /// </summary>
            public SelectTutorialData(SelectTutorialData data) {
                type = data.type;
                position = data.position;
                mirror_mermaid = data.mirror_mermaid;
                explain = data.explain;
                label_positoin = data.label_positoin;
                text_btns = ToolList<string>.ResetList(data.text_btns);
                countdown = data.countdown;
            }
           
        }

        /// <summary>
        /// enabled gates the countdown, and time is the starting count when the caller passes zero.
        /// callback_defaultId is the id reported on timeout, and show_time shows or hides the
        /// number.
        /// </summary>
        [Serializable]
        public class CountDownData
        {
            public bool enabled;
            public Vector3 position;
            public int callback_defaultId;
            public bool show_time;
            public int time;

        }
        [Serializable]
        public class TweenPositionData
        {
            public bool enabled;
            public float daley;
            public float duration;
            public Keyframe[] frames;
            [NonSerialized]
            public EventDelegate.Callback callback;
        }
        /// <summary>
        /// Arrow placement: active shows the arrow and flip mirrors its sprite.
        /// </summary>
        [Serializable]
        public class ArrowData
        {
            public Vector3 position;
            public bool active;
            public UIBasicSprite.Flip flip;
        }

        /// <summary>
        /// Shows either explain panel 1 or panel 2, chosen by ShowMode, plus a texture whose uv
        /// rect animates, pooled TutorialCase hit areas, a close button and an arrow with a label.
        /// </summary>
        [Serializable]
        public class PointToUIView : UIView
        {
            [SerializeField]
            private Transform explain_trans1;
            [SerializeField]
            private UILabel explain_text1;
            [SerializeField]
            private UISprite bg_label;
            [SerializeField]
            private UISprite mermaid_spr1;
            [SerializeField]
            private Transform explain_trans2;
            [SerializeField]
            private UISprite mermaid_spr2;
            [SerializeField]
            private UILabel explain_text2;
            [SerializeField]
            private UITexture sprite_blank;
            [SerializeField]
            private int add_height = 28;
            [SerializeField]
            private TutorialCase case_pre;
            [SerializeField]
            private Transform parent;
            [SerializeField]
            private UITexture texture;
            [SerializeField]
            private TweenTextureRect anim_rect;
            [SerializeField]
            private float anim_time = 0.1f;
            [SerializeField]
            private GameObject btn_close;
            [SerializeField]
            private GameObject arrow;
            [SerializeField]
            private UISprite spr_arrow;
            [SerializeField]
            private UILabel labal_arrow;

            /// <summary>
            /// Type reported to fun_back. It holds TUTORIAL_TYPE_COUNT, the bound the OnGUI loop
            /// stops before, until the first ShowView.
            /// </summary>
            private TutorialType curr_type = TutorialType.TUTORIAL_TYPE_COUNT;

            private ObjectPool<TutorialCase> pool;
            private Action fun_click;
            private Action<TutorialType,int> fun_back;
            private Texture2D turret_tex;
            private TutorialUIManager outerClass;

            public void InitData()
            {
        
                // Builds the case pool with this view's create, activate, deactivate and destroy
                // callbacks, and wires the close button to report id 0.
                pool = new ObjectPool<TutorialCase>(1, 1, OnCreate, OnActive, OnDeactive, OnDestroy);
                Texture2D tex = (Texture2D)texture.mainTexture;
                UIEventListener.Get(btn_close).onClick = OnClose;
            }


            public void RegistClickFun(Action fun_click)
            {
                this.fun_click = fun_click;
            }
            private Action<TutorialCase> update_back;
            public void RegistUpdateFun(Action<TutorialCase> fun_update)
            {
                this.update_back = fun_update;
            }
            /// <summary>
            /// Null data leaves the view untouched. Lock and LockFish return before anything is
            /// set, so they never display here. RageFish and CrystalFish show only the close
            /// button, arrow and arrow label, and skip the texture, explain panels and cases.
            /// </summary>
            public void ShowView(Action<TutorialType, int> fun_back, PointToTutorialData data)
            {

                if (null != data)
                {
                    if (data.type == TutorialType.LockFish || data.type ==TutorialType.Lock)
                    {
                        return;
                    }
               
                    this.fun_back = fun_back;
                    curr_type = data.type;
                    if (TutorialType.RageFish == data.type || data.type == TutorialType.CrystalFish)
                    {
                        CloseButtonActive(true);
                        TextureActive(false);
                    }
                    else
                    {
                        if (data.show_mode == ShowMode.mode1)
                        {
                            SetModeData1(data);
                        }
                        else
                        {
                            SetModeData2(data);
                        }
                        ModeActive(!data.hide_explain, data.show_mode);
               
                        TextureActive(true);
                        SetTexture(data);
                        PlayTextureAnim(data);
                        SetCaseData(data);

                    }
                    SetArrow(data);
                    SetArrowText(data);
                    Show();
                }

            }
            /// <summary>
            /// Returns every spawned case to the pool, so the next ShowView starts with none.
            /// </summary>
            public void HideView()
            {
                Hide();
                pool.RecycleAll();
            }
            /// <summary>
            /// The close button reports id 0, the same id as a case whose id is 0.
            /// </summary>
            void OnClose(GameObject go)
            {
                OnClickCase(0);
            }

            private void CloseButtonActive(bool active) {
                if (btn_close) {
                    btn_close.SetActive(active);
                }
            }

            #region Create Destroy
            /// <summary>
            /// Clones case_pre under parent with rotation and scale reset, and hooks its click to
            /// OnClickCase so the case's id reaches the callback.
            /// </summary>
            private TutorialCase OnCreate()
            {
                GameObject gobj = GameObject.Instantiate(case_pre.gameObject) as GameObject;
                gobj.transform.parent = parent;
                gobj.transform.localEulerAngles = Vector3.zero;
                gobj.transform.localScale = Vector3.one;

                TutorialCase temp = gobj.GetComponent<TutorialCase>();
              
                temp.RegistOnClick(OnClickCase);
                return temp;
            }
        
            /// <summary>
            /// On each spawn, moves hover to the close button if it is active and hands the case to
            /// update_back, which the controller routes to resetFocusDelay.
            /// </summary>
            private void OnActive(TutorialCase temp)
            {
                if (null != temp)
                {
                    temp.gameObject.SetActive(true);
                    if (btn_close.activeSelf) {
                        UICamera.hoveredObject = btn_close;
                    }
                    if (null != this.update_back) {
                        this.update_back(temp);
                    }
                    
                }
            }

            private void OnDeactive(TutorialCase temp)
            {
                if (null != temp)
                {
                    temp.gameObject.SetActive(false);
                }
            }

            private void OnDestroy(TutorialCase temp)
            {
                if (null != temp)
                {
                    GameObject.Destroy(temp.gameObject);
                }
            }
            #endregion

            #region process
            /// <summary>
            /// fun_click runs first. It is the controller's OnClick, which calls HideTutorial and
            /// clears playing, so fun_back can start another tutorial without being refused.
            /// </summary>
            private void OnClickCase(int id)
            {
                if (null != fun_click)
                {
                    fun_click();
                }
                if (null != fun_back)
                {
                    fun_back(curr_type,id);
                }
            }
            /// <summary>
            /// With a tween, the texture starts at the tween's from rect and PlayTextureAnim then
            /// moves it to rect2; without one, it jumps straight to rect2.
            /// </summary>
            private void SetTexture(PointToTutorialData data)
            {
                if (texture)
                {
                    if (anim_rect)
                    {
                        texture.uvRect = anim_rect.from;
                    }
                    else
                    {
                        texture.uvRect = data.rect2;
                    }
                }
            }
            private void PlayTextureAnim(PointToTutorialData data)
            {
                if (anim_rect)
                {
                    anim_rect.to = data.rect2;
                    // Restarting from the beginning makes each showing replay the full move from
                    // the from rect.
                    anim_rect.ResetToBeginning();
                    anim_rect.PlayForward();
                }
            }
            private void TextureActive(bool active)
            {
                if (texture)
                {
                    texture.gameObject.SetActive(active);
                }
            }
            /// <summary>
            /// Spawns one pooled case per entry with its collider turned off, and turns the close
            /// button on for each one. With no cases, the close button keeps the state it already
            /// had.
            /// </summary>
            private void SetCaseData(PointToTutorialData data)
            {
                foreach (var item in data.cases)
                {
                    TutorialCase temp = pool.Spawn();
                    temp.InitData(item.id, item.touch_case_position, item.touch_case_size);
                    temp.ColliderActive(false);
                    CloseButtonActive(true);
                }
            }
            /// <summary>
            /// explain_size.x sets the label width and explain_bg_size.y the background height,
            /// both truncated to int: 310.7 becomes 310.
            /// </summary>
            private void SetLabel1(PointToTutorialData data)
            {
                if (explain_text1)
                {
                    explain_text1.text = data.explain;
                    explain_text1.width = (int)data.explain_size.x;
                    if (bg_label)
                    {
                        bg_label.height = (int)data.explain_bg_size.y;
                    }
                }
            }
            private void SetModeData1(PointToTutorialData data)
            {
                if (explain_trans1)
                {
                    if (data.type == TutorialType.FOTSR)
                    {
                        //炮台库房新手的位置  explain_position: { x: 563.6, y: 205.4 }
                        explain_trans1.localPosition = new Vector3(563.6f,205.4f,0f);
                    }
                    else { 
                        explain_trans1.localPosition = data.explain_position;
                    }
                }
                SetLabel1(data);
                SetMermaid1(data);
            }
            /// <summary>
            /// When mirrored, the mermaid is flipped and moved to x 720, and the text to (20, 70).
            /// Otherwise there is no flip, the mermaid sits at the origin and the text at (110,
            /// 70). The flip is only assigned when it differs.
            /// </summary>
            private void SetMermaid1(PointToTutorialData data)
            {
                if (mermaid_spr1)
                {
                    if (data.mirror_mermaid)
                    {
                        if (mermaid_spr1.flip != UIBasicSprite.Flip.Horizontally)
                        {
                            mermaid_spr1.flip = UIBasicSprite.Flip.Horizontally;
                        }
                        mermaid_spr1.transform.localPosition = new Vector3(720, 0, 0);

                        if (explain_text1)
                        {
                            explain_text1.transform.localPosition = new Vector3(20, 70, 0);
                        }
                    }
                    else
                    {
                        if (mermaid_spr1.flip != UIBasicSprite.Flip.Nothing)
                        {
                            mermaid_spr1.flip = UIBasicSprite.Flip.Nothing;
                        }
                        mermaid_spr1.transform.localPosition = Vector3.zero;

                        if (explain_text1)
                        {
                            explain_text1.transform.localPosition = new Vector3(110, 70, 0);
                        }
                    }
                }
            }
            /// <summary>
            /// Mode 2 sets the text and position but does no width or background sizing.
            /// </summary>
            private void SetModeData2(PointToTutorialData data)
            {
                if (explain_text2)
                {
                    explain_text2.text = data.explain;
                }
                if (explain_trans2)
                {
                    if (data.type == TutorialType.FOTSR)
                    {
                        //炮台库房新手的位置  explain_position: { x: 563.6, y: 205.4 }
                        explain_trans2.localPosition = new Vector3(563.6f,205.4f,0f);
                    }
                    else
                        explain_trans2.localPosition = data.explain_position;
                }
                SetMermaid2(data);
            }
            /// <summary>
            /// Applies the same layout rule as SetMermaid1 to the panel 2 sprite and text.
            /// </summary>
            private void SetMermaid2(PointToTutorialData data)
            {
                if (mermaid_spr2)
                {
                    if (data.mirror_mermaid)
                    {
                        if (mermaid_spr2.flip != UIBasicSprite.Flip.Horizontally)
                        {
                            mermaid_spr2.flip = UIBasicSprite.Flip.Horizontally;
                        }
                        mermaid_spr2.transform.localPosition = new Vector3(720, 0, 0);

                        if (explain_text2)
                        {
                            explain_text2.transform.localPosition = new Vector3(20, 70, 0);
                        }
                    }
                    else
                    {
                        if (mermaid_spr2.flip != UIBasicSprite.Flip.Nothing)
                        {
                            mermaid_spr2.flip = UIBasicSprite.Flip.Nothing;
                        }
                        mermaid_spr2.transform.localPosition = Vector3.zero;

                        if (explain_text2)
                        {
                            explain_text2.transform.localPosition = new Vector3(110, 70, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// MakePixelPerfect resets the sprite to its native size before Lock and Rage shrink it
            /// to 60%, rounded up, so repeated showings don't compound. A 100 by 45 sprite becomes
            /// 60 by 27, and a side of 33 becomes 20 (19.8 rounded up).
            /// </summary>
            private void SetArrow(PointToTutorialData data)
            {
                if (arrow)
                {
                    arrow.SetActive(data.arrow.active);
                    arrow.transform.localPosition = data.arrow.position;
                    if (spr_arrow)
                    {
                        spr_arrow.flip = data.arrow.flip;
                        spr_arrow.MakePixelPerfect();
                        if (data.type == TutorialType.Lock || data.type == TutorialType.Rage) {
                            spr_arrow.width = Mathf.CeilToInt(spr_arrow.width*0.6f);
                            spr_arrow.height = Mathf.CeilToInt(spr_arrow.height * 0.6f);
                        }
                    }
                }
            
            }
            /// <summary>
            /// The arrow label repeats the explain text and is shown only when show_tip is set.
            /// </summary>
            private void SetArrowText(PointToTutorialData data) {
                if (labal_arrow) {
                    labal_arrow.gameObject.SetActive(data.show_tip);
                    labal_arrow.text = data.explain;
                }
            }

            /// <summary>
            /// Only the panel of the chosen mode can be active, and even that panel stays hidden
            /// when active is false, as it is when hide_explain is set.
            /// </summary>
            private void ModeActive(bool active, ShowMode mode)
            {
                if (mode == ShowMode.mode1)
                {
                    if (explain_trans1)
                    {
                        //设置激活状态
                        explain_trans1.gameObject.SetActive(true && active);
                    }
                    if (explain_trans2)
                    {
                        explain_trans2.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (explain_trans1)
                    {
                        explain_trans1.gameObject.SetActive(false);
                    }
                    if (explain_trans2)
                    {
                        explain_trans2.gameObject.SetActive(true && active);
                    }
                }
            }
            #endregion
            public enum ShowMode
            {
                mode1, mode2
            }
        }

        /// <summary>
        /// Connects the point-to view to the manager: any click hides all tutorials, and each
        /// spawned case gets its button focus reset after the delay.
        /// </summary>
        public class PointToUIController : UIController<PointToUIView, TutorialUIManager>
        {
            public PointToUIController(PointToUIView view, TutorialUIManager ui_game) :
                base(view, ui_game)
            {
                view.RegistClickFun(OnClick);
                view.RegistUpdateFun(this.onActivite);
            }

            void OnClick()
            {
                GetManager().HideTutorial();
            }
            /// <summary>
            /// 激活后执行操作
            /// </summary>
            /// <param name="temp"></param>
            void onActivite(TutorialCase temp) {
                GetManager().resetFocusDelay(temp);
            }
        }
        #endregion

        #region selectcase//这里与之前的不太一样   话费券、捕鱼达标、金币不足、胜利券、船员不足
        /// <summary>
        /// Shows explanation text, a mermaid and up to two text buttons with key navigation between
        /// them. It remembers the hovered object from before it opened and gives it back when it
        /// closes.
        /// </summary>
        [Serializable]
        public class SelectUIView : UIView
        {
            [SerializeField]
            private UISprite mermaid_spr;
            [SerializeField]
            private Transform labels;
            [SerializeField]
            private UILabel explain_text;
            [SerializeField]
            private UILabel btn_text1;
            [SerializeField]
            private UILabel btn_text2;

            /// <summary>
            /// Hovered object captured by ShowView; closeBox restores it and then forgets it.
            /// </summary>
            private GameObject lastFocusGameObject;
            private BoxCollider2D btn1_collider;
            private BoxCollider2D btn2_collider;

            private Action fun_click;
            private Action<TutorialType,int> fun_back;
            private Action<GameObject> update_back;

            private TutorialType curr_type = TutorialType.TUTORIAL_TYPE_COUNT;
            /// <summary>
            /// Registers the button clicks and caches each button's BoxCollider2D, which ShowView
            /// resizes for each showing.
            /// </summary>
            public void InitData()
            {
                UITool.RegistClickFun(btn_text1.gameObject, OnClickButton1);
                UITool.RegistClickFun(btn_text2.gameObject, OnClickButton2);
                btn1_collider = btn_text1.GetComponent<BoxCollider2D>();
                btn2_collider = btn_text2.GetComponent<BoxCollider2D>();
            }
            public void RegistClickFun(Action fun_click)
            {
                this.fun_click = fun_click;
            }

            public void RegistUpdateFun(Action<GameObject> fun_update)
            {
                update_back = fun_update;
            }

            public void resetFocus() {
                if (btn_text1.gameObject.activeSelf) {
                    UICamera.hoveredObject = btn_text1.gameObject;
                }
            }
            public void ShowView(Action<TutorialType, int> fun_back, SelectTutorialData data)
            {
                // Captured before the buttons appear, so that closing can return hover to where it
                // was. A null hover keeps the object captured earlier.
                if (UICamera.hoveredObject != null) {
                    lastFocusGameObject = UICamera.hoveredObject;
                }
              
                if (null != data)
                {
                    this.fun_back = fun_back;
                    curr_type = data.type;
                    // With zero buttons, both are hidden. With one, only the first shows and its
                    // right-navigation points at itself, so pressing right stays put. With two,
                    // both show and are linked left and right.
                    int count = data.text_btns.Count;
                    if (count >= 1)
                    {
                        TextButtonActive(btn_text1.gameObject, true);
                        btn_text1.text = data.text_btns[0];
                        // The hit box is the label width by 90, offset right by half the width and
                        // down by half the label height. A 200 by 40 label gives size (200, 90) at
                        // offset (100, -20).
                        Vector2 size = new Vector2(btn_text1.width, 90);
                        btn1_collider.offset = new Vector2(size.x * 0.5f, -btn_text1.height * 0.5f);
                        btn1_collider.size = size;
                    }
                    else
                    {
                        TextButtonActive(btn_text1.gameObject, false);
                    }
                    if (count >= 2)
                    {
                        TextButtonActive(btn_text2.gameObject, true);
                        btn_text2.text = data.text_btns[1];
                        Vector2 size = new Vector2(btn_text2.width, 90);
                        btn2_collider.offset = new Vector2(size.x * 0.5f, -btn_text2.height * 0.5f);
                        btn2_collider.size = size;
                        FocusableKeyNavigation nav0 = btn_text1.GetComponent<FocusableKeyNavigation>();
                        nav0.onRight = btn_text2.gameObject;
                        FocusableKeyNavigation nav1 = btn_text2.GetComponent<FocusableKeyNavigation>();
                        nav1.onLeft = btn_text1.gameObject;
                    }
                    else
                    {
                        TextButtonActive(btn_text2.gameObject, false);
                        FocusableKeyNavigation nav0 = btn_text1.GetComponent<FocusableKeyNavigation>();
                        nav0.onRight = btn_text1.gameObject;

                    }
                    if (explain_text)
                    {
                        explain_text.text = data.explain;
                        explain_text.transform.localPosition = data.label_positoin;
                    }
                    SetMermaid(data);
                    Show();
                }
            }

            /// <summary>
            /// Returns early when the view is already inactive, so HideTutorial, which calls this
            /// every time, does not move hover. When it does hide, hover goes back to the
            /// remembered object only if that object is still active, and only then is it
            /// forgotten.
            /// </summary>
            public void closeBox()
            {
                if (GetTransform() != null && !GetTransform().gameObject.activeSelf) {
                    return;
                }
                Hide();
                if (lastFocusGameObject != null) {
                    if (lastFocusGameObject.activeSelf) {
                        UICamera.hoveredObject = lastFocusGameObject;
                        lastFocusGameObject = null;
                    }
                }
            }

            /// <summary>
            /// When mirrored, the mermaid is flipped at x 720 with the labels at (250, -85).
            /// Otherwise it is unflipped at the origin with the labels at (110, -85).
            /// </summary>
            private void SetMermaid(SelectTutorialData data)
            {
                if (mermaid_spr)
                {
                    if (data.mirror_mermaid)
                    {
                        if (mermaid_spr.flip != UIBasicSprite.Flip.Horizontally)
                        {
                            mermaid_spr.flip = UIBasicSprite.Flip.Horizontally;
                        }
                        mermaid_spr.transform.localPosition = new Vector3(720, 0, 0);

                        if (labels)
                        {
                            labels.localPosition = new Vector3(250, -85, 0);
                        }
                    }
                    else
                    {
                        if (mermaid_spr.flip != UIBasicSprite.Flip.Nothing)
                        {
                            mermaid_spr.flip = UIBasicSprite.Flip.Nothing;
                        }
                        mermaid_spr.transform.localPosition = Vector3.zero;

                        if (labels)
                        {
                            labels.localPosition = new Vector3(110, -85, 0);
                        }

                    }
                }
            }
           
            private void TextButtonActive(GameObject button, bool active)
            {
                if (button)
                {
                    button.SetActive(active);
                }
            }

            /// <summary>
            /// Button 1 reports id 0 and button 2 reports id 1, after fun_click has already hidden
            /// all tutorials.
            /// </summary>
            private void OnClickButton1(GameObject go)
            {	
                if (null != fun_click)
                {
                    fun_click();
                }
                if (null != fun_back)
                {
                    fun_back(curr_type,0);
                }
            }
            private void OnClickButton2(GameObject go)
            {

                if (null != fun_click)
                {
                    fun_click();
                }
                if (null != fun_back)
                {
                    fun_back(curr_type,1);
                }
                // Hover is handed back again here if a remembered object is still set and is
                // active.
                if (null != lastFocusGameObject) {
                    if (lastFocusGameObject.activeSelf) {
                        UICamera.hoveredObject = lastFocusGameObject;
                    }
                }
            }
        }

        /// <summary>
        /// Hides all tutorials on any button click; onBoxActivite forwards an object to
        /// setFocusDelay.
        /// </summary>
        public class SelectUIController : UIController<SelectUIView, TutorialUIManager>
        {
            public SelectUIController(SelectUIView view, TutorialUIManager ui_game) :
                base(view, ui_game)
            {
                view.RegistClickFun(OnClick);
                view.RegistUpdateFun(this.onBoxActivite);
            }


            void OnClick()
            {
                GetManager().HideTutorial();

            }
            void onBoxActivite(GameObject temp) {
                GetManager().setFocusDelay(temp);
            }
        }
        #endregion

        #region

        [Serializable]
        public class CountDownUIView : UIView
        {
            [SerializeField]
            private UILabel label;
            public void SetPosition(Vector3 vect)
            {
                GetTransform().localPosition = vect;
            }

            public void SetText(int time)
            {
                if (label)
                {
                    label.text = time.ToString();
                }
            }

            public void LabelActvie(bool active)
            {
                if (label)
                {
                    label.gameObject.SetActive(active);
                }
            }
        }

        /// <summary>
        /// Counts down from a start value and, at the end, hides all tutorials and reports
        /// callback_defaultId to the callback as if that choice had been made.
        /// </summary>
        public class CountDownUIController : UIController<CountDownUIView, TutorialUIManager>
        {
            MyTimer count_down;
            TutorialType type;
            int back_id;
            int curr_time;
            Action<TutorialType, int> fun_back;
            public CountDownUIController(CountDownUIView view, TutorialUIManager ui_game) :
                base(view, ui_game)
            {
                // The timer calls CountDownEnd and is advanced only from this controller's Update.
                count_down = new MyTimer(CountDownEnd, 1, MyTimer.TimerType.Normal);
            }

            /// <summary>
            /// Does nothing when data is null or not enabled. countdown_time 0 means use data.time:
            /// with a time of 10, passing 0 starts at 10 and passing 5 starts at 5. A negative
            /// value ends the tutorial at once.
            /// </summary>
            public void StartEnabled(TutorialType type, CountDownData data, Action<TutorialType, int> fun_back, int countdown_time = 0)
            {
                if (null != data)
                {
                    if (data.enabled)
                    {
                        Show();
                        this.type = type;
                        back_id = data.callback_defaultId;
                        this.fun_back = fun_back;
                        curr_time = countdown_time == 0 ? data.time : countdown_time;
                        GetView().SetPosition(data.position);
                        GetView().LabelActvie(data.show_time);
                        StartTimer();
                    }
                }
            }
            public GameObject getGameOject() {
                return GetView().GetTransform().gameObject;
            }
            /// <summary>
            /// Forwards every update to the timer, so the countdown only advances while this Update
            /// is being called.
            /// </summary>
            public override void Update(float step)
            {
                base.Update(step);
                if (null != count_down)
                {
                    count_down.OnUpdate();
                }
            }

            /// <summary>
            /// Shows curr_time and resumes the timer; once curr_time is negative, it shows 0 and
            /// ends instead. Starting at 3, the label reads 3, 2, 1, 0 over three ticks, and the
            /// fourth tick ends the tutorial.
            /// </summary>
            void StartTimer()
            {
                int time = curr_time;
                if (curr_time < 0)
                {
                    time = 0;
                    TimerEnd();
                }
                else
                {
                    count_down.ResumeTimerEnabled();
                }

                GetView().SetText(time);
            }

            /// <summary>
            /// Each tick lowers the count by one and runs StartTimer again to show it or end.
            /// </summary>
            void CountDownEnd()
            {
                if (curr_time < 0)
                {
                    TimerEnd();
                }
                else
                {
                    curr_time--;
                    StartTimer();
                }
            }

            /// <summary>
            /// Hides first, so playing is already false when the callback runs; HideTutorial also
            /// calls HideView here, which disables the timer.
            /// </summary>
            void TimerEnd()
            {
                GetManager().HideTutorial();
                if (null != fun_back)
                {
                    fun_back(type, back_id);
                }
            }

            /// <summary>
            /// Disabling the timer stops further CountDownEnd calls once the view is hidden.
            /// </summary>
            public void HideView()
            {
                Hide();
                count_down.TimerEnabled = false;
            }
        }
        #endregion
    }
}
