/*
 * Central popup manager for the shared, non-gameplay UI: store, mail, attendance, VIP, knapsack,
 * turret, race windows, message boxes, connecting overlays and guide arrows. OnAwake sets the
 * static instance, wraps each serialized view in its controller, and hides everything.
 * BindCommonality must then supply the request, commonality and UI-utility objects that most Show
 * and Response methods dereference. After that, callers open panels through the Show methods, and
 * server replies are forwarded to the matching controller through the Response methods. The class
 * also answers a web request itself: ShowNotifyPhone schedules SleepTimeToShow, which queries the
 * bind state and gets the reply in onSuccess or onFailed. viewStack holds a chain of panels that
 * ShowFirst starts and Show(UIViewM) walks back through.
 */
using com.brabenor.ui;
using com.brabenor.account;
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.commonality.protocol;
using System;
using System.Collections;
using LitJson;
using com.brabenor.platform;
using com.brabenor.fish.ui;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// Implements RequestCallback so that SleepTimeToShow can pass itself to the web request.
    /// onSuccess and onFailed are the two callbacks it receives.
    /// </summary>
    public class UICommonality : UIManager, RequestCallback
    {

        /// <summary>
        /// Inspector-assigned views. OnAwake, hasBoxShown, BindCommonality and OnClose dereference
        /// most of them without a null check, so a missing assignment throws in those methods.
        /// </summary>
        [SerializeField] private StoreUIView view_store;
        [SerializeField] private AnnoucementUIView view_annoucement;
        [SerializeField] private MailboxUIView view_mailbox;
        [SerializeField] private MailUIView view_mail;
        [SerializeField] private ModifyInfoUIView view_modify;
        [SerializeField] private HintUIView view_hint;
        [SerializeField] private FirstGiftUIView view_first_gift;
        [SerializeField] private NotityBindPhoneView view_notify_bind;
        [SerializeField] private NoticePanelView view_notice_panel;
        [SerializeField] private ModifyMobileUIView view_modify_bind;
        [SerializeField] private RankingListDialogUIView view_ranking_bind;
        [SerializeField] private PaySelectUIView view_select;
        [SerializeField] private OptionUIView view_option;
        [SerializeField] private UIConnecting view_connecting;
        [SerializeField] private UIConnectingView view_uiconnecting;
        [SerializeField] private MessageBoxUIView view_message;
        [SerializeField] private TaskUIView view_task;
        [SerializeField] private UIVIPBuyPanel view_VIP;

        [SerializeField] private LoadingUIView ui_loading;
        [SerializeField] private AttendanceUIView view_attendance;
        [SerializeField] private MiracleCardUIView view_miracle;
        [SerializeField] private GiftReguarUIView view_gift_regular_big;
        [SerializeField] private GuizuBuyUIView view_guizu_buy;
        [SerializeField] private PlayOnPhoneView view_play_onphone;
        [SerializeField] private HintDownloadView view_hint_download;
        [SerializeField] private GetTVAccontView view_gettv_account;
        [SerializeField] private ShowContactUSView view_contactus;
        [SerializeField] private TurretRankUIView view_turret;
        [SerializeField] private KnapsackUIView view_knapsack;
        /// <summary>
        /// Unlike the other views, OnAwake and OnClose test this one for null before use.
        /// SetGuideActive does not test it.
        /// </summary>
        [SerializeField] public ArrowGuideUIView view_guide;
        
        /// <summary>
        /// Gets no controller and no BindCommonality call; the only read in this class is in
        /// hasBoxShown.
        /// </summary>
        [SerializeField] public TrumpetUIView view_trumpet;

        /// <summary>
        /// Public fields, which Unity serializes like the SerializeField ones. Each gets a
        /// controller in OnAwake, and GetRecordWin exposes recordwin.
        /// </summary>
        public RecordWin recordwin;
        public PrizesWindow prizesw;
        public RuleWindow rulewin;

        /// <summary>
        /// Race views. OnAwake also wraps them in controllers, while OnClose hides both the views
        /// and their controllers.
        /// </summary>
        public RaceTimeOutView view_racetimeout;
        public NoticeRaceWinView view_noticeracewin;

        /// <summary>
        /// Every controller below is created in OnAwake and stays null until then. MailButtonActive
        /// is the only method that checks one of them for null.
        /// </summary>
        private HintDownloadController controller_hintdownload;
        private StoreUIController controller_store;
        private AttendanceUIController controller_attendance;
        private MiracleCardUIController controlde_miracle;
        private TurretRankUIController controller_turret;
        private KnapsackUIController controller_knapsack;
        private AnnoucementUIController controller_announce;
        private GiftReguarUIController controller_gift_reguar;
        private GuizuBuyUIController controller_guizu_buy;
        private PlayOnPhoneController controller_play_onphone;
        private GetTVAccountController controller_gettv_account;
        private ShowContactUSController controller_showcontactus;
        private FirstGiftUIController controller_first_gift;
        private NotifyBindPhoneViewController controller_notify_bindphone;
        private NoticePanelController controller_notice_panel;
        private ModifyMobileUIController controller_modify_phone;

        private MailboxUIController controller_mailbox;
        private MailUIController controller_mail;
        private ModifyInfoUIController controller_modify;
        private OptionUIController controller_option;
        private PaySelectUIController controller_pay_select;
        private TaskUIController controller_task;
        private UIVIPBuyController controller_vip_buy; 
        private RecordWinController recor_controller;
        private PrizesWindowController Prizes_controller;
        private RuleWindowController  rulewin_controller;   
        private RaceTimeOutController  controller_racetimeout;
        private NoticeRaceWinController controller_noticeracewin;
        private RankingListDialogController rankinglist_controller;

        /// <summary>
        /// Filled by setGameAssets. SleepTimeToShow and ResponseBindMobile read the account from
        /// it, so it must be set before either runs. GetGameAssets does not read this field.
        /// </summary>
        private GameAssets data;
        /// <summary>
        /// imp, com and ui_util are null until BindCommonality. ShowAnnoucement, ShowAttendance,
        /// the payment responses and every method that reports view state through ui_util depend on
        /// it having run.
        /// </summary>
        private IComminalityRequest imp;
        private ICommonality com;
        private IUIUtil ui_util;

        /// <summary>
        /// Panel chain used by ShowFirst, which pushes, and by Show(UIViewM), which pops and
        /// re-shows entries.
        /// </summary>
        public Stack<UIViewM> viewStack = new Stack<UIViewM>();

        /// <summary>
        /// Set in OnAwake and never cleared here, so it refers to whichever instance awoke last.
        /// </summary>
        public static UICommonality instance = null;

        protected override void OnUpdateS1()
        {
            
        }

        /// <summary>
        /// Builds every controller and leaves all popups hidden. The message view is the exception:
        /// it is shown, because message boxes are raised through it at any time.
        /// </summary>
        protected override void OnAwake()
        {
            instance = this;

            view_message.Show();
            // Hides the connecting overlay through the same path that later calls use, so its text
            // argument is ignored here.
            ShowConnect(false, string.Empty);

            // Each controller gets its view and this manager, and is hidden right away. OnClose at
            // the end hides them all a second time.
            controller_store = new StoreUIController(view_store, this);
            controller_store.Hide();

            controller_attendance = new AttendanceUIController(view_attendance, this);
            controller_attendance.Hide();

            controlde_miracle = new MiracleCardUIController(view_miracle, this);
            controlde_miracle.Hide();

            controller_turret = new TurretRankUIController(view_turret, this);
            controller_turret.Hide();

            controller_knapsack = new KnapsackUIController(view_knapsack, this);
            controller_knapsack.Hide();

            controller_announce = new AnnoucementUIController(view_annoucement, this);
            controller_announce.Hide();
            
            controller_gift_reguar = new GiftReguarUIController(view_gift_regular_big, this);
            controller_gift_reguar.Hide();

            controller_guizu_buy = new GuizuBuyUIController(view_guizu_buy, this);
            controller_guizu_buy.Hide();

            controller_play_onphone = new PlayOnPhoneController(view_play_onphone, this);
            controller_play_onphone.Hide();

            controller_gettv_account = new GetTVAccountController(view_gettv_account, this);
            controller_gettv_account.Hide();

            controller_showcontactus = new ShowContactUSController(view_contactus, this);
            controller_showcontactus.Hide();

            controller_hintdownload = new HintDownloadController(view_hint_download, this);
            controller_hintdownload.Hide();

            controller_first_gift = new FirstGiftUIController(view_first_gift, this);
            controller_first_gift.Hide();

            controller_notify_bindphone = new NotifyBindPhoneViewController(view_notify_bind, this);
            controller_notify_bindphone.Hide();

            controller_notice_panel = new NoticePanelController(view_notice_panel, this);
            controller_notice_panel.Hide();

            controller_modify_phone = new ModifyMobileUIController(view_modify_bind, this);
            controller_modify_phone.Hide();

            controller_racetimeout = new RaceTimeOutController(view_racetimeout,this);
            controller_racetimeout.Hide();

            controller_noticeracewin = new NoticeRaceWinController(view_noticeracewin, this);
            controller_noticeracewin.Hide();

            rankinglist_controller = new RankingListDialogController(view_ranking_bind, this);
            rankinglist_controller.Hide();

            controller_mailbox = new MailboxUIController(view_mailbox, this);
            controller_mailbox.Hide();

            // Takes controller_mailbox, so the mailbox controller must be built first; reversing
            // these two blocks would pass null.
            controller_mail = new MailUIController(view_mail, this, controller_mailbox);
            controller_mail.Hide();

            controller_modify = new ModifyInfoUIController(view_modify, this);
            controller_modify.Hide();

            controller_option = new OptionUIController(view_option, this);
            controller_option.Hide();

            controller_pay_select = new PaySelectUIController(view_select, this);
            controller_pay_select.Hide();

            controller_task = new TaskUIController(view_task, this);
            controller_task.Hide();

            controller_vip_buy = new UIVIPBuyController(view_VIP, this);
            controller_vip_buy.Hide();

            recor_controller = new RecordWinController(recordwin, this);
            recor_controller.Hide();

            Prizes_controller = new PrizesWindowController(prizesw, this);
            Prizes_controller.Hide();

            rulewin_controller = new RuleWindowController(rulewin, this);
            rulewin_controller.Hide();

            // Uses Unity's implicit bool on the object, which is false for an unassigned or
            // destroyed reference.
            if (view_guide)
            {
                view_guide.InitData();
            }
            // Besides re-hiding the controllers, this also hides both connecting views and all
            // guide arrows, which the steps above do not touch.
            OnClose();
        }

        protected override void OnStart()
        {
        }

        public void setGameAssets(GameAssets data)
        {
            this.data = data;
        }

        /// <summary>
        /// None of the three parameters is used. The call only asks imp for the first attendance
        /// request, so BindCommonality must have run.
        /// </summary>
        internal void ShowAnnoucement(PayloadGameInfo.Annoucement annoucement,
            PayloadGameInfo gameinfo, bool show_next)
        {
            imp.RequestAttendanceFirst();
        }

        /// <summary>
        /// Returns true as soon as any listed popup is active, checked in the order written. The
        /// announcement, hint, pay-select, miracle, message, loading and connecting views are not
        /// checked, so they alone never make this true.
        /// </summary>
        internal bool hasBoxShown()
        {
            if (view_turret.activeSelf)
                return true;

            if (view_option.activeSelf)
                return true;

            if (view_store.activeSelf)
                return true;

            if (view_trumpet.activeSelf)
                return true;
            
            if (view_gift_regular_big.activeSelf)
                return true;

            if (view_knapsack.activeSelf)
                return true;
            
            if (view_attendance.activeSelf)
                return true;
            
            if (view_guizu_buy.activeSelf)
                return true;
            
            if (view_play_onphone.activeSelf)
                return true;

            if (view_contactus.activeSelf)
                return true;
            
            if (view_gettv_account.activeSelf)
                return true;

            if (view_VIP.activeSelf)
                return true;

            if (view_task.activeSelf)
                return true;

            if (view_mail.activeSelf)
                return true;

            if (view_mailbox.activeSelf)
                return true;

            if (view_first_gift.activeSelf)
                return true;

            if (view_notify_bind.activeSelf)
                return true;

            if (view_modify_bind.activeSelf)
                return true;

            if (view_modify.activeSelf)
                return true;

            if (view_hint_download.activeSelf)
                return true;
            
            if (view_notice_panel.activeSelf)
                return true;

            if (recordwin.activeSelf)
                return true;

            if (rulewin.activeSelf)
                return true;

            if (prizesw.activeSelf)
                return true;

            if (view_ranking_bind.activeSelf)
                return true;

            if (view_racetimeout.activeSelf)
                return true;

            if (view_noticeracewin.activeSelf)
                return true;

        return false;
        }

        /// <summary>
        /// Closes at most one box per call. The option view wins when both are active, and no other
        /// view is closed here.
        /// </summary>
        internal void closeBox()
        {
            if (view_option.activeSelf)
                view_option.closeBox();else
            if (view_gift_regular_big.activeSelf)
                view_gift_regular_big.closeBox();
        }

        /// <summary>
        /// Empty: the daily gifts and request object are ignored.
        /// </summary>
        internal void ShowDayGift(PayloadGameInfo.DailyGift[] daily_gifts, IComminalityRequest imp)
        {
        }

        public void ShowLoading(GameObject obj)
        {
            ui_loading.ShowLoading(obj);
        }

        public void HideLoading()
        {
            ui_loading.HideLoading();
        }

        /// <summary>
        /// Starts the open animation before filling the mailbox.
        /// </summary>
        internal void ShowMailbox()
        {
            controller_mailbox.PlayAnim();
            controller_mailbox.ShowMailbox();
        }

        /// <summary>
        /// When a select box is already up, the exit prompt is dropped rather than stacked, so the
        /// callback never fires for this call.
        /// </summary>
        public void DoIsExitGame(CallbackSelect callback, bool exit)
        {
            if (!isMessageBoxShown())
                view_message.applyExitGame(callback, exit);
        }

        internal void ShowStoreMoney(string config, int tap,PayloadGameInfo.ExtConfig ext, OnStoreClose close)
        {
            controller_store.ShowStoreMoney(config, tap, ext, close);
        }
        internal void SetMailbox(PayloadMailbox mailbox)
        {
            controller_mailbox.SetMail(mailbox);
        }

        /// <summary>
        /// Marks the current mail as read in both the single-mail and the mailbox controller, so
        /// the open mail and the list stay in step.
        /// </summary>
        internal void OnMailReadOver()
        {
            controller_mail.SetMailReadOVer();
            controller_mailbox.SetMailReadOver();
        }

        /// <summary>
        /// Hides the mailbox list first, so only one of the two mail panels is visible; then it
        /// animates and fills the single-mail view.
        /// </summary>
        internal void ShowMailContent(PayloadMailbox.Mail mail)
        {
            controller_mailbox.Hide();
            controller_mail.PlayAnim();
            controller_mail.SetMail(mail);
        }

        /// <summary>
        /// Unlike ShowSelectMessage, this has no isMessageBoxShown check, so it can open while a
        /// select box is up.
        /// </summary>
        public void ShowSingleMessage(string text, CallbackSingle callback)
        {
            view_message.ShowMessage(text, callback);
        }

        /// <summary>
        /// Shows nothing if a select box is already visible; tip_active defaults to false.
        /// </summary>
        public void ShowSelectMessage(string text, CallbackSelect callback, bool tip_active = false)
        {
            if (!isMessageBoxShown())
                view_message.ShowSelectBox(text, callback, tip_active);
        }
        /// <summary>
        /// Skips the isMessageBoxShown guard that ShowSelectMessage uses, so this select box is
        /// raised even when another one is showing.
        /// </summary>
        public void ShowSelectMessageOtherLogin(string text, CallbackSelect callback, bool tip_active = false)
        {
    
                view_message.ShowSelectBoxOtherLogin(text, callback, tip_active);
        }

        public bool isMessageBoxShown()
        {
            return view_message.isMessageBoxSelectShown();
        }

        /// <summary>
        /// Reports a closed view state with CommonalityAction.None to ui_util; no view is hidden
        /// here.
        /// </summary>
        internal void HideGiftDaily()
        {
            ui_util.OnUIViewState(false, CommonalityAction.None);
        }

        /// <summary>
        /// Two overloads, one for pay items and one for exchange items; the store controller
        /// receives whichever payload type was passed.
        /// </summary>
        internal void UpdateStoreItemList(PayloadPayItemList payload)
        {
            controller_store.UpdateStoreItemList(payload);
        }

        internal void UpdateStoreItemList(PayloadExchangeItemList payload)
        {
            controller_store.UpdateStoreItemList(payload);
        }

        /// <summary>
        /// Stores the three collaborators and hands ui_util to most views. The hint, option, task,
        /// miracle, turret, trumpet, message, loading, connecting and guide views are not given it
        /// here.
        /// </summary>
        internal void BindCommonality(IComminalityRequest imp, ICommonality com, IUIUtil ui_util)
        {
            this.com = com;
            this.imp = imp;
            this.ui_util = ui_util;
            
            view_annoucement.BindCommonality(ui_util);
            view_mail.BindCommonality(ui_util);
            view_mailbox.BindCommonality(ui_util);
            view_store.BindCommonality(ui_util);

            view_first_gift.BindCommonality(ui_util);
            view_notify_bind.BindCommonality(ui_util);
            view_notice_panel.BindCommonality(ui_util);
            view_modify.BindCommonality(ui_util);
            view_modify_bind.BindCommonality(ui_util);
            view_ranking_bind.BindCommonality(ui_util);
            view_select.BindCommonality(ui_util);
            view_VIP.BindCommonality(ui_util);
            view_gift_regular_big.BindCommonality(ui_util);
            view_guizu_buy.BindCommonality(ui_util);
            rulewin.BindCommonality(ui_util);
            view_play_onphone.BindCommonality(ui_util);
            view_contactus.BindCommonality(ui_util);
            view_racetimeout.BindCommonality(ui_util);
            view_noticeracewin.BindCommonality(ui_util);
            view_gettv_account.BindCommonality(ui_util);
            view_hint_download.BindCommonality(ui_util);
            view_attendance.BindCommonality(ui_util);
            view_knapsack.BindCommonality(ui_util);

            recordwin.BindCommonality(ui_util);
            prizesw.BindCommonality(ui_util);
        }

        internal IComminalityRequest GetRequest()
        {
            return imp;
        }

        internal IUIUtil GetUIUtil()
        {
            return ui_util;
        }


        /// <summary>
        /// Empty: both arguments are ignored.
        /// </summary>
        internal void ShowMallExchange(GameMoney money, GameAccount account)
        {
        }

        /// <summary>
        /// Hides every popup, both through the controllers and, for many panels, directly on the
        /// views. It calls controller_turret.CloseAll instead of Hide. The message and hint views
        /// stay as they are. Every controller must already exist, so calling this before OnAwake
        /// throws.
        /// </summary>
        internal void OnClose()
        {
            controller_mailbox.Hide();
            controller_mail.Hide();
            controller_modify.Hide();
            controller_option.Hide();
            view_connecting.Hide();
            view_uiconnecting.Hide();

            controller_pay_select.Hide();
            controller_task.Hide();
	   
            controller_vip_buy.Hide();


            controller_store.Hide();

            controller_attendance.Hide();
            controlde_miracle.Hide();
            controller_turret.CloseAll();
            controller_knapsack.Hide();

            controller_announce.Hide();

            controller_gift_reguar.Hide();
            controller_guizu_buy.Hide();

            view_play_onphone.Hide();

            rulewin.Hide();
            view_contactus.Hide();
            view_racetimeout.Hide();
            view_noticeracewin.Hide();
            view_notify_bind.Hide();
            view_notice_panel.Hide();
            view_modify_bind.Hide();
            view_ranking_bind.Hide();
            view_gettv_account.Hide();
            view_hint_download.Hide();

            recordwin.Hide();
            prizesw.Hide();

            controller_first_gift.Hide();
            controller_notify_bindphone.Hide();
            controller_notice_panel.Hide();
            controller_hintdownload.Hide();
            controller_modify_phone.Hide();
            controller_racetimeout.Hide();
            controller_noticeracewin.Hide();
            rankinglist_controller.Hide();
            recor_controller.Hide();
            Prizes_controller.Hide();
            rulewin_controller.Hide();

            if (view_guide)
            {
                view_guide.HideAllGuide();
            }
        }

        /// <summary>
        /// Delegates to the message view; other popups are left open.
        /// </summary>
        public void DestroyAllBox()
        {
            view_message.DestroyAllBox();
        }

        /// <summary>
        /// On success it shows a hint, syncs VIP from ext, and may offer a VIP tutorial. The
        /// tutorial appears when the amount still to charge is under 15% of e8_vip_money. For
        /// example, 100 of 1000 gives 0.10 and shows it, while 200 of 1000 gives 0.20 and does not.
        /// The casts make the division floating-point, and the &gt; 0 guard skips the ratio when
        /// e8_vip_money is zero.
        /// </summary>
        internal void ResponsePayResult(PayloadPayItemBuyResult payload, PayloadGameInfo.ExtConfig ext)
        {
            if (payload.result)
            {
                ShowHint(ui_util.GetText("Pay_Sucess"));
			    controller_store.SyncVIP(ext);
                if (payload.e8_vip_money > 0)
                {
                    float progress = (float)payload.e8_vip_to_charge / (float)payload.e8_vip_money;
                    if (progress < 0.15f)
                    {
                        TutorialUIManager.VipUpqradeNeedMoney(payload.e8_vip_to_charge);
                        TutorialUIManager.ShowTutorialBack(TutorialCallBack, TutorialType.VIP_P, 0 );
                    }
                }
            }
            else
                ShowHint(ui_util.GetText("Pay_Fail"));
		}

        /// <summary>
        /// Reacts only to the VIP_P tutorial, opening the VIP view through ui_util; the id is
        /// ignored.
        /// </summary>
        private void TutorialCallBack(TutorialType type, int id)
        {
            if (type == TutorialType.VIP_P)
            {
                ui_util.Action(CommonalityAction.VIP);
            }
        }

        internal void SetMailboxCount(PayloadMailBoxCount payload)
        {
            controller_mailbox.SetMailCount(payload);
        }

        internal void ShowHint(string p)
        {
            view_hint.ShowHint(p);
        }

        /// <summary>
        /// Animates first, then passes the account and platform process to the modify-info
        /// controller.
        /// </summary>
        internal void ShowModifyInfo(GameAccount account, PlatformProcess p_l)
        {
            controller_modify.PlayAnim();
            controller_modify.SetAccount(account, p_l);
        }

        internal void ResponseModifyPassword(PayloadErrorMsg payload)
        {
            controller_modify.ResponseModifyPassword(payload);
        }

        internal void ResponseModifyInfo(PayloadErrorMsg payload)
        {
            controller_modify.ResponseModifyInfo(payload);
        }

        /// <summary>
        /// true shows the connecting overlay with text; false hides it, and text is then ignored.
        /// </summary>
        public void ShowConnect(bool b, string text = "")
        {
            if (b)
                view_connecting.ShowConnet(text);
            else
                view_connecting.Hide();
        }

        /// <summary>
        /// Long-wait overlay on view_uiconnecting, separate from the short one in ShowConnect;
        /// HideShowLongConnect closes it.
        /// </summary>
        public void ShowLongConnect(string text = "")
        {
            view_uiconnecting.ShowLongTimeConnet(text);
        }

        public void HideShowLongConnect()
        {
            view_uiconnecting.HideLong();
        }

        /// <summary>
        /// Animates, then fills the first-pay gift with the quick-pay flag, payload and exchange
        /// flag in that order.
        /// </summary>
        internal void ShowFirstPay(PayloadFirstPayQuery first_gift, bool exchange_enabele, bool is_quick_pay)
        {
            controller_first_gift.PlayAnim();
            controller_first_gift.SetFirstGift(is_quick_pay, first_gift, exchange_enabele);
        }

        
        /// <summary>
        /// Only plays the animation; the option panel gets no data here.
        /// </summary>
        public void ShowOption()
        {
            controller_option.PlayAnim();
        }

        /// <summary>
        /// Shows the panel before setting the item, pay callback and platform pay type.
        /// </summary>
        internal void ShowPaySelect(PayloadPayItemList.PayItem info,
            Commonality.OnPayOver on_pay_over, 
            PlatformPayType type)
        {
            controller_pay_select.Show();
            controller_pay_select.SetSelectItem(info, on_pay_over,type);
        }

        /// <summary>
        /// Reports the Task view state first. The open animation plays only when playanim is true,
        /// but the list is always set, so a refresh can pass false to update without re-animating.
        /// </summary>
        internal void ShowTaskList(PayloadTaskInfo list, bool playanim)
        {
            ui_util.OnUIViewState(true, CommonalityAction.Task);
			if(playanim)
			{
	            controller_task.PlayAnim();
			}
            controller_task.SetTaskList(list);
        }

		internal void PlayActTween()
		{
			controller_task.PlayActTween();
		}

        internal void SetTaskRmbBonus(List<PayloadGameInfo.TaskLivenessGift> bonus)
        {
            controller_task.SetRmbBonus(bonus);
        }

        internal void ResponseTaskGift()
        {
            controller_task.ResponseTaskGift();
        }

        internal void ResponseStoreActionOver()
        {
            controller_store.ResponseActionOver();
        }

		/// <summary>
		/// Passes the two click callbacks through to the task controller.
		/// </summary>
		internal void RegisterTaskClickBtn(Action<int,string> fun, Action<int> fun2)
		{
			controller_task.RegisterTaskClickBtn(fun, fun2);
		}

		internal void PlayTaskGetAnim(string taskID, int num)
		{
			controller_task.PlayTaskGetAnim(taskID, num);
		}

        /// <summary>
        /// Show, animate, fill from the game info, then report the VIP view state to ui_util.
        /// </summary>
        public void ShowVIPBuy(PayloadGameInfo info)
        {
            controller_vip_buy.Show();
            controller_vip_buy.PlayAnim();
            controller_vip_buy.ShowPanel(info);
            ui_util.OnUIViewState(true, CommonalityAction.VIP);
        }

        internal void ResponseApplyVipGift(List<object> states)
        {
            controller_vip_buy.ResponseApplyVipGift(states);
        }

	/// <summary>
	/// Goes to view_store directly, not through controller_store.
	/// </summary>
	public void SyscTurretSkinTime(string id ,long time)
	{
  	  view_store.SyscTurretSkinTime(id ,time);
	}

	/// <summary>
	/// Reads ext_config through GetRequest().GetGameInfo(), so BindCommonality must have run. The
	/// VIP flag is e8_vip &gt; 0: 0 gives false and 3 gives true. The other arguments are
	/// attendance fields passed through as they are.
	/// </summary>
	public void ShowAttendance(PayloadAttendanceState attendance)
    {
		controller_attendance.Show();
        PayloadGameInfo.ExtConfig ext = GetRequest().GetGameInfo().ext_config;
        controller_attendance.ShowAttendance(ext.e8_vip > 0, attendance.rich, attendance.gift_daily, attendance.pos, attendance.can_patch_num, attendance.sign_in, attendance.patch, attendance.rich_daily);
	}
	internal void ResponseAttendance(PayloadUserMoneyResult result)
	{
		controller_attendance.ResponseAttendance(result);
	}
	
	internal void ResponseMiracleDeal(PayloadMiracleCardDeal miracle)
	{
		controlde_miracle.ResponseMiracleDeal(miracle);
	}

	/// <summary>
	/// Show, fill from extConfig, then report the Miracle view state.
	/// </summary>
	internal void ShowMiracle(PayloadGameInfo.ExtConfig extConfig)
    {
		controlde_miracle.Show();
		controlde_miracle.ShowMiracle(extConfig);
        ui_util.OnUIViewState(true, CommonalityAction.Miracle);
    }

    /// <summary>
    /// Shows and animates only; the data comes separately through SetGiftRegularData.
    /// </summary>
    internal void ShowGiftRegularBig()
    {
        controller_gift_reguar.Show();
        controller_gift_reguar.PlayAnim();
    }

    internal void SetGiftRegularData(PayloadGiftReguarInfo payload, bool isGuizu)
    {
        controller_gift_reguar.SetData(payload, isGuizu);
    }

    internal void GiftRegularHide()
    {
        controller_gift_reguar.Hide();
    }

    /// <summary>
    /// Always passes false as SetValidTime's second argument; a later purchase updates the panel
    /// through SyncGuizu.
    /// </summary>
    internal void ShowGuizuBuy(PayloadGameInfo.ExtConfig ext_config)
    {
        controller_guizu_buy.Show();
        controller_guizu_buy.PlayAnim();
        controller_guizu_buy.SetValidTime(ext_config, false);
        ui_util.OnUIViewState(true, CommonalityAction.Guizu);
    }

    /// <summary>
    /// Unlike most Show methods, this reports no view state to ui_util.
    /// </summary>
    internal void ShowPlayOnPhone()
    {
        view_play_onphone.Show();
		view_play_onphone.PlayAnim();
    }

    /// <summary>
    /// A null json shows nothing; an empty string still shows the panel and is passed to PlayAnim.
    /// </summary>
    public void ShowNoticePanel(string json)
    {
        if (json != null)
        {
            view_notice_panel.Show();
            view_notice_panel.PlayAnim(json);
        }
    }

    /// <summary>
    /// ext_config is unused; the view is shown, animated, and the GetTVAccount state is reported.
    /// </summary>
    internal void ShowGetTVAccount(PayloadGameInfo.ExtConfig ext_config)
    {
        view_gettv_account.Show();
        view_gettv_account.PlayAnim();
        ui_util.OnUIViewState(true, CommonalityAction.GetTVAccount);
    }

    internal void ShowHintDownload(HintDownloadView.BGTYPE type)
    {
        view_hint_download.PlayAnim(type);
        ui_util.OnUIViewState(true, CommonalityAction.GetTVAccount);
    }

    /// <summary>
    /// ext_config is unused here as well.
    /// </summary>
    internal void ShowContactUs(PayloadGameInfo.ExtConfig ext_config)
    {
        view_contactus.Show();
        view_contactus.PlayAnim();
        ui_util.OnUIViewState(true, CommonalityAction.ContactUs);
    }

    /// <summary>
    /// These three windows are shown directly on the views, not through their controllers; record
    /// and prizes take their json or race id as they are.
    /// </summary>
    internal void ShowRuleWin()
    {
        rulewin.Show();
    }

    internal void ShowRecordWin(string json)
    {
        recordwin.Show(json);
    }

    internal void ShowPrizesWin(int raceid)
    {
        prizesw.Show(raceid);
    }

    /// <summary>
    /// Shows the bind prompt without asking the server, always with PlayAnim(false), unlike the
    /// ShowNotifyPhone path.
    /// </summary>
    internal void ShowNotifyBindPhone(PayloadGameInfo.ExtConfig ext_config)
    {
        view_notify_bind.PlayAnim(false);
        ui_util.OnUIViewState(true, CommonalityAction.NotifyBindPhone);
    }

    /// <summary>
    /// Android-only path. It reads the current Unity activity and calls its getPayFlag. Only the
    /// string "1" schedules SleepTimeToShow one second later through Invoke. Any other value,
    /// including null, does nothing.
    /// </summary>
    public void ShowNotifyPhone()
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        string isFlag = obj_Activity.Call<string>("getPayFlag");
        Debug.LogWarning("isFlag:isFlagFlagisFlag" + isFlag);
        if ("1".Equals(isFlag))
        {
            // Invoke finds the method by its name string, so renaming SleepTimeToShow breaks this
            // silently.
            Invoke("SleepTimeToShow", 1);
        }
    }

    /// <summary>
    /// Builds the userid parameter from data, which setGameAssets must have set, and passes this
    /// object as the callback. The reply therefore arrives in onSuccess or onFailed.
    /// </summary>
    public void SleepTimeToShow()
    {
        Dictionary<string, string> lParam2 = new Dictionary<string, string>();
        lParam2.Add("userid", data.GetGameAccount().id.ToString());
        Debug.LogWarning("userid" + data.GetGameAccount().id.ToString());
        KOWebRequest.instance.requestKoServer(KOWebRequest.TEST_BIND_QUERY, lParam2, this);
    }
    /// <summary>
    /// Handles the bind-query reply. A null json does nothing. With status 0, the prompt shows only
    /// when hasBind is false. Any other status shows it as well. The casts expect status to be an
    /// int and hasBind a bool.
    /// </summary>
    public void onSuccess(int type, string json)
    {
        Debug.Log("request onsuccess:" + type + " json:" + json);
        if (json != null)
        {
            JsonData objJson = JsonMapper.ToObject(json);
            int status = (int)(objJson["status"]);
            if (status == 0)
            {
                // This local data hides the GameAssets field of the same name within this block.
                JsonData data = objJson["data"];
                bool hasBind2 = (bool)(data["hasBind"]);
                Debug.Log("hasbind:" + hasBind2);
                if (!hasBind2)
                {
                    // The animation argument follows whether a game is currently being played.
                    view_notify_bind.PlayAnim(GlobalUI.instance.isPlayingGame);
                    ui_util.OnUIViewState(true, CommonalityAction.NotifyBindPhone);
                }
            }
            else
            {
                view_notify_bind.PlayAnim(GlobalUI.instance.isPlayingGame);
                ui_util.OnUIViewState(true, CommonalityAction.NotifyBindPhone);
            }
        }
           
    }
    /// <summary>
    /// Any failure shows the bind prompt with PlayAnim(false); type, status and message are not
    /// used.
    /// </summary>
    public void onFailed(int type, int status, string message)
    {
        view_notify_bind.PlayAnim(false);
        ui_util.OnUIViewState(true, CommonalityAction.NotifyBindPhone);
    }


    /// <summary>
    /// These four methods only forward PlayAnim to their controllers, the race-win one passing its
    /// dictionary along.
    /// </summary>
    public void ShowModifyPhoneView()
    {
        controller_modify_phone.PlayAnim();
    }

    public void ShowRaceTimeOutView()
    {
        controller_racetimeout.PlayAnim();
    }

    public void ShowNoticeRaceWinView(Dictionary<string,object> dic)
    {
        controller_noticeracewin.PlayAnim(dic);
    }

    public void ShowRankingListDialogView()
    {
        rankinglist_controller.PlayAnim();
    }

    internal void SyncGuizu(PayloadGameInfo.ExtConfig ext_config)
    {
        controller_guizu_buy.ResponseBuyGuizu(ext_config);
    }

    /// <summary>
    /// Fills the turret panel with the weapon query and ranking payload, then reports the Turret
    /// view state.
    /// </summary>
    internal void ShowTurret(PayloadQueryWeapon query, PayloadDictionary pay_load_rank)
    {
        controller_turret.ShowTurret(query, pay_load_rank);
        ui_util.OnUIViewState(true, CommonalityAction.Turret);
	    }

    internal void UpdateTurretData(PayloadQueryWeapon query, PayloadDictionary pay_load_rank)
    {
        controller_turret.UpdateTurretData(query, pay_load_rank);
    }

    /// <summary>
    /// On failure, a single-button message is shown whose close callback destroys the box; on
    /// success the controller handles the trade.
    /// </summary>
    internal void ResponseTradeWeapon(PayloadTradeWeapon payload)
    {
        if(payload.result)
            controller_turret.ResponseTradeWeapon(payload);
        else
            ShowSingleMessage(ui_util.GetText("Turret_Trade_Error"), new CallbackSingle(OnMessageClose, new object[0]));
    }

    internal void ResponseSetWeapon(PayloadResult payload)
    {
        if (payload.result)
            controller_turret.ResponseSetWeapon();
        else
            ShowSingleMessage(ui_util.GetText("Turret_Set_Error"), new CallbackSingle(OnMessageClose, new object[0]));
    }

    /// <summary>
    /// Destroys the box it is handed; objs is unused, and both callers pass an empty array.
    /// </summary>
    private void OnMessageClose(MessageBox box, object[] objs)
    {
        box.Destroy();
    }

    /// <summary>
    /// Same pattern as ResponsePayResult: a hint, plus a VIP sync from extconfig only on success.
    /// </summary>
    internal void ResponseRepairOrder(PayloadRepairOrder payload, PayloadGameInfo.ExtConfig extconfig)
    {
        if (payload.result)
        {
            ShowHint(ui_util.GetText("Manual_Repair_Sucess"));
		    controller_store.SyncVIP(extconfig);
        }
        else
            ShowHint(ui_util.GetText("Manual_Repair_Fail"));
	    }

    /// <summary>
    /// Empty: the VIP state payload is ignored.
    /// </summary>
    internal void ResponseVIPUpdate(PayloadVipState payload)
    {
    }

    internal void ResponseSendVerify(PayloadDictionary dic)
    {
        controller_modify.ResponseSendVerify(dic);
    }

    internal void ResponseBindMobile(PayloadDictionary dic)
    {
        // Passes data.GetGameAccount() along, so setGameAssets must have run.
        controller_modify.ResponseBindMobile(dic, data.GetGameAccount());
    }

    /// <summary>
    /// Uses SetFirstGift's single-bool overload, unlike ShowFirstPay's three-argument call.
    /// </summary>
    internal void ResponseFirstPayOver(bool result)
    {
        controller_first_gift.SetFirstGift(result);
    }

    internal void ResponseMailQuery(int p)
    {
        controller_modify.ResponseMailQuery(p);
    }

    /// <summary>
    /// Clears miracle bonus and turret data, without hiding either panel.
    /// </summary>
    internal void ClearInfo()
    {
        controlde_miracle.ClearBouns();
		controller_turret.ClearTurret();
    }

    /// <summary>
    /// No null check, so this throws if called before OnAwake has built controller_modify.
    /// </summary>
    internal void MobileActive(bool active)
    {
        controller_modify.MobileActive(active);
    }

    /// <summary>
    /// Does nothing while controller_modify is still null, that is, before OnAwake.
    /// </summary>
    internal void MailButtonActive(bool active)
    {
        if (controller_modify != null)
            controller_modify.MailButtonActive(active);
    }

    internal void ShowKnapsack(string config, int tap, int hand_select_icon)
    {
        controller_knapsack.ShowKnapsack(config, tap, hand_select_icon);
    }

    internal void ResponseKnapsackItemList(ItemManager im, bool reset)
    {
        controller_knapsack.ResponseKnapsackItemList(im, reset);
    }

    internal KnapsackUIController GetKnapsack()
    {
        return controller_knapsack;
    }

    /// <summary>
    /// This and the following Response methods pass their payload straight to the knapsack
    /// controller.
    /// </summary>
    internal void ResponseSendQuery(PayloadDictionary payload)
    {
        controller_knapsack.ResponseSendQuery(payload);
    }

    internal void ResponseSendItem(PayloadDictionary payload)
    {
        controller_knapsack.ResponseSendItem(payload);
    }

    internal void ResponseCBTSweepQuery(PayloadDictionary payload)
    {
        controller_knapsack.ResponseCBTSweepQuery(payload);
    }

    internal void ResponseCBTSweep(PayloadDictionary payload)
    {
        controller_knapsack.ResponseCBTSweep(payload);
    }

    internal void ResponseBoxOpen(PayloadDictionary payload)
    {
        controller_knapsack.ResponseBoxOpen(payload);
    }

    internal void ResponseBuyPearl(PayloadDictionary payload)
    {
        controller_knapsack.ResponseBuyPearl(payload);
    }

    internal void ResponseBuyItem(PayloadDictionary payload)
    {
        controller_knapsack.ResponseBuyItem(payload);
    }

    internal void ResponseSellPearl(PayloadDictionary payload)
    {
        controller_knapsack.ResponseSellPearl(payload);
    }

    internal void ResponseCompound(PayloadDictionary payload)
    {
        controller_knapsack.ResponseCompound(payload);
    }

    internal void ResponseEXWeapon(PayloadDictionary payload)
    {
        controller_knapsack.ResponseEXWeapon(payload);
    }

    internal void ResponseEXRich(PayloadDictionary payload)
    {
        controller_knapsack.ResponseEXRich(payload);
    }

    /// <summary>
    /// Asks ui_util to sync money before the knapsack handles the identify result.
    /// </summary>
    internal void ResponseIdentify(PayloadDictionary payload)
    {
        GetUIUtil().Action(CommonalityAction.Sync_Money);
        controller_knapsack.ResponseIdentify(payload);
    }

    internal void ResponseGiveItem(PayloadDictionary payload)
    {
        controller_knapsack.ResponseGiveItem(payload);
    }

    /// <summary>
    /// Reads from com, set by BindCommonality, not from the data field set by setGameAssets.
    /// </summary>
    internal GameAssets GetGameAssets()
    {
        return com.GetGameAssets();
    }

    /// <summary>
    /// Shows or hides one arrow type; view_guide is not null-checked here.
    /// </summary>
    internal void SetGuideActive(ArrowGuideType type, bool active)
    {
        if (active)
        {
            view_guide.ShowGuide(type);
        }
        else
        {
            view_guide.HideGuide(type);
        }
    }

    internal RecordWin GetRecordWin()
    {
        return recordwin;
    }

    /// <summary>
    /// Steps back through viewStack, but only when objname is somewhere in the stack, and it never
    /// shows objname itself. Pop removes the top entry, whichever it is. Take A at the bottom, then
    /// B, then C on top, and call Show(C). With the phone-box flag "1", C is popped and B is shown
    /// while staying on the stack. With any other flag, B is popped too and A is shown.
    /// </summary>
    public void Show(UIViewM objname)
    {
        if (viewStack.Contains(objname))
        {
            viewStack.Pop();
            if(viewStack.Count > 0)
            {
                UIViewM temp = viewStack.Peek();
                if(!"1".Equals(GlobalUI.getShowOnPhoneBoxFlag()))
                {
                    viewStack.Pop();
                    if(viewStack.Count > 0)
                    {
                        temp = viewStack.Peek();
                    }else{
                        temp = null;
                    }
                }
                if(null != temp)
                {
                    // The lambda keeps temp, which is shown after the 0.2f delay passed to
                    // DelayToInvokeDo, running as a coroutine on this object.
                    StartCoroutine(DelayToInvoke.DelayToInvokeDo(
                    () => { temp.Show(); },0.2f));
                }
            }
        }
    }
    /// <summary>
    /// Pushes the notice panel and shows it at once; each call pushes another entry, even when the
    /// panel is already on the stack.
    /// </summary>
    public void ShowFirst()
    {
        viewStack.Push(view_notice_panel);
        var temp = viewStack.Peek();
        temp.Show();
    }
   
    }
}
