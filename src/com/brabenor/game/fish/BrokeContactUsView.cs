/*
 * A dismissable popup whose showing depends on a static flag set from the player's VIP type.
 * ShowView opens it with an animation and Close hides it, and neither acts while that animation is
 * still playing.
 */
using com.brabenor.commonality;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;
using com.brabenor.ui;
using UnityEngine;
namespace com.brabenor.game.fish
{
    public class BrokeContactUsView : UIViewM
    {
        /// <summary>
        /// Static, so the VIP setting is shared by every instance; false until
        /// setIsShowBrokeContactUs runs.
        /// </summary>
        static bool isShowBrokeContactView = false;

        [SerializeField]
        private GameObject close;
        [SerializeField]
        private UIPlayAnimationController ctl;

        public void Init()
        {
            UITool.RegistClickFun(close, Close);
            this.Hide();
        }
        public void setIsShowBrokeContactUs(VIPType type)
        {
            // Only VIPType.Default suppresses the popup; every other value, including unlisted
            // ones, enables it.
            switch (type)
            {
                case VIPType.Default:
                    isShowBrokeContactView = false;
                    break;
                case VIPType.God_VIP:
                    isShowBrokeContactView = true;
                    break;
                case VIPType.Full:
                    isShowBrokeContactView = true;
                    break;
                default:
                    isShowBrokeContactView = true;
                    break;
            }
        }

        private void resetFocusGameObject(GameObject gameObject)
        {
            // Sets the hovered object 0.2 s later rather than at once.
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                UICamera.hoveredObject = gameObject;
            }, 0.2f));
        }

        void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                Close(close);
            }
        }

        private void Close(GameObject go)
        {
            // While the show animation plays, the view stays visible, but the close analytics
            // event is still sent.
            if (!ctl.Playing())
            {
                this.Hide();
            }
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Subsidies_Close);
        }

        public void ShowView()
        {
            Debug.LogWarning("isShowBrokeContactView:" + isShowBrokeContactView);
            if (isShowBrokeContactView && !ctl.Playing())
            {
                this.Show();
                ctl.Play(true, false);
            }
        }
    }
}
