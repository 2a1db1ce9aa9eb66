/*
 * Dialog view for playing on a phone, with a single close button that gets hover focus on start.
 * It also serves as a request callback. On a successful across-token response, it deserializes the
 * entry, replaces the token with the current account token, reserializes it and logs the user id
 * and the length. Close raises an event only after the open animation ends and restores saved
 * focus, and OnDismiss takes the same path.
 */
using UnityEngine;
using System;
using com.brabenor.account;
using com.brabenor.commonality.protocol;
using com.brabenor.tool;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class PlayOnPhoneView : BaseDialogUIView, RequestCallback
    {
        public enum Event
        {
            Close,
        }

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        private IUIUtil imp;

        public static GameObject lastFocusGameObject;

        private int _width = 420;
        private int _height = 420;

        private void Start()
        {
            UICamera.hoveredObject = btn_close;
            UITool.RegistClickFun(btn_close, OnClose);
        }

        public void onSuccess(int type, string json)
        {
            Debug.Log("request onsuccess:" + type);

            // Responses of any other type are logged and otherwise ignored.
            if (type == KOWebRequest.TYPE_GET_ACROSSTOKEN)
            {
                AccrossTokenEntry tokenEntry = KOWebRequest.Deserialize<AccrossTokenEntry>(json);
                // The token in the server's entry is overwritten with the local account token
                // before the entry is reserialized.
                tokenEntry.token = AccountManager.token;


                string entryjson = KOWebRequest.Serialize(tokenEntry);

                Debug.Log("request onsuccess: userid:" + tokenEntry.userid);
                // Only the length of the JSON is logged, not its contents, which now carry the
                // token.
                Debug.Log("request onsuccess: entryjson length:" + (entryjson != null ? entryjson.Length : 0));
            }
        }

       

        public void onFailed(int type, int status, string message)
        {
            Debug.Log("request onFailed:type:" + type + " message:" + message);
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

       

        public void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent(Event.Close);

                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }

            
        }

        /// <summary>
        /// Sound and the open animation start first, and the object is then activated only if it
        /// was inactive.
        /// </summary>
        public void Show()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            anim_ctl.Play(true, false);

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        public override void OnDismiss()
        {
            // OnClose does not use its argument, so null is passed; a dismissal is still ignored
            // while the animation plays.
            OnClose(null);
        }
    }
}
