/*
 * Gates bet clicks from the four suit areas and passes display updates to the view. Clicks reach
 * the callback given to ShowBetArea only while BetAreaEnable has left betting on. ShowBetHint
 * starts a three-second countdown that Update uses to hide the hint.
 */
using System;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    public class UIBaccaratBetAreaController : UIControllerM<UIBaccaratBetAreaView, UIManager>
    {
        private Action<Poker.Variety> on_bet;
        private bool enable;
        private bool show_hint;
        private const float Duration = 3;
        private float clock;
        public UIBaccaratBetAreaController(UIBaccaratBetAreaView view, UIManager ui) : base(view, ui)
        {

            view.Init(OnBetSelect);
        }

        private void OnBetSelect(Poker.Variety obj)
        {
            if (enable)
            {
                on_bet(obj);
            }
        }

        internal void BaccaratBetCoin(Poker.Variety p, int coin_user, int coin_total)
        {
            GetView().SetBetCoin(p, coin_user, coin_total);
        }

        internal void ClearBet()
        {
            GetView().ClearBet();
        }

        /// <summary>
        /// Returns the first index whose threshold exceeds p, else the last: with {0.2, 0.5, 1}, a
        /// p of 0.3 gives 1 and 1.5 gives 2; an empty array gives -1.
        /// </summary>
        private int GetIndex(float[] win_percent, float p)
        {
            for (int i = 0; i < win_percent.Length; i++)
            {
                if (p < win_percent[i])
                {
                    return i;
                }
            }
            return win_percent.Length - 1;
        }

        internal void ShowBetArea(Action<Poker.Variety> fun)
        {
            BetAreaEnable(true);
            on_bet = fun;
        }

        internal UnityEngine.Vector3 GetBetPosion(Poker.Variety p)
        {
            return GetView().GetBetPostion(p);
            
        }


        /// <summary>
        /// Stores the flag checked by OnBetSelect and swaps every area's enabled and disabled
        /// sprites to match.
        /// </summary>
        internal void BetAreaEnable(bool b)
        {
            enable = b;
            GetView().SetBetBtnEnable(enable);
        }

        internal void BaccaratVarityWin(Poker.Variety v, int rate, int win)
        {
            GetView().BaccaratVarityWin(v, rate, win);
        }

        internal void BaccaratVarityNobet(Poker.Variety v)
        {
            GetView().Nobet(v);
        }

        internal void ShowBetHint(string p)
        {
            show_hint = true;
            clock = Duration;
            GetView().ShowBetHint(p);
        }

        public override void Update(float step)
        {
            base.Update(step);
            // show_hint is never cleared, so once the clock passes zero, HideBetHint runs on every
            // update until another hint resets the clock.
            if (show_hint)
            {
                clock -= step;
                if (clock < 0)
                {
                    GetView().HideBetHint();
                }
            }
        }
    }
}
