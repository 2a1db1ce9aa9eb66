/*
 * Shows the VIP purchase dialog and raises events that its controller handles through the
 * registered delegate. BindCommonality must run before SetValidTime, because that method reads
 * every localized string through imp. SetValidTime fills the price, expiry and selection labels
 * and switches panels. OnBuy raises Buy with the chosen plan. OnClose and OnDismiss raise Close
 * only while no animation plays. ResponseBuyGuizu refreshes the labels with the tween and hides
 * the view.
 */
using System;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    using UnityEngine;
    using com.brabenor.commonality.protocol;

    /// <summary>
    /// VIP purchase view; the open and renew panels are chosen by whether e8_rich is 0.
    /// </summary>
    [System.Serializable]
    public class GuizuBuyUIView : BaseDialogUIView
    {
        [SerializeField]
        GameObject btn_buy;
        [SerializeField]
        GameObject btn_close;

        [SerializeField]
        UILabel rich_select_label;
        [SerializeField]
        UILabel validtime_label;
        [SerializeField]
        UILabel price_label_1;
        [SerializeField]
        UILabel price_label_3;

        [SerializeField]
        UIPlayAnimationController anim_ctl;
        [SerializeField]
        UIToggle toggle1;
        [SerializeField]
        UIToggle toggle2;
        [SerializeField]
        GameObject go_open;
        [SerializeField]
        GameObject go_renew;
        [SerializeField]
        TweenColor tween_label;
        private IUIUtil imp;
        /// <summary>
        /// Static and public, so another view, such as the timed gift view, can store focus here
        /// before this dialog opens; OnClose restores hover focus to it and then clears it.
        /// </summary>
        public static GameObject lastFocusGameObject;
        public enum Event
        {
            Close = 0,
            Buy = 1,
        }


        public GuizuBuyUIView()
        {

        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        void Awake()
        {

        }

        public void PlayAnim()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            anim_ctl.Play(true, false);
        }

        /// <summary>
        /// Literal \n in localized text is turned into real line breaks before formatting in the
        /// price.
        /// </summary>
        public void SetValidTime(PayloadGameInfo.ExtConfig ext_config, bool anim)
        {
            // Each localized text needs a {0} placeholder for the price; a placeholder index above
            // 0 would make string.Format throw, since only one argument is passed.
            price_label_1.text = string.Format(imp.GetText("Rich_Open_1").Replace("\\n", "\n"), ext_config.e8_rich1_price.ToString());
            price_label_3.text = string.Format(imp.GetText("Rich_Open_3").Replace("\\n", "\n"), ext_config.e8_rich3_price.ToString());

            // Members see the due value followed by the RichDue text; non-members see RichNotOpen.
            validtime_label.text = (ext_config.e8_rich == 0 ? imp.GetText("RichNotOpen") : ext_config.e8_rich_due + imp.GetText("RichDue"));
            rich_select_label.text = imp.GetText("RichSelect");

            go_open.SetActive(ext_config.e8_rich == 0);
            go_renew.SetActive(!(ext_config.e8_rich == 0));
            // The tween is reset before it plays forward, so each animated refresh replays the
            // colour change from its start instead of continuing a tween already running.
            if (anim)
            {
                tween_label.ResetToBeginning();
                tween_label.PlayForward();
            }
        }

        void Start()
        {
            UITool.RegistClickFun(btn_close, OnClose);
            UITool.RegistClickFun(btn_buy, OnBuy);
        }

        void OnClose(GameObject go)
        {
            // Close clicks and back-key dismissals made during the opening animation are dropped,
            // not queued.
            if (anim_ctl.Playing() == false)
            {
                CallEvent(Event.Close);
                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }
        }
        public override void OnDismiss()
        {
            // OnClose never reads its argument, so passing null here is enough.
            this.OnClose(null);
        }
        /// <summary>
        /// Toggle 1 selects the 1-unit plan; any other state sends 3.
        /// </summary>
        void OnBuy(GameObject go)
        {
            if (toggle1.value == true)
            {
                CallEvent(Event.Buy, 1);
            }
            else
            {
                CallEvent(Event.Buy, 3);
            }

        }
        internal void ResponseBuyGuizu(PayloadGameInfo.ExtConfig ext_config)
        {
            this.SetValidTime(ext_config, true);
            // Hides the view directly without raising Close, so the focus saved in
            // lastFocusGameObject is not restored on this path.
            this.Hide();
        }
    }
}
