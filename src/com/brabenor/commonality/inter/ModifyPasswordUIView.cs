/*
 * Password-change dialog view. Start wires the close and apply buttons. Apply forwards both typed
 * strings through CallEvent, while close hides the view itself and plays a sound without raising
 * any event. ResponseModifyPassword clears both fields and hides the view, so the next opening
 * starts empty.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class ModifyPasswordUIView : UIViewM
    {
        public enum Event
        {
            Close,
            ModifyPassword,
        }

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UIInput input_password;

        [SerializeField]
        private UIInput input_password_confirm;

        [SerializeField]
        private GameObject btn_apply;

        private IUIUtil imp;

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_close, OnClose);
            UITool.RegistClickFun(btn_apply, OnApply);
            UITool.SetUIInput(input_password);
            UITool.SetUIInput(input_password_confirm);
        }

        private void OnApply(GameObject go)
        {
            // Both values are passed as event arguments in order (password, then confirmation),
            // and no comparison or emptiness check happens here.
            string p = input_password.value;
            string p1 = input_password_confirm.value;

            CallEvent(Event.ModifyPassword, p,p1);
        }

        private void OnClose(GameObject go)
        {
            // Close hides locally and raises no event, so listeners of Event.Close are not
            // notified on this path.
            Hide();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,40);
        }

        // Update is called once per frame
        void Update()
        {
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        internal void ResponseModifyPassword()
        {
            // The fields are cleared before Hide so that neither one still holds the typed
            // password the next time the dialog is shown.
            input_password.value = string.Empty;
            input_password_confirm.value = string.Empty;

            Hide();
        }
    }
}
