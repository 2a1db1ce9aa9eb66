/*
 * Thin controller that forwards banker-queue commands to its view, initialising the view on
 * construction.
 */
using System;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    public class UIBaccaratBankerController : UIControllerM<UIBaccaratBankerView, UIManager>
    {
        public UIBaccaratBankerController(UIBaccaratBankerView view, UIManager ui) : base(view, ui)
        {
            view.Init();
        }

        internal void SetBankers(DataNameCoinAvatar[] queue)
        {
            // Resetting the slider to 0 first fires on_slider through the view, so RegistFun must
            // already have been called; the queue list is then rebuilt.
            GetView().SetSliderValue(0);
            GetView().SetBankers(queue);
        }

        internal void SetUserInQueue(bool p)
        {
            GetView().SetUserInQueue(p);
        }

        internal void SliderState(bool p1, String p2)
        {
            GetView().SliderState(p1,p2);
        }

        internal void RegistFun(Action<float> on_slider,Action<int> on_banker_action)
        {
            GetView().RegistFun(on_slider, on_banker_action);
        }

        internal void BaccaratBankerHint(String p)
        {
            GetView().BaccaratBankerHint(p);
        }
    }
}
