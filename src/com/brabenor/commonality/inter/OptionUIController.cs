/*
 * Controller for the options dialog. OptionChange is forwarded to the request's callback when one
 * is set. Close saves the options, hides the view, reports the Option action closed and plays a
 * sound. PlayAnim only forwards to the view.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class OptionUIController : UIControllerM<OptionUIView, UICommonality>
    {
        public OptionUIController(OptionUIView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<OptionUIView.Event>(OnOptionEvent);
        }

        private void OnOptionEvent(OptionUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case OptionUIView.Event.OptionChange:
                    {
                        ICommonalityCallback callback = GetManager().GetRequest().GetCallback();
                        // A null callback is skipped, so option changes still apply locally when
                        // no listener is registered.
                        if (callback != null)
                        {
                            callback.OnOptionChange();
                        }
                    }
                    break;
                case OptionUIView.Event.Close:
                    {
                        // Saving comes first, so the values written by the view's toggles are
                        // stored before the dialog closes.
                        GameOption.SaveOption();
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.Option);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    }
                    break;
            }
        }

        internal void PlayAnim()
        {
            GetView().PlayAnim();
        }
    }

}
