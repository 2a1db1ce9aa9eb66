/*
 * Holds the table's seat groups and routes each call to one group by seat index. Init deactivates
 * every group and initialises it with its index and the shared deal point; DealPoker reactivates a
 * seat when its cards are dealt. Face-down cards use sprite_name_back. Selection and the change
 * animation go only to seat 0.
 */
using System;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using VoidDelegate = UIEventListener.VoidDelegate;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UIPokerView : UIViewM
    {

        [SerializeField]
        private Transform tranform_deal;
        [SerializeField]
        private UIPokerGroup[] poker_group;
        [SerializeField]
        private string sprite_name_back;

        [SerializeField]
        private UIPokerGroup poker_public;
        public void Init()
        {
            for (int i = 0; i < poker_group.Length; i++)
            {
                poker_group[i].gameObject.SetActive(false);
                poker_group[i].Init(i, tranform_deal);
            }
        }

        public void DealPoker(int index, Action<int> over, int[] arr)
        {
            // The group is switched on before StartPoker so that its Update can run the deal.
            poker_group[index].gameObject.SetActive(true);
            poker_group[index].StartPoker(over, sprite_name_back, arr);
        }

        internal void ClearPoker()
        {
            for (int i = 0; i < poker_group.Length; i++)
            {
                this.poker_group[i].gameObject.SetActive(false);
                // ClearDeal also hides the card sprites, so a later deal starts from a hidden
                // hand.
                poker_group[i].ClearDeal();
            }
        }

        internal void Flop(int index, PokerGroup player_pg, Action over, int[] arr, bool isFlop = true)
        {
            poker_group[index].Flop(player_pg, over, arr, isFlop);
        }

        internal void PokerSync(int p, PokerPosition position)
        {
            poker_group[p].PokerSync(p, sprite_name_back, position);
        }

        internal void PokerReady(int p)
        {
            poker_group[p].PokerReady(sprite_name_back);
        }

        internal void PokerGiveup(int p)
        {
            poker_group[p].PokerGiveup(sprite_name_back);
        }

        internal void PokerDeck(int p, PokerGroup.Deck deck, PorkerResultType type = PorkerResultType.none)
        {
            poker_group[p].PokerDeck(deck, type);
        }

        internal void PokerReslut(int p, int i, Poker poker)
        {
            poker_group[p].PokerResult(i, poker);
        }
        internal void RegistPokerSelect(Action<int> fun)
        {
            poker_group[0].RegistSelect(fun);
        }

		internal void PokerSelect(int[] arr)
        {
            poker_group[0].OnSelect(arr);
        }

		private string GetPokerText(Poker p)
		{
			// Values up to 10 give their number, 11 to 13 give J, Q and K, and anything above 13
			// gives an empty string. For example, 12 returns Q.
			int n = (int)p.value;
			if (n <= 10)
			{
				return n.ToString();
			}
			else if (n == 11)
			{
				return "J";
			}
			else if (n == 12)
			{
				return "Q"; 
			}
			else if (n == 13)
			{
				return "K";
			}
			else return String.Empty;
		}

        internal void PokerChange(Action over)
        {
            poker_group[0].PokerChange(over);
        }

        internal void DealPublicPoker(Poker poker, int p, Action<int> OnDealPublicOver)
        {
        }
    }
}
