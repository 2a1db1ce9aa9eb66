/*
 * Drives a daily attendance dialog. Each day's reward is a pooled card laid out in a grid, beside
 * a normal or rich sign panel, repair buttons and labels for cumulative rewards. Awake wires each
 * button to a handler that raises an Event through base.CallEvent. The static mCanPatchNum decides
 * whether a repair click raises Sign_Repair or shows a message. BindCommonality must run before
 * any text lookup. ShowAttendance must run before UpdateRepair and SignedNormal, because both read
 * the panels it activates and the cards it spawns. The close button, the back key and OnSignOver
 * each close the dialog and may then open the phone box.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.commonality.protocol;
namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class AttendanceUIView : BaseDialogUIView
    {
        /// <summary>
        /// The button handlers raise these values, with no arguments. Sign_Repair is raised only
        /// when mCanPatchNum is above zero; Sign_Repair_Req is raised without that check.
        /// </summary>
        public enum Event
        {
            Sign_Normal,
            Sign_Rich,
            Sign_Rich_Pay,
            Sign_Repair,
            Close,
            Sign_Repair_Req
        }

        /// <summary>
        /// SetClickEvent stores this delegate and CallClickEvent runs it. The click handlers in
        /// this class raise events through base.CallEvent, not through this delegate.
        /// </summary>
        public delegate void OnClickEvent(AttendanceUIView.Event evt, params object[] objs);

        /// <summary>
        /// Template for each day card; CreateDailyBouns instantiates a copy whenever the pool needs
        /// a new one.
        /// </summary>
        [SerializeField]
        private AttendanceBouns prefab_bouns;
        [SerializeField]
        private GameObject go_vip;
        [SerializeField]
        private GameObject go_normal;
        [SerializeField]
        private GameObject btn_sign;
        [SerializeField]
        private GameObject btn_sign_vip_pay;
        [SerializeField]
        private GameObject btn_sign_vip;
        [SerializeField]
        private GameObject btn_sign_repair;
        [SerializeField]
        private GameObject btn_sign_repair_req;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private string[] spritename_bouns;
        [SerializeField]
        private UILabel label_repair;
        [SerializeField]
        private UILabel label_repair_title;
        /// <summary>
        /// Grid that holds the cards for the current show; ShowAttendance parents each spawned card
        /// here and repositions it.
        /// </summary>
        [SerializeField]
        public UIGrid root_table;
        /// <summary>
        /// Parking parent for cards that are not in use: new cards start here and recycled cards
        /// return here.
        /// </summary>
        [SerializeField]
        private Transform root_unused;
        [SerializeField]
        private UILabel label_cumulative_signed;
        [SerializeField]
        private UILabel label_cumulative_bouns;
        [SerializeField]
        private UILabel label_cumulative_bouns_vip;
        [SerializeField]
        private UILabel label_cumulative_bouns_vip_diamond;
        [SerializeField]
        private UIPlayAnimation anim_ctl;
        [SerializeField]
        private UISprite sprite_bouns;
        [SerializeField]
        private UILabel label_signed;
        [SerializeField]
        private UILabel label_repair_less;
        /// <summary>
        /// Static, so it is shared by every instance. ShowAttendance resets it to 0, UpdateRepair
        /// sets it, and OnSignRepairClick reads it.
        /// </summary>
        public static int mCanPatchNum = 0;
        private ObjectPool<AttendanceBouns> pool_bouns;
        /// <summary>
        /// Index i holds the card for day i + 1. ShowAttendance replaces the whole array, and
        /// SignedNormal indexes into it.
        /// </summary>
        private AttendanceBouns[] day_bouns;
        /// <summary>
        /// Source of localized text. It is null until BindCommonality runs, so
        /// SignedLabelActive(true), UpdateRepair with vip, and UpdateBouns callers that lead to
        /// GetText would throw before binding.
        /// </summary>
        private IUIUtil imp;
        private AttendanceUIView.OnClickEvent on_click;
        private static Dictionary<string, int> dz;
        /// <summary>
        /// Replaces any handler stored earlier; passing null leaves CallClickEvent with nothing to
        /// call.
        /// </summary>
        public void SetClickEvent(AttendanceUIView.OnClickEvent on_click)
        {
            this.on_click = on_click;
        }
        /// <summary>
        /// Does nothing when no handler has been set; objs is passed through unchanged.
        /// </summary>
        public void CallClickEvent(AttendanceUIView.Event evt, params object[] objs)
        {
            if (this.on_click != null)
            {
                this.on_click(evt, objs);
            }
        }
        private void Awake()
        {
            // The pool holds 28 to 31 cards, one per day of a month.
            this.pool_bouns = new ObjectPool<AttendanceBouns>(28, 31, new ObjectPool<AttendanceBouns>.OnCreate(this.CreateDailyBouns), new ObjectPool<AttendanceBouns>.OnActive(this.ActiveDailyBouns), new ObjectPool<AttendanceBouns>.OnDeactive(this.DeacitveDailyBouns), new ObjectPool<AttendanceBouns>.OnDestroy(this.DestroyDailyBouns));
            // The six buttons are each bound once here to their own handler. The handlers raise
            // events and never touch the panels themselves.
            UITool.RegistClickFun(this.btn_sign, new UIEventListener.VoidDelegate(this.OnSignNormalClick));
            UITool.RegistClickFun(this.btn_sign_repair, new UIEventListener.VoidDelegate(this.OnSignRepairClick));
            UITool.RegistClickFun(this.btn_sign_repair_req, new UIEventListener.VoidDelegate(this.OnSignRepairReqClick));
            UITool.RegistClickFun(this.btn_sign_vip_pay, new UIEventListener.VoidDelegate(this.OnVipPayClick));
            UITool.RegistClickFun(this.btn_sign_vip, new UIEventListener.VoidDelegate(this.OnSignVipClick));
            UITool.RegistClickFun(this.btn_close, new UIEventListener.VoidDelegate(this.OnCloseClick));
        }

        /// <summary>
        /// Raises the request event on every click, unlike OnSignRepairClick, which checks
        /// mCanPatchNum first.
        /// </summary>
        private void OnSignRepairReqClick(GameObject go)
        {
            base.CallEvent<AttendanceUIView.Event>(AttendanceUIView.Event.Sign_Repair_Req, new object[0]);
        }

        private void Start()
        {
        }
        /// <summary>
        /// Must run before the dialog shows signed state or repair data, since those paths read
        /// text through imp.
        /// </summary>
        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }
        /// <summary>
        /// Raises Close and plays a sound, but does not hide the view itself; OnSignOver hides it
        /// directly. go is not read, so OnDismiss can pass null.
        /// </summary>
        private void OnCloseClick(GameObject go)
        {
            base.CallEvent<AttendanceUIView.Event>(AttendanceUIView.Event.Close, new object[0]);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
            // The phone box follows only when the dialog opened by itself, not from a lobby
            // button.
            if (CommonalityImp.getShouldShowedPhoneBox() && !LobbyUIView.isFromButtonClickOpenAtten && UICommonality.instance != null)
            {
                Debug.LogWarning("UICommonality.instance" + UICommonality.instance);
                UICommonality.instance.ShowFirst();
            }
        }
        /// <summary>
        /// A path that hides the dialog itself rather than raising Close. It then follows the same
        /// phone-box rule as OnCloseClick.
        /// </summary>
        public void OnSignOver()
        {
          
            // While a message box is up, closing is ignored so the box keeps input.
            if (GlobalUI.instance.com.isMessageBoxShown())
            {
                return;
            }
            this.Hide();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
            if (CommonalityImp.getShouldShowedPhoneBox() && !LobbyUIView.isFromButtonClickOpenAtten && UICommonality.instance != null)
            {
                Debug.LogWarning("UICommonality.instance" + UICommonality.instance);
                UICommonality.instance.ShowFirst();
            }
        }

        /// <summary>
        /// Moves hover to the tagged button only when both the tagged object and the button are
        /// found and active. Otherwise hover is left as it was.
        /// </summary>
        private void resetHoverObject()
        {
            GameObject gameObject = GameObject.FindGameObjectWithTag("playonphone");
            if (gameObject != null && gameObject.activeSelf)
            {
                GameObject gameObject2 = GameObject.FindGameObjectWithTag("playonphonebtn");
                if (gameObject2 != null && gameObject2.activeSelf)
                {
                    UICamera.hoveredObject = gameObject2;
                }
            }
        }
        /// <summary>
        /// The rich panel's sign button raises Sign_Rich; the next two handlers map the pay button
        /// and the normal sign button in the same way.
        /// </summary>
        private void OnSignVipClick(GameObject go)
        {
            base.CallEvent<AttendanceUIView.Event>(AttendanceUIView.Event.Sign_Rich, new object[0]);
        }
        private void OnVipPayClick(GameObject go)
        {
            base.CallEvent<AttendanceUIView.Event>(AttendanceUIView.Event.Sign_Rich_Pay, new object[0]);
        }
        private void OnSignNormalClick(GameObject go)
        {
            base.CallEvent<AttendanceUIView.Event>(AttendanceUIView.Event.Sign_Normal, new object[0]);
        }
        /// <summary>
        /// Example: after ShowAttendance resets the count to 0 and UpdateRepair sets it to 2, a
        /// click raises Sign_Repair. If the count is still 0, a single message box shows the
        /// NoChanceRepair text instead.
        /// </summary>
        private void OnSignRepairClick(GameObject go)
        {
            if (AttendanceUIView.mCanPatchNum > 0)
            {
                base.CallEvent<AttendanceUIView.Event>(AttendanceUIView.Event.Sign_Repair, new object[0]);
            }
            else
            {
                GlobalUI.instance.ShowSingleMessage(GlobalUI.instance.GetText("NoChanceRepair"), new CallbackSingle(this.CloseSingleBox, new object[0]));
            }
        }
        /// <summary>
        /// Callback for that message box: it destroys the box passed in and ignores objs.
        /// </summary>
        private void CloseSingleBox(MessageBox box, object[] objs)
        {
            box.Destroy();
        }
        /// <summary>
        /// Pool teardown callback; it destroys the card's whole GameObject, not just the component.
        /// </summary>
        private void DestroyDailyBouns(AttendanceBouns t)
        {
            UnityEngine.Object.Destroy(t.gameObject);
        }
        private void DeacitveDailyBouns(AttendanceBouns t)
        {
            // Pooled cards wait under root_unused so the grid lays out only active days.
            t.transform.parent = this.root_unused;
        }
        /// <summary>
        /// Activation does nothing, so a spawned card stays under root_unused until ShowAttendance
        /// reparents it to the grid.
        /// </summary>
        private void ActiveDailyBouns(AttendanceBouns t)
        {
        }
        /// <summary>
        /// Each new card starts under root_unused. Its world position is set to the origin and its
        /// scale to one, so the grid sets its final place later.
        /// </summary>
        private AttendanceBouns CreateDailyBouns()
        {
            AttendanceBouns attendanceBouns = UnityEngine.Object.Instantiate<AttendanceBouns>(this.prefab_bouns);
            attendanceBouns.transform.parent = this.root_unused;
            attendanceBouns.transform.position = Vector3.zero;
            attendanceBouns.transform.localScale = Vector3.one;
            return attendanceBouns;
        }
        /// <summary>
        /// rich chooses the vip panel over the normal panel, daily holds one reward per day,
        /// signed_data counts the days already signed, and signed says whether today is done.
        /// Navigation set here can be overwritten by UpdateRepair.
        /// </summary>
        public void ShowAttendance(bool rich, DataBouns[] daily, int signed_data, bool signed)
        {
            // The patch count is cleared on every show so a repair click before UpdateRepair
            // arrives gets the no-chance message.
            AttendanceUIView.mCanPatchNum = 0;
            // Once signed, both sign panels are hidden and focus goes to whichever repair button
            // is visible, or to close when neither is.
            if (signed)
            {
                // Shows the signed label with its localized title; this reads imp, which must
                // already be bound.
                this.SignedLabelActive(true);
                this.go_normal.SetActive(false);
                this.go_vip.SetActive(false);
                if (this.btn_sign_repair_req.activeSelf)
                {
                    // The visible repair button is the only focus target left, so every direction
                    // points back to itself to keep gamepad focus from leaving it.
                    FocusableKeyNavigation component = this.btn_sign_repair_req.GetComponent<FocusableKeyNavigation>();
                    component.onLeft = this.btn_sign_repair_req;
                    component.onRight = this.btn_sign_repair_req;
                    component.onUp = this.btn_sign_repair_req;
                    component.onDown = this.btn_sign_repair_req;
                    UICamera.hoveredObject = this.btn_sign_repair_req;
                }
                else if (this.btn_sign_repair.activeSelf)
                {
                    FocusableKeyNavigation component2 = this.btn_sign_repair.GetComponent<FocusableKeyNavigation>();
                    component2.onLeft = this.btn_sign_repair;
                    component2.onRight = this.btn_sign_repair;
                    component2.onUp = this.btn_sign_repair;
                    component2.onDown = this.btn_sign_repair;
                    UICamera.hoveredObject = this.btn_sign_repair;
                }
                else
                {
                    // Neither repair button is active, so close is the only button left to focus.
                    UICamera.hoveredObject = this.btn_close;
                }
            }
            else
            {
                this.SignedLabelActive(false);
                if (rich)
                {
                    this.go_normal.SetActive(false);
                    this.go_vip.SetActive(true);
                    // In this branch signed is false, so the button state argument is true.
                    UITool.SetButtonState(this.btn_sign_vip, !signed);
                    // In rich mode the request button's right neighbour is btn_sign_vip_pay, while
                    // btn_sign_vip links only to itself.
                    if (this.btn_sign_repair_req.activeSelf)
                    {
                        FocusableKeyNavigation component3 = this.btn_sign_repair_req.GetComponent<FocusableKeyNavigation>();
                        component3.onLeft = this.btn_sign_repair_req;
                        component3.onRight = this.btn_sign_vip_pay;
                        component3.onUp = this.btn_sign_repair_req;
                        component3.onDown = this.btn_sign_repair_req;
                        FocusableKeyNavigation component4 = this.btn_sign_vip.GetComponent<FocusableKeyNavigation>();
                        component4.onLeft = this.btn_sign_vip;
                        component4.onRight = this.btn_sign_vip;
                        component4.onUp = this.btn_sign_vip;
                        component4.onDown = this.btn_sign_vip;
                    }
                    else
                    {
                        FocusableKeyNavigation component5 = this.btn_sign_vip.GetComponent<FocusableKeyNavigation>();
                        component5.onLeft = this.btn_sign_vip;
                        component5.onRight = this.btn_sign_vip;
                        component5.onUp = this.btn_sign_vip;
                        component5.onDown = this.btn_sign_vip;
                    }
                    // Focus starts on the rich sign button whether or not the request button is
                    // shown.
                    UICamera.hoveredObject = this.btn_sign_vip;
                }
                else
                {
                    this.go_vip.SetActive(false);
                    this.go_normal.SetActive(true);
                    UITool.SetButtonState(this.btn_sign, !signed);
                    // Normal mode chains left to right: repair request, then vip pay, then sign;
                    // each end points to itself.
                    FocusableKeyNavigation component6 = this.btn_sign_repair_req.GetComponent<FocusableKeyNavigation>();
                    component6.onLeft = this.btn_sign_repair_req;
                    component6.onRight = this.btn_sign_vip_pay;
                    component6.onUp = this.btn_sign_repair_req;
                    component6.onDown = this.btn_sign_repair_req;
                    FocusableKeyNavigation component7 = this.btn_sign_vip_pay.GetComponent<FocusableKeyNavigation>();
                    component7.onLeft = this.btn_sign_repair_req;
                    component7.onRight = this.btn_sign;
                    component7.onUp = this.btn_sign_vip_pay;
                    component7.onDown = this.btn_sign_vip_pay;
                    FocusableKeyNavigation component8 = this.btn_sign.GetComponent<FocusableKeyNavigation>();
                    component8.onLeft = this.btn_sign_vip_pay;
                    component8.onRight = this.btn_sign;
                    component8.onUp = this.btn_sign;
                    component8.onDown = this.btn_sign;
                    // Links for the repair button are set here even when it is hidden;
                    // UpdateRepair reassigns them when it shows the button.
                    FocusableKeyNavigation component9 = this.btn_sign_repair.GetComponent<FocusableKeyNavigation>();
                    component9.onLeft = this.btn_sign_repair;
                    component9.onRight = this.btn_sign_vip_pay;
                    component9.onUp = this.btn_sign_repair;
                    component9.onDown = this.btn_sign_repair;
                    // Normal mode starts focus on the sign button, at the right end of the chain.
                    UICamera.hoveredObject = this.btn_sign;

                }
            }
            // Every card from an earlier show goes back to the pool before respawning, so repeated
            // calls never stack duplicate cards in the grid.
            this.pool_bouns.RecycleAll();
            // day_bouns is rebuilt to match daily's length on every show, so SignedNormal's pos
            // must stay within 1..daily.Length of the latest call.
            this.day_bouns = new AttendanceBouns[daily.Length];
            for (int i = 0; i < this.day_bouns.Length; i++)
            {
                // Takes a card from the pool; it is still under root_unused until the reparent
                // below.
                AttendanceBouns attendanceBouns = this.pool_bouns.Spawn();
                this.day_bouns[i] = attendanceBouns;
                // Day numbers shown are one-based: index 0 is day 1.
                attendanceBouns.SetBouns(i + 1, daily[i].GetRealType(), daily[i].GetNumber());
                // Days before signed_data count as signed; with signed_data 3, days 1 to 3 are
                // marked and day 4 on are not.
                attendanceBouns.SetSinged(i < signed_data);
                attendanceBouns.transform.parent = this.root_table.transform;
                // Repositioning inside the loop lays the grid out again after each card is
                // parented to it.
                this.root_table.Reposition();
            }
            // The entry animation plays only after every card has been placed in the grid.
            this.anim_ctl.Play(true, false);
        }
        /// <summary>
        /// Fills the text only when showing the label; hiding leaves the last text in place.
        /// </summary>
        private void SignedLabelActive(bool active)
        {
            this.label_signed.gameObject.SetActive(active);
            if (active)
            {
                this.label_signed.text = this.imp.GetText("SignedTitle");
            }
        }
        /// <summary>
        /// Call after ShowAttendance: the focus choices here read which panels and buttons that
        /// method left active.
        /// </summary>
        public void UpdateRepair(bool vip, int can_patch_num, int patch_number)
        {
            // Stored statically so OnSignRepairClick can refuse a repair when no patches remain.
            AttendanceUIView.mCanPatchNum = can_patch_num;
            // With vip, the repair button replaces the request button. Without vip, the branch at
            // the end does the reverse.
            if (vip)
            {
                this.btn_sign_repair_req.SetActive(false);
                this.btn_sign_repair.SetActive(true);
                // Repair is a real option only when the player can patch and has patch items; it
                // is then linked to the sign button of whichever panel is showing.
                if (can_patch_num > 0 && patch_number > 0)
                {
                    FocusableKeyNavigation component = this.btn_sign_repair.GetComponent<FocusableKeyNavigation>();
                    component.onLeft = this.btn_sign_repair;
                    component.onRight = this.btn_sign_repair;
                    component.onUp = this.btn_sign_repair;
                    component.onDown = this.btn_sign_repair;
                    // Example: in normal mode with the pay and sign buttons both active, the chain
                    // runs repair, pay, sign, and focus starts on sign. If sign is inactive, focus
                    // goes to pay.
                    if (this.go_normal.activeSelf && this.btn_sign_vip_pay.activeSelf)
                    {
                        component.onRight = this.btn_sign_vip_pay;
                        FocusableKeyNavigation component2 = this.btn_sign_vip_pay.GetComponent<FocusableKeyNavigation>();
                        component2.onLeft = this.btn_sign_repair;
                        if (this.btn_sign.activeSelf)
                        {
                            component2.onRight = this.btn_sign;
                            UICamera.hoveredObject = this.btn_sign;
                        }
                        else
                        {
                            UICamera.hoveredObject = this.btn_sign_vip_pay; 
                        }
                    }
                    else if (this.go_vip.activeSelf && this.btn_sign_vip.activeSelf)
                    {
                        component.onRight = this.btn_sign_vip;
                        FocusableKeyNavigation component3 = this.btn_sign_vip.GetComponent<FocusableKeyNavigation>();
                        component3.onLeft = this.btn_sign_repair;
                        UICamera.hoveredObject = this.btn_sign_vip;
                    }
                    else
                    {
                        UICamera.hoveredObject = this.btn_sign_repair;
                    }
                }
                else
                {
                    // With no patch chance or no patch items, the repair button first links only
                    // to itself. The checks below may add a right neighbour.
                    FocusableKeyNavigation component4 = this.btn_sign_repair.GetComponent<FocusableKeyNavigation>();
                    component4.onLeft = this.btn_sign_repair;
                    component4.onRight = this.btn_sign_repair;
                    component4.onUp = this.btn_sign_repair;
                    component4.onDown = this.btn_sign_repair;

                    // The rich panel is checked first here, while the branch with patches checks
                    // the normal panel first.
                    if (this.go_vip.activeSelf && this.btn_sign_vip.activeSelf)
                    {

                        component4.onRight = this.btn_sign_vip;
                        FocusableKeyNavigation component5 = this.btn_sign_vip.GetComponent<FocusableKeyNavigation>();
                        component5.onLeft = this.btn_sign_repair;
                        UICamera.hoveredObject = this.btn_sign_vip;
                    }
                    else if (this.btn_sign_repair.activeSelf && this.go_normal.activeSelf && this.btn_sign_vip_pay.activeSelf && this.btn_sign.activeSelf)
                    {
                        component4.onRight = this.btn_sign_vip_pay;
                        UICamera.hoveredObject = this.btn_sign;
                    }
                    else if (this.btn_sign_repair.activeSelf && this.go_normal.activeSelf && this.btn_sign_vip_pay.activeSelf)
                    {
                        component4.onRight = this.btn_sign_vip_pay;
                        UICamera.hoveredObject = this.btn_sign_repair;
                    }
                    else if (this.btn_sign_repair.activeSelf)
                    {
                        UICamera.hoveredObject = this.btn_sign_repair;
                    }
                    else
                    {
                        UICamera.hoveredObject = this.btn_close;
                    }
                }
                // With no patch items left the repair button is hidden and a notice shown instead,
                // after focus above may already point at it.
                if (patch_number == 0)
                {
                    this.label_repair_less.gameObject.SetActive(true);
                    this.label_repair.gameObject.SetActive(false);
                    this.btn_sign_repair.SetActive(false);
                    this.label_repair_less.text = this.imp.GetText("RepaireLess");
                }
                else
                {
                    this.label_repair.gameObject.SetActive(true);
                    this.label_repair_less.gameObject.SetActive(false);
                    this.label_repair.text = patch_number.ToString();
                    this.label_repair_title.text = this.imp.GetText("RepaireTitle");
                }
            }
            else
            {
                // Non-vip players see only the request button. Both repair labels are hidden, and
                // label_repair_title keeps whatever text it had.
                this.label_repair_less.gameObject.SetActive(false);
                this.btn_sign_repair_req.SetActive(true);
                this.btn_sign_repair.SetActive(false);
                this.label_repair.gameObject.SetActive(false);
            }
            // When nothing else is visible, focus falls back to close so the gamepad always has a
            // target.
            if (!this.go_vip.activeSelf && !this.go_normal.activeSelf && !this.btn_sign_repair_req.activeSelf && !this.btn_sign_repair.activeSelf)
            {
                UICamera.hoveredObject = this.btn_close;
            }
        }
        /// <summary>
        /// pos is one-based, matching SetBouns; 0 or a value past the last card throws.
        /// </summary>
        public void SignedNormal(int pos, bool repair)
        {
            // Example: pos 5 marks day_bouns[4], the card for day 5.
            this.day_bouns[pos - 1].SetSinged(true);
            // A repair marks an earlier day only; today's sign panels stay as they are.
            if (repair)
            {
                return;
            }
            // A normal sign hides both sign panels and shows the signed label. Focus is not moved
            // here.
            this.go_vip.SetActive(false);
            this.go_normal.SetActive(false);
            this.SignedLabelActive(true);
        }
        /// <summary>
        /// Polls the back key every frame; a press goes through OnDismiss, so it is ignored while a
        /// message box is up.
        /// </summary>
        public override void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                this.OnDismiss();
            }
        }
        public override void OnDismiss()
        {
            // The back key is ignored while a message box is shown, for the same reason.
            if (GlobalUI.instance.com.isMessageBoxShown())
            {
                return;
            }
            this.OnCloseClick(null);
        }
        /// <summary>
        /// The four text arguments are shown as given. type is turned into an icon key by GetKey,
        /// so an unknown type passes an empty key to SetSprite.
        /// </summary>
        public void UpdateBouns(string signed_data, string type, string curr_bouns, string rich_bouns, string rich_bouns_diamond)
        {
            this.label_cumulative_signed.text = signed_data;
            AtlasDictionary.SetSprite(this.sprite_bouns, this.GetKey(type));
            this.label_cumulative_bouns.text = curr_bouns;
            this.label_cumulative_bouns_vip.text = rich_bouns;
            this.label_cumulative_bouns_vip_diamond.text = rich_bouns_diamond;
        }
        /// <summary>
        /// Maps a reward type to its icon sprite key; an unknown or null type logs and returns an
        /// empty key.
        /// </summary>
        public string GetKey(string type)
        {
            // Matching is exact and case-sensitive; any other spelling falls through to the log
            // and the empty key.
            if (type != null)
            {
                if (type == "rmb")
                {
                    return "icon_diamond_attention";
                }
                if (type == "coupon")
                {
                    return "icon_coupon_attention";
                }
                if (type == "money")
                {
                    return "icon_coin_attention";
                }
            }
            Debug.Log("Out Of Type Bouns:" + type);
            return string.Empty;
        }
    }
}
