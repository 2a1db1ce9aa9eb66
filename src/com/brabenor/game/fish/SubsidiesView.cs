/*
 * Drives a relief popup that offers a full claim through btn1 and a bullet claim through btn2, and
 * switches its layout by a flag. Init wires btn1, btn2 and close to SendGetAll, SendGetBullet and
 * Close, fills the prompt and hides the view. SetButtonPosition then stores the flag in rich and
 * arranges the buttons, and ShowView shows the view and starts ctl's animation. Every action
 * handler checks ctl.Playing() first, so while the animation runs a click only records analytics.
 * The value of rich, 0 until it is set, decides what SendGetAll does and whether it records an
 * event.
 */
using System;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.game.fish
{
    public class SubsidiesView : UIViewM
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
        /// Layout flag from SetButtonPosition: 1 selects the single-button layout and any other
        /// value the two-button one.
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
                    // btn1 must carry a FocusableKeyNavigation component, because key_nav is used
                    // without a null check.
                    FocusableKeyNavigation key_nav = btn1.GetComponent<FocusableKeyNavigation>();
                    // Pointing onRight back at btn1 keeps right-key navigation on the only visible
                    // button.
                    key_nav.onRight = btn1;
                    key_nav.startsSelected = true;
                }
            }
            else
            {
                if (btn1)
                {
                    // Fixed two-button position of btn1, restored after a rich == 1 layout moved
                    // it to guizu_vect.
                    btn1.transform.localPosition = new Vector3(-300f, -129f, 0);    //将坐标还原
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
                        // If btn2 is missing, onRight keeps its old target, for example btn1 left
                        // there by an earlier rich == 1 call.
                        key_nav.onRight = btn2;
                    }
                    key_nav.startsSelected = true;
                }
            }
        }

        private void resetFocusGameObject(GameObject gameObject)
        {
            // Sets UICamera.hoveredObject to the given object in a callback handed to
            // DelayToInvoke with 0.2f, run as a coroutine on this component.
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                UICamera.hoveredObject = gameObject;
            }, 0.2f)); 
        }

        private void Update()
        {
            // The back key closes through the same path as the close button, so it also records
            // the close event.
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
                // An exception from the lookup, or from Trim on a null result, is caught below; a
                // warning is logged and the label keeps its current text.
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
        public void Close(GameObject go)
        {
            // While ctl's animation runs the view stays open, but the close event below is still
            // recorded.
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
        public void SendGetAll(GameObject go)
        {
            if (!ctl.Playing())
            {
                // With rich 1 this opens the Relief UI. With rich 0, or any other value such as 2,
                // it closes all boxes, opens the Guizu UI and calls the Android activity's static
                // changeToGameMode with 0.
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
                    // AndroidJavaClass reaches the Java class through Unity's Android bridge, so
                    // this branch needs an Android runtime.
                    jc.CallStatic("changeToGameMode", 0);
                }
                Hide();
            }
            // The Guizu event is recorded for rich 0 only, even when the animation blocks the
            // action; rich 1 or 2 records nothing.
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
        public void SendGetBullet(GameObject go)
        {
            // btn2 is inactive when rich is 1, so a click reaches this handler only in the
            // two-button layout.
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
            // Calls made during the animation are ignored; because the handlers also check
            // Playing, the buttons do nothing until the animation ends.
            if (!ctl.Playing())
            {
                Show();

                ctl.Play();
            }
        }
    }
}
