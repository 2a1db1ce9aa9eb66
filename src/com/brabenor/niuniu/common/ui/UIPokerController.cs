/*
 * Thin controller that passes poker table calls to UIPokerView. Its constructor calls view.Init,
 * so the seat groups are set up before any other call. Seat numbers and card slot arrays are
 * handed through unchanged.
 */
using UnityEngine;
using com.brabenor.ui;
using VoidDelegate = UIEventListener.VoidDelegate;
using System;
using com.brabenor.niuniu.common;
using com.brabenor.tool;

namespace com.brabenor.niuniu.common.ui
{
    public class UIPokerController : UIControllerM<UIPokerView, UIManager>
    {
		public UIPokerController(UIPokerView view, UIManager manager) : base(view, manager)
		{
			view.Init();
		}

        private void OnChange(GameObject go)
        {
            this.poker_operate(PokerOperate.ExChange);
        }

        private void OnBullNone(GameObject go)
        {
            this.poker_operate(PokerOperate.Bull_None);
        }

        private void OnBull(GameObject go)
        {
            this.poker_operate(PokerOperate.Bull);
        }

        private Action<PokerOperate> poker_operate;
        public void RegistPokerSelect(Action<int> fun)
        {
            GetView().RegistPokerSelect(fun);
        }

        internal void PokerDeal(int index, Action<int> over, int[] arr)
        {
            GetView().DealPoker(index, over, arr);
        }

        internal void ClearGame()
        {
            GetView().ClearPoker();
        }

        internal void PokerFlop(int index, PokerGroup player_pg, Action over, int[] arr, bool isFlop = true)
        {
            GetView().Flop(index, player_pg, over, arr, isFlop);
        }

        /// <summary>
        /// position decides whether the cards snap to the deal slots or to the origin slots.
        /// </summary>
        internal void PokerSync(int p, PokerPosition position)
        {
            GetView().PokerSync(p, position);
        }

        internal void PokerReady(int p)
        {
            GetView().PokerReady(p);
        }

        internal void PokerResult(int p, PokerGroup pokerGroup, PorkerResultType type = PorkerResultType.none)
        {
            var view = GetView();
            // The rank marker is shown first, then PokerShow writes the cards face up.
            PokerGroup.Deck deck = pokerGroup.GetDeck();
            view.PokerDeck(p, deck, type);
            PokerShow(p, pokerGroup);
        }

        /// <summary>
        /// Cards are written in the order GetPockersSorted returns them, so slot i shows the i-th
        /// sorted card rather than the card dealt into that slot. For five cards this makes five
        /// PokerReslut calls to the same seat.
        /// </summary>
        internal void PokerShow(int p, PokerGroup pokerGroup)
        {
        
            var arr = pokerGroup.GetPockersSorted();
            for (int i = 0; i < arr.Length; i++)
            {
                GetView().PokerReslut(p, i, arr[i]);
            }
        }

        internal void OnPokerSelect(int[] arr, Poker[] pokers, int total)
        {
            UIPokerView view = GetView();
            // Only the slot array reaches the view, which raises those cards on seat 0.
            view.PokerSelect(arr);
        }

        internal void PokerChange(Action over)
        {
            GetView().PokerChange(over);
        }

        /// <summary>
        /// Does the same as ClearGame: hides every seat group and its cards.
        /// </summary>
        internal void PokerReset()
        {
            GetView().ClearPoker();
        }

        internal void PokerGiveup(int seat)
        {
            GetView().PokerGiveup(seat);
        }

        internal void PokerDealPublic(Poker poker, int p, Action<int> OnDealPublicOver)
        {
            GetView().DealPublicPoker(poker, p, OnDealPublicOver);
        }
    }
}
