/*
 * Lays out the four suit bet areas, each a nested BetArea that owns its button, coin labels,
 * result labels and a target position. Init clears every label, wires each area's click to report
 * its own suit through one shared callback, and hides the hint. The public methods then pick an
 * area with GetArea and update only that one.
 */
using System;
using UnityEngine;
using com.brabenor.ui;
using static com.brabenor.niuniu.common.Poker;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable()]
    public class UIBaccaratBetAreaView : UIViewM
    {
        [SerializeField]
        private BetArea bet_spade;
        [SerializeField]
        private BetArea bet_heart;
        [SerializeField]
        private BetArea bet_flower;
        [SerializeField]
        private BetArea bet_diamond;
        [SerializeField]
        private UILabel label_hint;
        [Serializable()]
        private class BetArea
        {
            [SerializeField]
            private UILabel label_user;
            [SerializeField]
            private UILabel label_total;
            [SerializeField]
            private UILabel label_user_rate;
            [SerializeField]
            private UILabel label_user_win;
            [SerializeField]
            private UILabel label_nobet;
            [SerializeField]
            private GameObject btn;
            [SerializeField]
            private GameObject sprite;
            [SerializeField]
            private GameObject spriteEnable;
            [SerializeField]
            private Transform postion;

            private Poker.Variety val;
            private Action<Poker.Variety> on_bet;

            public void Init(Poker.Variety val, Action<Poker.Variety> on_bet)
            {
                UITool.RegistClickFun(btn, OnClick);
                this.val = val;
                this.on_bet = on_bet;
            }

            private void OnClick(GameObject go)
            {
                on_bet(val);
            }

            internal void SetEnable(bool isEnable)
            {
                // Exactly one of the two sprites is visible, showing whether the area accepts
                // bets.
                sprite.SetActive(!isEnable);
                spriteEnable.SetActive(isEnable);
            }

            internal void SetCoin(int coin_user, int coin_total)
            {
                // Zero or negative amounts hide the label instead of showing 0, e.g. SetCoin(0,
                // 500) shows only the total.
                if (coin_user > 0)
                {
                    label_user.gameObject.SetActive(true);
                    label_user.text = StringTool.GetCoinText(coin_user, false);
                }
                else
                {
                    label_user.gameObject.SetActive(false);
                }
                if (coin_total > 0)
                {
                    label_total.gameObject.SetActive(true);
                    label_total.text = StringTool.GetCoinText(coin_total, false);
                }
                else
                {
                    label_total.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Hides all five labels, returning the area to its pre-bet look; the button and
            /// sprites are untouched.
            /// </summary>
            internal void ClearBet()
            {
                label_user.gameObject.SetActive(false);
                label_total.gameObject.SetActive(false);
                label_user_rate.gameObject.SetActive(false);
                label_user_win.gameObject.SetActive(false);
                label_nobet.gameObject.SetActive(false);
            }

            internal Vector3 GetPostion()
            {
                return postion.position;
            }

            internal void ShowUserWin(int rate, int win)
            {
                // A zero win leaves the rate and win labels as they were, while a negative win is
                // still shown.
                if (win != 0)
                {
                    label_user_rate.gameObject.SetActive(true);
                    label_user_win.gameObject.SetActive(true);
                    // The rate is inserted into a localized format string looked up by key.
                    label_user_rate.text = string.Format(DatasetText.GetText("Bet_Player"), rate.ToString());
                    label_user_win.text = StringTool.GetCoinText(win, false);
                }
            }

            internal void Nobet()
            {
                label_nobet.gameObject.SetActive(true);
                label_nobet.text = DatasetText.GetText("Bet_None");
            }
        }

        public void Init(Action<Poker.Variety> fun)
        {
            // Clearing before wiring means every area starts with its labels hidden.
            ClearBet();
            bet_spade.Init(Variety.Spade, fun);
            bet_flower.Init(Variety.Flower, fun);
            bet_heart.Init(Variety.Heart, fun);
            bet_diamond.Init(Variety.Diamond, fun);
            HideBetHint();
        }

        internal Vector3 GetBetPostion(Variety p)
        {
            return GetArea(p).GetPostion();
        }

        private BetArea GetArea(Variety p)
        {
            // Only the four suits map to an area. Any other value returns null, and the callers
            // below dereference it directly, raising NullReferenceException.
            switch (p)
            {
                case Variety.Diamond:
                    return bet_diamond;
                case Variety.Flower:
                    return bet_flower;
                case Variety.Heart:
                    return bet_heart;
                case Variety.Spade:
                    return bet_spade;
                default:
                    return null;
            }
        }

        internal void SetBetCoin(Variety p, int coin_user, int user_total)
        {
            GetArea(p).SetCoin(coin_user, user_total);
        }

        /// <summary>
        /// Applies the same state to all four areas; there is no per-suit enabling.
        /// </summary>
        internal void SetBetBtnEnable(bool isEnable)
        {
            bet_spade.SetEnable(isEnable);
            bet_heart.SetEnable(isEnable);
            bet_flower.SetEnable(isEnable);
            bet_diamond.SetEnable(isEnable);
        }

        internal void ClearBet()
        {
            bet_spade.ClearBet();
            bet_heart.ClearBet();
            bet_diamond.ClearBet();
            bet_flower.ClearBet();
        }

        internal void BaccaratVarityWin(Variety v, int rate, int win)
        {
            var ba = GetArea(v);
            // Results are per suit: only the named area shows rate and win.
            ba.ShowUserWin(rate, win);
        }

        internal void Nobet(Variety v)
        {
            var ba = GetArea(v);
            ba.Nobet();
        }

        internal void HideBetHint()
        {
            label_hint.gameObject.SetActive(false);
        }

        /// <summary>
        /// The hint label is shown here and hidden by HideBetHint, which the controller calls when
        /// its countdown ends.
        /// </summary>
        internal void ShowBetHint(string p)
        {
            label_hint.gameObject.SetActive(true);
            label_hint.text = p;
        }
    }
}
