/*
 * Controller for the contact-us dialog. On Close it first plays the view's closing animation, and
 * after a 0.5 second timer it hides the view, reports the ContactUs action closed and plays a
 * sound. PlayAnim plays a sound and then the opening animation, and SetValidTime only stores the
 * config.
 */
using UnityEngine;
using System;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class ShowContactUSController : UIControllerM<ShowContactUSView, UICommonality>
    {
        PayloadGameInfo.ExtConfig ext_config;
        

        public ShowContactUSController(ShowContactUSView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<ShowContactUSView.Event>(ShowContactEvent);
        }

        private void ShowContactEvent(ShowContactUSView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case ShowContactUSView.Event.Close:
                    {
                        PlayBack();
                        // The 0.5 s delay lets the reverse animation run before the view is
                        // hidden; hiding at once would cut it short.
                        Slg<TimerMgr>.Instance.AddTimer(0.5f, () =>
                        {
                            Hide();
                            GetManager().GetUIUtil().Close(CommonalityAction.ContactUs);
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                        });
                        
                    }
                    break;
            }
        }

        public void PlayAnim()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            GetView().PlayAnim();
        }

        /// <summary>
        /// 显示联系我们的校验时间
        /// </summary>
        /// <param name="ext_config"></param>
        public void SetValidTime(PayloadGameInfo.ExtConfig ext_config, bool anim)
        {
            // The config is only stored, and nothing is shown from it here.
            this.ext_config = ext_config;
        }


        public void PlayBack()
        {
            GetView().PlayBack();
        }
    }
}
