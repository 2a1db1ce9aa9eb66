/*
 * Runs one seat's hand of card sprites: dealing, flipping cards face up, raising selected cards
 * and showing status markers. Init wires each UIPoker button to OnFlop and builds the idle and
 * deal states, and Update ticks whichever state is current. StartPoker turns the chosen slots face
 * down and switches to the deal state, whose exit calls the deal-over callback. Flop reveals cards
 * one after another, with each card's flop animation event landing in OnFlop. PokerSync,
 * PokerReady and PokerGiveup stop any animation, return to idle and snap the cards back into
 * place.
 */
using System;
using com.brabenor.niuniu.common;
using com.brabenor.tool;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class UIPokerGroup : MonoBehaviour
    {
		[SerializeField]
		private UISprite[] sprite_pokers;
		
		[SerializeField]
		private Transform[] trans_deal;

		[SerializeField]
		private Transform[] trans_orign;
		
		
		[SerializeField]
		private bool is_player;

        [SerializeField]
        private GameObject go_complate;

        [SerializeField]
        private GameObject go_giveup;

        [SerializeField]
        private UIPokerResult m_reslut;

        private UIPokerState state;

		protected UIPokerStateIdle state_idle;

		protected UIPokerStateDeal state_deal;

		[SerializeField]
		private Animation anim;

		private Action over_flop;

		private Action over_change;

		[SerializeField]
		private UIPoker[] poker_buttons;

		private int flop_index ;

		private int[] arr_flop;

		private PokerGroup pg;

		[SerializeField]
		private float scale_start = 0.5f;

		[SerializeField]
		private float scale_end = 0.5f;

		[SerializeField]
		private float deck_offset = 20;
		
		/// <summary>
		/// Draw depths for the card slots, indexed by slot. PokerSync, PokerReady and PokerGiveup
		/// read pokerdepth[i] for every sprite, so the group can have at most five card sprites.
		/// </summary>
		int[] pokerdepth = new int[] { 25, 26, 27, 28, 29 };

		int coinDepth = 50;

        private void Start()
        {
        }

		public void Init(int index, Transform deal_start_position)
		{
			// poker_buttons is indexed alongside sprite_pokers, so it needs at least as many
			// entries.
			for (int i = 0; i < this.sprite_pokers.Length; i++)
			{
				this.poker_buttons[i].Init(i);
				this.poker_buttons[i].RegistFlop(OnFlop);
			}
            SetState(state_idle);
            this.state_idle = new UIPokerStateIdle(this);
            state_deal = new UIPokerStateDeal(index, state_idle, this, deal_start_position, trans_deal, sprite_pokers, scale_start, scale_end);
        }

		private void Update()
		{
			if (state != null)
			{
				state.Update(Time.deltaTime);
			}
		}
		
		public void StartPoker(Action<int> over, string sprite_name_back, int[] arr)
		{
			// over is set before the state change because SetState leaves the current state first.
			// If a deal is still running, leaving it calls this new callback at once.
			state_deal.SetOver(over);


			for (int i = 0; i < arr.Length; i++)
			{
				PokerBack(sprite_pokers[arr[i]], sprite_name_back);
			}

            if (go_giveup != null)
			    go_giveup.gameObject.SetActive(false);

		    go_complate.gameObject.SetActive(false);

            m_reslut.Hide();
            state_deal.SetDealArr(arr, pokerdepth);
			SetState(state_deal);
		}

		private void PokerBack(UISprite sprite, string sprite_name_back)
		{
            sprite.spriteName = sprite_name_back;
            sprite.color = new Color(1, 1, 1, 1);
			sprite.transform.rotation = Quaternion.identity;
		}


		private void PokerBack(string sprite_name_back)
		{
            for (int i = 0; i < sprite_pokers.Length; i++)
            {
                PokerBack(sprite_pokers[i], sprite_name_back);
            }
		}

        /// <summary>
        /// OnLeave of the old state runs before OnEnter of the new one; either state may be null.
        /// </summary>
        public void SetState(UIPokerState state_new)
        {
            if (state != null)
            {
                state.OnLeave();
            }
            state = state_new;

            if (state != null)
            {
                state.OnEnter();
            }
        }

        public void OnFlop(int index, int evt)
        {
            switch (evt)
            {
                case 0:

                    // A null pg means no flop is in progress, so late animation events are
                    // ignored.
                    if (pg == null)
                    {
                        return;
                    }
			        // index is the slot of the card whose animation fired. Example with arr {2,
			        // 4}: Flop starts card 2. Card 2's event sets its face, flop_index becomes 1,
			        // and card 4 starts. Card 4's event makes flop_index 2, which equals the
			        // length, so over_flop runs once and the flop data is cleared.
			        sprite_pokers[index].spriteName = Poker.GetPokerSprite(pg.GetPocker(index));

				    this.flop_index++;

				    if (flop_index < arr_flop.Length)
				    {
					    poker_buttons[arr_flop[flop_index]].Flop();
				    }
				    else
				    {
					    if (over_flop != null)
					    {
						    over_flop();
						    TestTool.Log("OnFlop Over");
						    over_flop = null;
						    pg = null;
						    arr_flop = null;
					    }
				    }
                    break;
                case 1:

                    break;
            }
        }

		public void OnChangeOver()
		{
			this.over_change();
		}

		public void Flop(PokerGroup pg, Action over, int[] arr, bool isFlop = true)
		{
			flop_index = 0;
			this.pg = pg;
			this.arr_flop = arr;
			over_flop = over;
			if (isFlop)
			{
				poker_buttons[arr[flop_index]].Flop();
			}
			else
			{
				for (int i = 0; i < arr.Length; i++)
				{
					sprite_pokers[arr[i]].spriteName = Poker.GetPokerSprite(pg.GetPocker(arr[i]));
				}
				// The callback is copied and the flop data cleared before it is called. This lets
				// the callback start another Flop without that new flop's data being wiped
				// afterwards.
				Action over_cb = over_flop;
				over_flop = null;
				this.pg = null;
				arr_flop = null;
				if (over_cb != null)
				{
					over_cb();
				}
			}
		}

        internal void PokerSync(int p, string name, PokerPosition position)
        {
            if (anim != null)
                anim.Stop(); //停止动画

            SetState(state_idle);

			PokerBack(name);
			for (int i = 0; i < sprite_pokers.Length; i++)
			{
				sprite_pokers[i].depth = pokerdepth[i];

				// In the deal position, seat 0 is shown at full size and other seats at
				// scale_start; the origin position always uses scale_start.
				if (position == PokerPosition.deal)
				{
					sprite_pokers[i].transform.position = trans_deal[i].position;

					if (p == 0)
					{
						sprite_pokers[i].transform.localScale = Vector3.one;
					}
					else
					{
						sprite_pokers[i].transform.localScale = new Vector3(scale_start, scale_start, scale_start);
					}
				}
				else
				{
					sprite_pokers[i].transform.position = trans_orign[i].position;
					sprite_pokers[i].transform.localScale = new Vector3(scale_start, scale_start, scale_start);
				}
			}
        }

        internal void PokerReady(String name)
        {
            if (anim != null)
                anim.Stop(); //停止动画

            SetState(state_idle);

			PokerBack(name);
			
            go_complate.gameObject.SetActive(true);

            for (int i = 0; i < sprite_pokers.Length; i++)
            {
				sprite_pokers[i].depth = pokerdepth[i];
				sprite_pokers[i].transform.position = trans_orign[i].position;
				sprite_pokers[i].transform.localScale = new Vector3(scale_start, scale_start, scale_start);
			}
        }

        internal void PokerGiveup(String name)
        {
            if (anim != null)
                anim.Stop(); //停止动画
            
            SetState(state_idle);

            PokerBack(name);

            go_giveup.gameObject.SetActive(true);

            for (int i = 0; i < sprite_pokers.Length; i++)
            {
				sprite_pokers[i].depth = pokerdepth[i];
				sprite_pokers[i].transform.position = trans_orign[i].position;
				sprite_pokers[i].transform.localScale = new Vector3(scale_start, scale_start, scale_start);
			}
        }

        internal void PokerDeck(PokerGroup.Deck deck, PorkerResultType type = PorkerResultType.none)
        {
			// The complete marker is hidden so that only the rank marker shows.
			go_complate.SetActive(false);
            m_reslut.ShowBull(deck, type);
        }

        internal void PokerResult(int i, Poker poker)
        {
            sprite_pokers[i].spriteName = Poker.GetPokerSprite(poker);
        }

        internal void RegistSelect(Action<int> fun)
        {
			for (int i = 0; i < this.sprite_pokers.Length; i++)
			{
				poker_buttons[i].RegistClick(fun);
			}
        }

        internal void OnSelect(int[] arr)
        {
            // ClearSelect only resets positions on a player group. On other groups, the 30-unit
            // raise adds to wherever the cards already are.
            ClearSelect();
            for (int i = 0; i < arr.Length; i++)
            {
                sprite_pokers[arr[i]].transform.localPosition = sprite_pokers[arr[i]].transform.localPosition+new Vector3(0,30,0);
            }
        }

        private void ClearSelect()
        {
            if (is_player)
            {
                for (int i = 0; i < sprite_pokers.Length; i++)
                {
                    sprite_pokers[i].transform.position = trans_deal[i].position;
                }
            }
        }

        internal void PokerChange(Action over)
        {
			if (is_player)
			{
				// Only a player group plays the change animation. OnChangeOver calls this callback
				// without a null check, so it must be set here first.
				this.over_change = over;
				
				anim.Play("Change");
			}
        }

        internal void ClearDeal()
        {
            // Hides every card sprite of this group, not only the dealt ones.
            state_deal.Clear();
        }
    }
}
