/*
 * View that fetches a notice from the server and displays it as a remote image. Show is overridden
 * to send a request to the notice URL, with this view as the callback. onSuccess reads the first
 * entry of the JSON "data" list, and only when that entry holds an image URL and a non-zero
 * cmdType does LoadNoticeData set up the buttons, activate the panel with its open animation and
 * start a coroutine that downloads the image into mImage. Close, Jump and the back key raise
 * events to the controller, and closing restores the hover focus saved in the static
 * lastFocusGameObject.
 */
using UnityEngine;
using System.Collections;
using System;
using MiniJSON;
using System.Collections.Generic;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class NoticePanelView : UIViewM, RequestCallback
    {
        public enum Event
        {
            Close,
            Jump
        }

        [SerializeField]
        private GameObject btn_jump;

        [SerializeField]
        private GameObject btn_close;

        public UITexture mImage;
        public Texture qimage;
        [SerializeField]
        private UIPlayAnimationController anim_ctl;
        private IUIUtil imp;
        /// <summary>
        /// Static and shared by every instance; when it is non-null it becomes the hovered object
        /// on close and is then cleared, so focus is restored only once.
        /// </summary>
        public static GameObject lastFocusGameObject;

        /// <summary>
        /// Holds "1" when the jump button should be visible and "0" otherwise; onSuccess sets it
        /// from cmdType and LoadNoticeData sets it again from its argument.
        /// </summary>
        private string btn_flag= "0";

    

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_jump, OnJump);
            UITool.RegistClickFun(btn_close, OnClose);
        }

        public void OnJump(GameObject go)
        {
            // Clicks are ignored while the open animation is still playing.
            if(!anim_ctl.Playing())
            {
                CallEvent(Event.Jump);
            }
            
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

        // Update is called once per frame
        void Update()
        {
            // The back key skips the animation check that the close button uses, so it can close
            // the panel mid-animation.
            if (GamePadUtils.IsBackKeyDown())
            {
                CallEvent(Event.Close);

                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }
        }

        public void closeBox()
        {

            OnClose(btn_close);
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;    
        }

        internal void PlayAnim(string json)
        {

        }

        public override void Show()
        {
         // No base Show is called here; the panel becomes active only later through LoadNoticeData
         // and ShowNotice, after a usable response arrives.
         KOWebRequest.instance.requestKoServer(KOWebRequest.TEST_NOTICE_URL, new Dictionary<string, string>(), this);

        }

        public void onSuccess(int type, string json)
        {
            string image_url = string.Empty;
            int cmdtype = 0;

            Dictionary<string, object> jsonObj = Json.Deserialize(json) as Dictionary<string, object>;

            if (jsonObj.ContainsKey("data"))
            {
                // Only the first element of the data list is used, and any later entries are
                // ignored.
                List<object> dataList = jsonObj["data"] as List<object>;

                if (dataList != null && dataList.Count > 0)
                {
                    Dictionary<string, object> codedict = dataList[0] as Dictionary<string, object>;
            

                    if (codedict.ContainsKey("imagesUrl"))
                    {
                        image_url = (string)codedict["imagesUrl"];
                    }


                    if (codedict.ContainsKey("cmdType"))
                    {
                        cmdtype = Convert.ToInt32(codedict["cmdType"]);
                    }

                    // Example: cmdType 7 sets the flag to "1" and shows the jump button, while
                    // cmdType 3 sets "0" and hides it.
                    if(cmdtype==7)
                    {
                        btn_flag = "1";
                    }
                    else
                    {
                        btn_flag = "0";
                    }



                    // Both an image URL and a non-zero cmdType are required; a missing cmdType key
                    // leaves cmdtype at 0, so nothing is shown.
                    if (image_url != string.Empty && cmdtype != 0)
                    {
                        LoadNoticeData(image_url,btn_flag);
                    }
                }

            }
        }


        public void onFailed(int type, int status, string message)
        {
            Debug.Log("request onFailed:type:" + type + " message:" + message);
        }

        public void LoadNoticeData(string image_url, string btn_isflag)
        {



            if (qimage != null)
            {
                // The previously downloaded texture is destroyed before a new download replaces it
                // in qimage.
                GameObject.Destroy(qimage);
            }

            btn_flag = btn_isflag;

            if ("1".Equals(btn_flag))
            {
                btn_jump.SetActive(true);
            }
            else
            {
                // With no jump button, hover goes to close and close's down-navigation points at
                // itself, so pressing down stays on close.
                UICamera.hoveredObject = btn_close.gameObject;

                FocusableKeyNavigation btn_close_down = btn_close.GetComponent<FocusableKeyNavigation>();
                btn_close_down.onDown = btn_close.gameObject;

                btn_jump.SetActive(false);

            }
            // The panel animates in at once, and the image is assigned later when the download
            // coroutine calls back.
            ShowNotice();
            StartCoroutine(DownloadImage(image_url, (obj) =>
            {
                qimage = obj.texture;
                mImage.mainTexture = qimage;

            }));

        }

        /// <summary>
        /// 展示活动公告
        /// </summary>
        public void ShowNotice()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);

            anim_ctl.Play(true, false);

        }



        /// <summary>
        /// 利用WWW类加载一张远程图片
        /// </summary>
        /// <param name="url">图片url</param>
        /// <param name="callBack">回调函数</param>
        /// <returns></returns>
        public IEnumerator DownloadImage(string url, Action<WWW> callBack)
        {
            WWW www = new WWW(url);
            yield return www;

            // On a download error the callback is skipped, and mImage keeps whatever texture it
            // had.
            if (www.error != null)
            {
                yield break;
            }
            else
            {
                if (callBack != null)
                {
                    callBack(www);
                }
            }
        }
    }
}
