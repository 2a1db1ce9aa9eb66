/*
 * Routes main-screen button events to their actions: going back to the menu through the slot
 * request object, opening the money store, global help, or the slot's own help through
 * SlotUIManager.
 */
using com.brabenor.game.slot.game;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.inter;

namespace com.brabenor.game.slot.ui
{
    public class MainUIController : UIControllerM<MainUIView, SlotUIManager>
    {
        public MainUIController(MainUIView view, SlotUIManager manager)
            : base(view, manager)
        {
            // The view's buttons are wired before the event delegate is bound.
            view.Init();

            view.SetEventDelegate<MainUIView.Event>(OnMainUIEvent);

            
        }
        public void OnMainUIEvent(MainUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case MainUIView.Event.backmenu:
                    GetManager().GetRequest().HandBackMenu();
                    break;

                case MainUIView.Event.shop:
                    // Marks the player as in a game before the money store opens.
                    GlobalUI.instance.isPlayingGame = true;
                    GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
                    break;

                case MainUIView.Event.setting:
                    // The setting button opens the global help with a null argument, while the
                    // help button below opens the slot help.
                    GlobalUI.instance.ShowHelp(null);

                    break;

                case MainUIView.Event.help:
                    GetManager().ShowHelp();
                    break;
            }
        }

     
    }
}
