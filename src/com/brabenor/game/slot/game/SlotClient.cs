/*
 * Runs the slot game scene, carrying each spin from the player's request to the server, to the
 * reel animation, to the payout. Start resets the shared SlotData singleton and registers
 * StateChange as a callback with TilesManager and SlotCoinUI. Those components report wait, roll
 * and defen states, and each change updates the UI. A spin goes through ReqeustBeginSpin, then
 * slot_server.RequestStartSlot, then ResponseSlotResult, which deducts the stake and starts the
 * reels. StartDefen applies the server's coin total. SetSlotServer must be called before any spin
 * request.
 */
using UnityEngine;
using com.brabenor.game.slot.ui;
using com.brabenor.ui;

namespace com.brabenor.game.slot.game
{
    public class SlotClient : MonoBehaviour
    {
        [SerializeField]
        private SlotUIManager slotui_manager;
        /// <summary>
        /// Stays null until SetSlotServer runs, and ReqeustBeginSpin dereferences it without a
        /// check.
        /// </summary>
        private ISlotServer slot_server;

        public SlotClient() { }

        public void SetSlotServer(ISlotServer slot_server)
        {
            this.slot_server = slot_server;
        }

        /// <summary>
        /// Holds the last state reported through StateChange and gates spin requests, which are
        /// allowed only in wait.
        /// </summary>
        private SlotState slot_state;
        // Use this for initialization
        void Start()
        {
            // SlotData is a static singleton that outlives this scene, so its roll flag, bet index
            // and auto-spin flag are reset to known values here.
            SlotData.Instance.can_roll = true;
            SlotData.Instance.BetSingleIndex = 0;
            GlobalObject.instance.sound.StopBGM();

            slotui_manager.RegisterClient(this);

            TilesManager.Instance.RegistorClient(this);
            TilesManager.Instance.InitArea();
            // From here on, tile and coin components push state changes into StateChange rather
            // than this class polling them.
            TilesManager.Instance.RegistDel(StateChange);
            SlotCoinUI.instance.RegistDel(StateChange);
            SlotData.Instance.AutoSpin = false;
            slot_state = SlotState.wait;
        }

        /// <summary>
        /// Turning auto-spin on while idle starts a spin at once; otherwise the next transition to
        /// wait starts one.
        /// </summary>
        public void SetAutoSpin(bool autospin)
        {
            SlotData.Instance.AutoSpin = autospin;
            if (slot_state == SlotState.wait && SlotData.Instance.AutoSpin)
            {
                ReqeustBeginSpin();
            }
        }

        public SlotUIManager GetSlotUI()
        {
            return slotui_manager;
        }

        /// <summary>
        /// Records the new state first, so a ReqeustBeginSpin triggered from the wait branch sees
        /// wait and passes its guard.
        /// </summary>
        void StateChange(SlotState state)
        {
            slot_state = state;
            switch (state)
            {
                case SlotState.wait:
                    slotui_manager.SetSpinState(SlotState.wait);
                    slotui_manager.LeftBetAreaEnable(true);
                    if (SlotData.Instance.AutoSpin)
                    {
                        ReqeustBeginSpin();
                    }
                    break;
                case SlotState.roll:
                    slotui_manager.LeftBetAreaEnable(false);
                    break;
                // With auto-spin on, the payout is applied right away and the spin button stays in
                // its roll look; otherwise the UI is switched to its defen state.
                case SlotState.defen:
                    if (SlotData.Instance.AutoSpin)
                    {
                        StartDefen();
                        slotui_manager.SetSpinState(SlotState.roll);
                    }
                    else
                    {
                        slotui_manager.SetSpinState(SlotState.defen);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies a finished spin's payout using the stored result: winCoin is the amount won and
        /// nowCoin is the server's new total.
        /// </summary>
        public void StartDefen()
        {
            SlotResult result = SlotData.Instance.GetSetSlotResult;
            int winCoin = result.GetPlayerMoneyGet();
            int nowCoin = result.GetMoneyNew();
            SlotPlayer player = SlotData.Instance.GetPlayer();
            SlotCoinUI.instance.PlayWinTween(winCoin, 1.3f);
            // This tween starts from the player's current coin, so it must run before SetCoin
            // overwrites that value with nowCoin.
            SlotCoinUI.instance.PlayNowCoinTween(player.GetCoin(), winCoin, 1.3f, nowCoin);
            player.SetCoin(nowCoin);
        }

        public void RequestOpenStore()
        {
            GlobalUI.instance.ShowSelectMessage("金币不足，是否充值继续游戏", new CallbackSelect(OpenStroe));
        }

        /// <summary>
        /// Callback for the low-coin dialog: a true answer opens the store on its Money tab, and
        /// the dialog is destroyed in both cases.
        /// </summary>
        public void OpenStroe(SelectMessageBox box, bool b, object[] objs)
        {
            if (b)
            {
                GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
            }
            box.Destroy();
        }

        public void HandBackMenu()
        {
            GlobalUI.instance.EscapeGame(BackMenu);
        }

        /// <summary>
        /// Runs only on a confirmed exit: it closes open dialogs and stops the music before
        /// returning to the menu.
        /// </summary>
        public void BackMenu(bool b)
        {
            if (b)
            {
                GlobalUI.instance.CloseAllBox();
                GlobalObject.instance.sound.StopBGM();
                GlobalObject.instance.BackToMenu();
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 玩家按开始按钮后，向服务器请求开始游戏
        /// </summary>
        public void ReqeustBeginSpin()
        {
            // can_roll blocks repeat requests while one is waiting on the server, and it stays
            // false until ResponseSlotResult resets it.
            if (slot_state == SlotState.wait && SlotData.Instance.can_roll)
            {
                SlotData.Instance.can_roll = false;
                slot_server.RequestStartSlot(SlotData.Instance.BetSingleIndex);
            }
        }

        public void ResponseTableInfo(SlotPlayer player)
        {
            GlobalUI.instance.com.HideLoading();
            SlotData.Instance.SetPlayer(player);
            SlotCoinUI.instance.SetPlayerNowCoin(player.GetCoin());
        }

        /// <summary>
        /// can_roll is reset before checking success, so the player can retry after a failed
        /// request.
        /// </summary>
        public void ResponseSlotResult(SlotResult result)
        {
            SlotData.Instance.can_roll = true;
            SlotData.Instance.GetSetSlotResult = result;
            if (result.result)
            {
				int linecount=SlotData.Instance.bet_lines_count;
				int bet_single=SlotData.Instance.bet_single_array[SlotData.Instance.BetSingleIndex];
				SlotPlayer player= SlotData.Instance.GetPlayer();
				// The stake is lines times bet per line; with index 0 that is 9 × 100 = 900. If
				// the player has fewer coins, nothing is deducted, but the reels still roll.
				if(player.GetCoin()>=linecount*bet_single){
					player.AddCoin(-linecount*bet_single);
					SlotCoinUI.instance.SetPlayerNowCoin(player.GetCoin());
				}
				TilesManager.Instance.StartRolling();
                slotui_manager.SetSpinState(SlotState.roll);
            }
            else
            {
                GlobalUI.instance.ShowMessage(result.err_msg);
            }
        }

    }

}
