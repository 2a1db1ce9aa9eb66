/*
 * Connects the TV account QR dialog to the commonality manager. The constructor registers
 * GetTVAccountEvent as the view's event delegate, so the view's Close event hides this
 * controller's view, closes the action through the manager's UI util and plays a closing sound.
 * PlayAnim plays an opening sound, then starts the view's own animation.
 */
using System;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// Controller for the TV account QR dialog; closing releases the GetTVAccount action.
    /// </summary>
    [System.Serializable]
    public class GetTVAccountController : UIControllerM<GetTVAccontView, UICommonality>
    {
        PayloadGameInfo.ExtConfig ext_config;

        public GetTVAccountController(GetTVAccontView view, UICommonality manager) : base(view, manager)
        {
            view.SetEventDelegate<GetTVAccontView.Event>(GetTVAccountEvent);
        }

        void GetTVAccountEvent(GetTVAccontView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                // Close is the only event handled; any other value from the view falls through the
                // switch with no effect.
                case GetTVAccontView.Event.Close:
                    Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.GetTVAccount);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
            }
        }


        public void PlayAnim()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            GetView().PlayAnim();
        }

        /// <summary>
        /// Only stores ext_config here; nothing is passed to the view.
        /// </summary>
        public void SetValidTime(PayloadGameInfo.ExtConfig ext_config, bool anim)
        {
            this.ext_config = ext_config;
        }
    }
}
