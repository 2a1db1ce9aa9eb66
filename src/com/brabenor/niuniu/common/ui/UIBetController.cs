/*
 * Bridges the bet-multiplier bar to game logic. It registers one click handler with the view at
 * construction, and each SetBet or SetCrazyBet call swaps in the action that receives the chosen
 * index.
 */
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class UIBetController : com.brabenor.ui.UIControllerM<UIBetView, com.brabenor.ui.UIManager>
    {
        private Action<int> on_bet;

        public UIBetController(UIBetView view, com.brabenor.ui.UIManager ui)
            : base(view, ui)
        {
            // The view keeps OnBetSelect for good, so later calls only need to replace on_bet.
            view.Init(OnBetSelect);
            view.Hide();
        }

        private void OnBetSelect(int index)
        {
            // on_bet is null until SetBet or SetCrazyBet has run, so a click before then throws.
            on_bet(index);
        }

        internal void SetBet(string[] bet_rate, Action<int> on_bet)
        {
            this.on_bet = on_bet;
            GetView().SetBet(bet_rate);
        }

        internal void SetCrazyBet(string[] bet_rate, Action<int> on_bet)
        {
            this.on_bet = on_bet;
            GetView().SetCrazyBet(bet_rate);
        }

        internal void SetBetEnable(bool[] bet_enable)
        {
            GetView().SetBetEnable(bet_enable);
        }

        internal void ShowBetTap(int index)
        {
            GetView().ShowBetTap(index);
        }
    }

}
