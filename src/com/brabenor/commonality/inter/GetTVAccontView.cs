/*
 * Dialog that shows a QR code for the signed-in account. Each Show activates the object and calls
 * Makecode, which reads the stored user JSON and sends the user id and token to the across-token
 * endpoint, with this view as the RequestCallback. When onSuccess receives the across-token
 * response, the entry is encoded into a 420 by 420 QR texture and placed on mImage. Closing
 * restores the hover focus saved in the static lastFocusGameObject and clears it, so the opener
 * must set it beforehand if focus should return.
 */
using System;
using System.Collections.Generic;
using com.brabenor.account;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class GetTVAccontView : BaseDialogUIView , RequestCallback
    {
        [SerializeField]
        GameObject btn_close;
        [SerializeField]
        UIPlayAnimationController anim_ctl;

        public UITexture mImage;
        public Texture qrCodeImage;
        private IUIUtil imp;
        public enum Event
        {
            Close = 0,
        }

        /// <summary>
        /// Static, so it is shared by every instance; set by whoever opened the dialog and cleared
        /// on close.
        /// </summary>
        public static GameObject lastFocusGameObject;

        /// <summary>
        /// For the across-token response, the server entry is encoded as the server issued it.
        /// </summary>
        public void onSuccess(int type, string json)
        {

               Debug.Log("request onsuccess:" + type);
               
               if(type == KOWebRequest.TYPE_GET_ACROSSTOKEN)
               {
                    // The entry is re-serialized rather than passing json directly, and the same
                    // string is given both as the content and as the last argument of Encode.
                    AccrossTokenEntry ac = KOWebRequest.Deserialize<AccrossTokenEntry>(json);
                    string entryjson =  KOWebRequest.Serialize<AccrossTokenEntry>(ac);
                    Debug.Log("request onsuccess: userid:"+ ac.userid);
                    // _width is used for both dimensions, so the code is always square.
                    qrCodeImage = Antares.QRCode.QRCodeProcessor.Encode(entryjson,_width,_width,Antares.QRCode.ErrorCorrectionLevel.H, entryjson);
                    mImage.mainTexture = qrCodeImage;
               }
        }

        public void onFailed(int type, int status, string message)
        {
               Debug.Log("request onFailed:type:"+ type + " message:"+ message);
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }
        void Awake()
        {
            // Replaces any mImage set in the inspector with the UITexture on the scene object
            // named QRCode, so that object must exist when the dialog awakes.
            mImage = GameObject.Find("QRCode").GetComponent<UITexture>();
        }

        public void PlayAnim()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            anim_ctl.Play(true, false);
        }
        void Start()
        {
            UICamera.hoveredObject = btn_close;
            UITool.RegistClickFun(btn_close, OnClose);
        }
        public void OnClose(GameObject go)
        {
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
        public void Show()
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            Makecode();

        }
        public override void OnDismiss()
        {
            // Back key handling from BaseDialogUIView goes through OnClose, so the animation check
            // and focus restore apply here too.
            this.OnClose(null);
        }
        public void Makecode()
        {
            // The previous texture is destroyed before a new one is requested; mImage may still
            // reference it until the response sets the new one.
            if (qrCodeImage != null)
            {
                GameObject.Destroy(qrCodeImage);
            }

            MatchVSUser u = getUseridAndToken();
            // With no stored user JSON no request is sent.
            if (u == null)
            {
                return;
            }
            Dictionary<string, string> parms = new Dictionary<string, string>();

            parms.Add("userid", u.userID+"");
            parms.Add("token", u.token);

            Debug.Log("Makecode req:" + parms.ToString());
            KOWebRequest.instance.requestServer(KOWebRequest.TYPE_GET_ACROSSTOKEN, KOWebRequest.GET_ACROSS_TOKEN_URL, parms, this);
        }
        private int _width = 420;
        private int _height = 420;
        private MatchVSUser getUseridAndToken()
        {
            string jsonStr = AccountManager.matchVSUserJson;
            if(jsonStr.Equals(string.Empty))
            {
                return null;
            }
            return KOWebRequest.Deserialize<MatchVSUser>(jsonStr);
        }
    }
}
