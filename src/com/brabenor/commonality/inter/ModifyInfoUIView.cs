/*
 * Presents the player's profile (nickname, id, avatar, sex toggles, mobile number and mail button)
 * and sends user actions to its controller as Event values through CallEvent. Apply, password and
 * close clicks are ignored while anim_ctl is playing, so input during the opening animation has no
 * effect. Avatar selection runs in a loop: clicking the icon raises AvaterEnter, the controller
 * fills view_avatar, and OnAvatarSelect writes the choice back to the icon, which OnApply reads
 * later. The mobile button bypasses the controller and opens the separate phone view through
 * UICommonality.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.account;

namespace com.brabenor.commonality.inter
{
    public class ModifyInfoUIView : UIViewM
    {
        [SerializeField]
        private GameObject go_mobile;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private UIInput input_nickname;
        [SerializeField]
        private UILabel label_user_id;
        [SerializeField]
        private UILabel label_icon_modify;
        [SerializeField]
        private SelectIcon sprite_icon;
        [SerializeField]
        private UIToggle toggle_male;
        [SerializeField]
        private UIToggle toggle_female;
        [SerializeField]
        private UILabel label_mobile;
        [SerializeField]
        private GameObject btn_mobile;
        [SerializeField]
        private GameObject go_btns_yj;
        [SerializeField]
        private GameObject go_btns_third;
        [SerializeField]
        private GameObject btn_apply;
        [SerializeField]
        private GameObject btn_password;
        [SerializeField]
        private GameObject btn_apply_third;
        [SerializeField]
        public ModifyAvatarUIView view_avatar;
        [SerializeField]
        public ModifyPasswordUIView view_password;
        [SerializeField]
        public ModifyMobileUIView view_mobile;
        /// <summary>
        /// Its Playing state gates the apply, password and close buttons.
        /// </summary>
        [SerializeField]
        private UIPlayAnimationController anim_ctl;
        [SerializeField]
        private GameObject btn_mail;
        [SerializeField]
        private GameObject go_mail_hint;

        public enum Event
        {
            Close,
            Mailbox,
            Modify,
            AvaterEnter,
        }
        private IUIUtil imp;
        /// <summary>
        /// Static focus target that is restored when the back key closes the panel, then cleared
        /// after use.
        /// </summary>
        public static GameObject lastFocusGameObject;

        /// <summary>
        /// Subviews start hidden and are shown on demand.
        /// </summary>
        private void Start()
        {
            view_avatar.Hide();
            view_password.Hide();
            view_mobile.Hide();
            UITool.RegistClickFun(btn_close, OnClose);
            UITool.RegistClickFun(btn_password, OnPassword);
            UITool.RegistClickFun(btn_apply, OnApply);
            UITool.RegistClickFun(btn_apply_third, OnApply);
            UITool.RegistClickFun(btn_mobile, OnMobileClick);
            UITool.RegistClickFun(btn_mail, OnMailClick);
            UITool.SetUIInput(input_nickname);
            input_nickname.onSubmit.Add(new EventDelegate(OnNameChange));
        }

        private void OnNameChange()
        {
        }

        private void OnMailClick(GameObject go)
        {
            CallEvent<Event>(Event.Mailbox);
        }

        private void OnMobileClick(GameObject go)
        {
            UICommonality.instance.ShowModifyPhoneView();
        }

        private void OnApply(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                string nick = input_nickname.value;
                string avatar = sprite_icon.GetAvatar();
                // Sex is 0 when the male toggle is on and 1 otherwise, matching the mapping in
                // SetAccount.
                int sex = toggle_male.value ? 0 : 1;
                CallEvent<Event>(Event.Modify, nick, avatar, sex);
                MenuUIManager.instance.select_btn.reSetFocus();

            }
           
        }

        private void OnPassword(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                view_password.Show();
            }
        }

        private void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent<Event>(Event.Close);
            }
        }

        void Update()
        {
            // The back key acts like the close button, including its animation guard. It then
            // returns focus to lastFocusGameObject if one is set.
            if (GamePadUtils.IsBackKeyDown())
            {
                OnClose(this.btn_close);
                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }
        }

        /// <summary>
        /// Must be called before the mobile subview can show its countdown text, since that text is
        /// formatted through imp.
        /// </summary>
        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
            this.view_password.BindCommonality(imp);
            this.view_mobile.BindCommonality(imp);
            label_icon_modify.text = imp.GetText("Modify_Avatar");
        }

        /// <summary>
        /// Uses Unity object truthiness, so the call is skipped when the button is unassigned or
        /// destroyed.
        /// </summary>
        internal void MailButtonActive(bool active)
        {
            if (btn_mail)
            {
                btn_mail.SetActive(active);
            }
        }

        /// <summary>
        /// is_yj_accountr chooses which of the two button groups is visible. The mail hint stays
        /// off until ResponseMailQuery reports mail.
        /// </summary>
        public void SetAccount(GameAccount account, bool is_yj_accountr,bool is_modify_nick)
        {

            input_nickname.value = account.nickname;
            label_user_id.text = account.id + "";
            if (string.IsNullOrEmpty(account.mobile))
            {
                label_mobile.gameObject.SetActive(false);
            }
            else
            {
                label_mobile.gameObject.SetActive(true);
                label_mobile.text = account.mobile;
            }
            // The icon's click callback opens the avatar picker.
            sprite_icon.SetAvatar(account.avatar, OnAvatar, true);
            toggle_male.value = account.sex == 0;
            toggle_female.value = account.sex == 1;
            if (is_yj_accountr)
            {
                go_btns_yj.SetActive(true);
                go_btns_third.SetActive(false);
            }
            else
            {
                go_btns_third.SetActive(true);
                go_btns_yj.SetActive(false);
            }
            go_mail_hint.SetActive(false);
        }

        private void OnAvatar(string obj)
        {
            CallEvent<Event>(Event.AvaterEnter);
        }

        /// <summary>
        /// Only changes the displayed icon. The account itself changes after Apply succeeds.
        /// </summary>
        public void OnAvatarSelect(string obj)
        {
            view_avatar.Hide();
            sprite_icon.SetAvatar(obj, OnAvatar, true);
        }

        internal void Init()
        {
            view_avatar.Init();
        }

        internal void PlayAnim()
        {
            Show();
            anim_ctl.Play(true, false);
        }

        internal void UpdateMobile(string p)
        {
            label_mobile.gameObject.SetActive(true);
            label_mobile.text = p;
        }

        internal void ResponseMailQuery(int p)
        {
            // The hint is shown only for a positive count.
            go_mail_hint.SetActive(p > 0);
        }

        internal void MobileActive(bool active)
        {
            if (go_mobile)
            {
                go_mobile.SetActive(active);
            }
        }
    }

}
