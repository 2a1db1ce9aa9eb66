/*
 * Screen-level UI manager for the slot game. It keeps the SlotClient handed in by RegisterClient
 * and returns it from GetRequest. In OnAwake it builds the bet-area and main-UI controllers over
 * their serialized views, and it routes back-key presses. Other code changes spin state and left
 * bet-area availability only through this class, which forwards those calls to the bet-area
 * controller.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.game.slot.game;

namespace com.brabenor.game.slot.ui
{
    public class SlotUIManager : UIManager
    {

        SlotClient slot_client;

        [SerializeField]
        BetAreaView bet_area_view;
        [SerializeField]
        MainUIView main_ui_view;
        [SerializeField]
        HelpUIView help_view;

        BetAreaController controller_betarea;
        MainUIController controller_mainui;

        public void RegisterClient(SlotClient slot_client)
        {
            this.slot_client = slot_client;
        }

        public SlotClient GetRequest()
        {
            return this.slot_client;
        }

        protected override void OnAwake()
        {
            // Controllers are created here, before OnStart initializes the bet-area view.
            controller_betarea = new BetAreaController(bet_area_view, this);
            controller_mainui = new MainUIController(main_ui_view, this);
            controller_mainui.Show();
        }

        protected override void OnStart()
        {
            bet_area_view.Init();
        }

        protected override void OnUpdateS1()
        {
            // The back key closes the topmost layer first: the help view, then an open global box.
            // Only when no box is shown does it leave through the main view. Focus moves to the
            // button that opened the layer just closed.
            if (GamePadUtils.IsBackKeyDown())
            {
                if (help_view.activeSelf)
                {
                    help_view.onDismiss();
                    UICamera.hoveredObject = main_ui_view.getButtonHelp();
                }
                else if (GlobalUI.instance.ui_manager.isBoxShown())
                {
                    GlobalUI.instance.ui_manager.closeBox();
                    UICamera.hoveredObject = main_ui_view.getButtonSetting();
                }
                else if (!GlobalUI.instance.com.hasBoxShown())
                {
                    main_ui_view.OnBack();
                }
            }
        }

        public void ShowHelp()
        {
            help_view.Show();
        }

        public void SetSpinState(SlotState state)
        {
            controller_betarea.SetSpinState(state);
        }

        public void LeftBetAreaEnable(bool enable)
        {
            controller_betarea.LeftBetAreaEnable(enable);
        }
    }
}
