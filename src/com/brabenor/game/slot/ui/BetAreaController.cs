/*
 * Translates bet area view events into calls on the slot request object reached through
 * SlotUIManager. It also passes spin state and bet area enabling from the game side back to the
 * view.
 */
using com.brabenor.game.slot.game;
using UnityEngine;


namespace com.brabenor.game.slot.ui
{
    public class BetAreaController : com.brabenor.ui.UIControllerM<BetAreaView, SlotUIManager>
    {
        public BetAreaController(BetAreaView view, SlotUIManager manager)
            : base(view, manager)
        {
            
            // The delegate is bound in the constructor, so the view's events reach OnBetAreaEvent
            // only after the controller has been created.
            view.SetEventDelegate<BetAreaView.Event>(OnBetAreaEvent);
        }

        void OnBetAreaEvent(BetAreaView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case BetAreaView.Event.BeginSpin:                   
                    GetManager().GetRequest().ReqeustBeginSpin();
                    break;
                case BetAreaView.Event.AutoSpin:                
                   
                    // The view always sends the auto-spin flag as the first argument; a missing or
                    // non-bool argument would throw on this cast.
                    bool isAuto =(bool)objs[0];
                    GetManager().GetRequest().SetAutoSpin(isAuto);
                    break;
                case BetAreaView.Event.Defen:
                    GetManager().GetRequest().StartDefen();
                    break;


            }
        }
        public void SetSpinState(SlotState state)
        {
            GetView().SetSpinState(state);
        }
        public void LeftBetAreaEnable(bool enable)
        {
            GetView().LeftBetAreaEnable(enable);
        }
    }
}
