/*
 * Drives a relief popup with a full-claim button, a bullet-claim button and a close button, and
 * lays them out by a flag. Init must run first: it binds the three buttons to the private handlers
 * SendGetAll, SendGetBullet and Close, sets the prompt text and hides the view. SetButtonPosition
 * records the flag in rich and rearranges the buttons, and ShowView shows the view and plays ctl's
 * animation. The handlers skip their action while that animation plays, but they still send
 * analytics events. Outside Init the handlers are reached only through those click bindings and
 * through the back key in Update.
 */
using System;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.game.fish
{
    public class SubsidiesViewShield : UIViewM
    {
        [SerializeField]
        private GameObject btn1;

        [SerializeField]
        private GameObject btn2;

        [SerializeField]
        private GameObject close;

        [SerializeField]
        private UILabel prompt;

        [SerializeField]
        private UIPlayAnimationController ctl;
        
        [SerializeField]
        private Vector3 guizu_vect;

        [SerializeField]
        private Vector3 normal_vect;

        /// <summary>
        /// Stays 0 until SetButtonPosition runs; only the value 1 selects the single-button layout.
        /// </summary>
        private int rich;

        /// <summary>
        /// 初始化所有控件和按钮
        /// </summary>
        public void Init()
        {
			UITool.RegistClickFun(btn1, this.SendGetAll);
			UITool.RegistClickFun(btn2, this.SendGetBullet);
			UITool.RegistClickFun(close, this.Close);
			this.SetLabel();
			this.Hide();
		}

        public void SetButtonPosition(int rich)
        {
            this.rich = rich;
            // Logs every flag it receives, for example "SetButtonPosition:rich:1".
            Debug.LogWarning("SetButtonPosition:rich:"+ rich);
            if (rich == 1)
            {
                if (btn1)
                {
                    btn1.transform.localPosition = guizu_vect;
                }

                if (btn2)
                {
                    btn2.gameObject.SetActive(false);
                }

                if (btn1)
                {
                    // key_nav is used without a null check, so btn1 needs a FocusableKeyNavigation
                    // component.
                    FocusableKeyNavigation key_nav = btn1.GetComponent<FocusableKeyNavigation>();
                    // With btn2 inactive, right-key navigation loops back to btn1 instead of
                    // reaching a hidden button.
                    key_nav.onRight = btn1;
                    key_nav.startsSelected = true;
                }
            }
            else
            {
                if (btn1)
                {
                    // btn1's two-button position in this view; it replaces guizu_vect, which the
                    // rich == 1 layout applies.
                    btn1.transform.localPosition = new Vector3(-155f, -128f, 0);    //将坐标还原
                }

                if(btn2)
                {
                     btn2.gameObject.SetActive(true);
                }

                if (btn1)
                {
                    FocusableKeyNavigation key_nav = btn1.GetComponent<FocusableKeyNavigation>();
                    if(btn2)
                    {
                        // With no btn2, onRight keeps its previous target, which is btn1 if rich
                        // was 1 before.
                        key_nav.onRight = btn2;
                    }
                    key_nav.startsSelected = true;
                }
            }
        }

        private void resetFocusGameObject(GameObject gameObject)
        {
            // Starts a coroutine through DelayToInvoke that sets UICamera.hoveredObject to the
            // given object, with 0.2f passed as the delay.
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                UICamera.hoveredObject = gameObject;
            }, 0.2f)); 
        }

        private void Update()
        {
            // Checked every frame; the back key goes through Close with the close button, so it
            // records the same event as a click.
            if (GamePadUtils.IsBackKeyDown())
            {
                this.Close(close);
            }
        }

		/// <summary>
		/// 初始化界面内容
		/// </summary>
		private void SetLabel()
        {
            try
            {
                // If GetText throws or returns null and Trim fails, the catch logs a warning and
                // the prompt keeps its current text.
                string prompt_text = GlobalUI.instance.GetText("TryHard");
				if(prompt)
				{
					prompt.text = prompt_text.Trim();
				}
			}
            catch (Exception er)
            {
                Debug.LogWarning("Don't change config_game_ui_text.txt");
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="go">Go.</param>
        private void Close(GameObject go)
        {
            // The close event below is sent whether or not the view was hidden.
            if (!ctl.Playing())
            {
				Hide();
            }
            // 关闭补助 打洞
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Subsidies_Close);
		}

        /// <summary>
        /// 发送全部领取的命令
        /// </summary>
        /// <param name="go">Go.</param>
        private void SendGetAll(GameObject go)
        {
            if (!ctl.Playing())
            {
                // rich 1 opens the Relief UI. Any other value closes every box, opens the Guizu UI
                // and tells the Android activity to change game mode with 0.
                if (rich == 1)
                {
                    //发送领取命令
                    GlobalUI.instance.OpenCommonalityUI(com.brabenor.commonality.CommonalityAction.Relief);
                }
                else
                {
                    GlobalUI.instance.CloseAllBox();
                    // 关闭补助 破产跳转鬼厨
                    GlobalUI.instance.OpenCommonalityUI(com.brabenor.commonality.CommonalityAction.Guizu);
                    //call normal mode
                    AndroidJavaClass jc = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
                    // This static Java call needs the Android runtime behind AndroidJavaClass.
                    jc.CallStatic("changeToGameMode", 0);
                }
                // Hides after either branch, but only when the animation was idle.
                Hide();
            }
            // Only rich 0 sends the Guizu event, even when the animation blocked the claim; rich 1
            // sends no event from this handler.
            if (rich == 0)
            {
                // 关闭补助 领取鬼厨
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Subsidies_Guizu);
            }
        }

        /// <summary>
        /// 发送领取子弹的命令
        /// </summary>
        /// <param name="go">Go.</param>
        private void SendGetBullet(GameObject go)
        {
            // Opens the same Relief UI as SendGetAll with rich 1; btn2 is visible only when rich
            // is not 1.
            if (!ctl.Playing())
            {
                //发送领取命令
                GlobalUI.instance.OpenCommonalityUI(com.brabenor.commonality.CommonalityAction.Relief);
                Hide();
            }
            // 关闭补助 领取子弹
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Subsidies_Get);
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowView()
        {
            // Skipped while the animation runs, so repeated calls do not restart it; the handlers
            // stay inert until it ends.
            if (!ctl.Playing())
            {
                Show();

                ctl.Play();
            }
        }
    }
}
