/*
 * In-game settings menu that opens and closes with animations and forwards button clicks to
 * callbacks given in RegistCommonality. curr_state moves from CloseIng to OpenStart when OpenView
 * starts the open animation, and to OpenIng at OpenAnimEnd. It then moves to CloseStart in
 * CloseView and back to CloseIng at CloseAnimEnd. Open and close requests are ignored unless the
 * state is settled. The end handlers also switch which toggle button is visible and report true or
 * false to the animation-end callback. RegistCommonality must run first, as it stores the
 * callbacks, wires the buttons and sets the closed state.
 */
using com.brabenor.commonality;
using UnityEngine;
using System;

namespace com.brabenor.ui
{
    [Serializable]
    public class GameSettingUIView : UIView
    {
        [SerializeField]
        private GameObject btn_open_setting;

        /// <summary>
        /// CloseIng also stands for fully closed and OpenIng for fully open; the Start values mark
        /// an animation in progress.
        /// </summary>
        public enum SettingState
        {
            OpenStart,OpenIng,CloseStart,CloseIng
        }

        [SerializeField]
        private GameObject btn_close_setting;

        [SerializeField]
        private GameObject btn_back;

        [SerializeField]
        private GameObject btn_money;

        [SerializeField]
        private GameObject btn_getcoin;

        [SerializeField]
        private GameObject btn_turret;

        [SerializeField]
        private GameObject btn_help;

        [SerializeField]
        private GameObject btn_trumpet;

        [SerializeField]
        private GameObject trumpet_go;

        [SerializeField]
        private UIPlayAnimation open_anim;

        [SerializeField]
        private UIPlayAnimation close_anim;

        private Action<CommonalityAction> com_fun;

        private Action<GameUIBtnType> btn_option_fun;
        private Action<bool> play_anim_end_fun;

        private BoxCollider2D open_box;
        private BoxCollider2D close_box;

        private SettingState curr_state;

        internal void RegistCommonality(Action<CommonalityAction> fun, Action<GameUIBtnType> back_fun
            , Action<bool> play_anim_end_fun)
        {
            this.com_fun = fun;
            this.btn_option_fun = back_fun;
            this.play_anim_end_fun = play_anim_end_fun;

            UITool.RegistClickFun(btn_open_setting, OpenSetting);
            UITool.RegistClickFun(btn_close_setting,CloseSetting);
            UITool.RegistClickFun(btn_back,BackMenu);
            UITool.RegistClickFun(btn_money,OnMoeny);
            UITool.RegistClickFun(btn_getcoin,OnGetCoin);
            UITool.RegistClickFun(btn_turret,OnTurret);
            UITool.RegistClickFun(btn_help,OnHelp);
            UITool.RegistClickFun(btn_trumpet, OnTrumpet);

            open_box = btn_open_setting.GetComponent<BoxCollider2D>();
            close_box = btn_close_setting.GetComponent<BoxCollider2D>();

            SetOpenBoxEnabled(true);
            SetCloseBoxEnabled(false);

            SettingOpenBtnActive(true);
            SettingCloseBtnActive(false);

            // Starts in the closed state, matching the layout just set: open toggle shown, menu
            // buttons hidden.
            this.curr_state = SettingState.CloseIng;
        }

        private void SettingOpenBtnActive(bool active)
        {
            if (btn_open_setting)
            {
                btn_open_setting.SetActive(active);
            }
        }

        /// <summary>
        /// Shows or hides the close toggle, back, money and help buttons and trumpet_go together;
        /// btn_getcoin, btn_turret and btn_trumpet are not toggled here.
        /// </summary>
        private void SettingCloseBtnActive(bool active)
        {
            if(btn_close_setting)
            {
                btn_close_setting.SetActive(active);
            }

            if (btn_back)
            {
                btn_back.SetActive(active);
            }

            if (btn_money)
            {
                btn_money.SetActive(active);
            }

            if (btn_help)
            {
                btn_help.SetActive(active);
            }

            if (trumpet_go)
            {
                trumpet_go.SetActive(active);
            }
        }

        /// <summary>
        /// The menu counts as shown when the back button is active, and SettingCloseBtnActive keeps
        /// the back button in step with the menu.
        /// </summary>
        public bool isMenuShown()
        {
            if (btn_back.activeSelf)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the open toggle's GameObject active or inactive.
        /// </summary>
        private void SetOpenBoxEnabled(bool enabled)
        {
            btn_open_setting.SetActive(enabled);
        }

        private void SetCloseBoxEnabled(bool enabled)
        {
            btn_close_setting.SetActive(enabled);
        }

        public void CloseView()
        {
            // Only a fully open menu can start closing. Both toggles are hidden until CloseAnimEnd
            // brings the open toggle back.
            if (curr_state == SettingState.OpenIng)
            {
                curr_state = SettingState.CloseStart;
                // resetOnPlay makes the close animation start from its beginning each time.
                close_anim.resetOnPlay = true;
                close_anim.Play(true);

                SetOpenBoxEnabled(false);

                SetCloseBoxEnabled(false);
            }
        }

        internal bool OpenView()
        {
            // Returns false unless the menu is fully closed, so the caller can tell whether
            // opening began. The open toggle hides and the close toggle and menu buttons show at
            // once, but a close is still refused until OpenAnimEnd.
            if (curr_state == SettingState.CloseIng)
            {
                curr_state = SettingState.OpenStart;
                open_anim.Play(true);

               SettingOpenBtnActive(false);

                SettingCloseBtnActive(true);
                return true;
            }

            return false;
        }

        public void OpenMenu()
        {
            // Uses the same state check as a click, then points key navigation at the close
            // toggle.
            this.OpenSetting(btn_open_setting);
            UICamera.hoveredObject = btn_close_setting;

            FocusableKeyNavigation close_nav = btn_close_setting.GetComponent<FocusableKeyNavigation>();
            close_nav.startsSelected = true;
        }

        public void CloseMenu()
        {
            // Closes only from the fully open state, but focus moves back to the open toggle in
            // either case.
            if(curr_state == SettingState.OpenIng)
            {
                this.CloseSetting(this.btn_close_setting);
            }
            UICamera.hoveredObject = btn_open_setting;

            FocusableKeyNavigation close_nav = btn_close_setting.GetComponent<FocusableKeyNavigation>();
            close_nav.startsSelected = false;
        }

        public GameObject getOpenView()
        {
            return btn_open_setting;
        }

        public GameObject getCloseView()
        {
            return btn_close_setting;
        }

        private void OpenSetting(GameObject go)
        {
            // Nothing is animated here; OpenSettingView is only passed to the button callback.
            if (curr_state == SettingState.CloseIng)
            {
                btn_option_fun(GameUIBtnType.OpenSettingView);
            }
        }

        private void CloseSetting(GameObject go)
        {
            if(curr_state == SettingState.OpenIng)
            {
                // CloseView runs before the callback, so curr_state is already CloseStart when the
                // owner receives CloseSettingView.
                this.CloseView();
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
                btn_option_fun(GameUIBtnType.CloseSettingView);
            }
        }

        private void BackMenu(GameObject go)
        {
            btn_option_fun(GameUIBtnType.BACK_MENU);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Menu_Back);
        }

        private void OnGetCoin(GameObject go)
        {
            // Unlike OnMoeny, this also marks GlobalUI as playing a game; both send Sync_Money and
            // record the clicked button for the store view.
            GlobalUI.instance.isPlayingGame = true;
            com_fun(CommonalityAction.Sync_Money);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Store);
            com.brabenor.commonality.inter.StoreUIView.lastFousObj = go;
        }

        private void OnMoeny(GameObject go)
        {
            com_fun(CommonalityAction.Sync_Money);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Menu_Store);
            com.brabenor.commonality.inter.StoreUIView.lastFousObj = go;
        }

        private void OnTurret(GameObject go)
        {
            com_fun(CommonalityAction.Turret);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Turret);
            com.brabenor.commonality.inter.TurretRankUIView.lastFocusGameObject = go;
        }

        private void OnHelp(GameObject go)
        {
            // The help request goes through only while the menu is fully open, but the analytics
            // event and the focus object are recorded in any state.
            if(curr_state == SettingState.OpenIng)
            {
                btn_option_fun(GameUIBtnType.SHOW_HELP);
            }
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Menu_Help);
            fish.ui.HelpUIViewM.lastFocusGameObject = go;
        }

        private void OnTrumpet(GameObject go)
        {
            GlobalUI.instance.ShowTrumpet(null);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Menu_Trumpet);
            fish.ui.TrumpetUIView.lastFocusGameObject = go;
        }

        internal SettingState CurrAnimationState
        {
            get
            {
                return curr_state;
            }
        }

        /// <summary>
        /// Sets the settled open state, which is what lets CloseView and CloseSetting act, and
        /// reports true to the end callback.
        /// </summary>
        public void OpenAnimEnd()
        {
            this.curr_state = SettingState.OpenIng;
            SetCloseBoxEnabled(true);

            this.play_anim_end_fun(true);
        }

        /// <summary>
        /// Restores the closed layout and state so that OpenView and OpenSetting accept requests
        /// again, and reports false to the end callback.
        /// </summary>
        public void CloseAnimEnd()
        {
            this.curr_state = SettingState.CloseIng;
            SettingOpenBtnActive(true);
            SetOpenBoxEnabled(true);

            SettingCloseBtnActive(false);

            this.play_anim_end_fun(false);
        }
    }
}
