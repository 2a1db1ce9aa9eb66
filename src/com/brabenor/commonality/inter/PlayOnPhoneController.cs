/*
 * Controller for the play-on-phone dialog. Its Close event hides the view, reports the PlayOnPhone
 * action closed and plays a sound. PlayAnim plays the view's open animation and then a sound, and
 * SetValidTime only stores the extended config.
 */
using UnityEngine;
using System;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;


namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class PlayOnPhoneController : UIControllerM<PlayOnPhoneView, UICommonality>
    {
        PayloadGameInfo.ExtConfig ext_config;

        public PlayOnPhoneController(PlayOnPhoneView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<PlayOnPhoneView.Event>(OnPlayOnPhoneEvent);
        }

        private void OnPlayOnPhoneEvent(PlayOnPhoneView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case PlayOnPhoneView.Event.Close:
                    {
                        // Hiding and reporting the close both come before the sound, matching the
                        // other commonality controllers.
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.PlayOnPhone);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    }
                    break;
            }
        }

        

        public void PlayAnim()
        {
            GetView().PlayAnim();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
        }

        /// <summary>
        /// 显示手机玩家的校验时间
        /// </summary>
        /// <param name="ext_config"></param>
        public void SetValidTime(PayloadGameInfo.ExtConfig ext_config, bool anim)
        {
            // The config is only stored, and the view is not updated here.
            this.ext_config = ext_config;
        }
    }
}
