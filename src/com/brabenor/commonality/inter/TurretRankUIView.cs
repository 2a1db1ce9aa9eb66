/*
 * Drives the turret rank screen. It spawns one Turret widget per anchor except the last, refreshes
 * their states and the rank-up panel when asked, and turns every button press into an Event raised
 * through CallEvent. Where an event concerns a turret, its index goes along as a boxed int. The
 * secret turret uses index 6 and its own buttons instead of a spawned widget. Init must run before
 * any method that reads the turrets array. After ShowTurret, Update waits for the opening
 * animation to end, then raises ShowActivity once and starts handling bubbles and the back key.
 */
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
	[System.Serializable]
	public class TurretRankUIView : com.brabenor.ui.UIViewM
	{
		/// <summary>
		/// Template cloned once per turret anchor by Init; its local scale is copied onto every
		/// clone.
		/// </summary>
		[SerializeField]
		Turret prefab_turret;
		
		/// <summary>
		/// Anchors for spawned turrets. Init fills all but the last entry, and resetNavigation
		/// reads turrets[5], so at least seven entries are needed.
		/// </summary>
		[SerializeField]
		Transform[] postion_turrets;
		
		/// <summary>
		/// Activity markers per turret index, toggled together with go_activity2 by ShowActivity.
		/// ShowTurret walks this array's length, so go_activity2 must be at least as long.
		/// </summary>
		[SerializeField]
		UISprite[] go_activity;
		
		[SerializeField]
		UISprite[] go_activity2;
		
		/// <summary>
		/// Equipped markers per turret index, which UpdateTurret shows only when that turret is
		/// both active and equipped.
		/// </summary>
		[SerializeField]
		UISprite[] go_equip;
		
		[SerializeField]
		string spname_active;
		
		[SerializeField]
		string spname_equip;
		
		[SerializeField]
		GameObject btn_close;
		
		[SerializeField]
        public TurretInfoUIView view_info;
		
		[SerializeField]
        public UIPlayAnimationController anim_ctl;

		//secret turret
		[SerializeField]
		UISprite btn_secret;
		
		[SerializeField]
		GameObject btn_equip_secret;
		
		[SerializeField]
		GameObject btn_unequip_secret;
		
		/// <summary>
		/// Sprite names for the secret button: entry 0 when the secret turret is active, entry 1
		/// otherwise.
		/// </summary>
		[SerializeField]
		string[] spname_secret;
		
		[SerializeField]
		UISprite sprite_secret_name;

		[SerializeField]
		UserDiamondInfo ui_info;
		
		[SerializeField]
		GameObject go_secret_effect;

        [SerializeField]
        UISprite sprite_rank_title;

        [SerializeField]
        GameObject go_rank_up;

        [SerializeField]
        UILabel label_rank_turret;

        [SerializeField]
        GameObject go_rank_material1;
        [SerializeField]
        UISprite sprite_rank_material1;
        [SerializeField]
        UILabel label_rank_material1;

        [SerializeField]
        GameObject go_rank_material2;
        [SerializeField]
        UISprite sprite_rank_material2;
        [SerializeField]
        UILabel label_rank_material2;

        [SerializeField]
        GameObject go_rank_material3;
        [SerializeField]
        UISprite sprite_rank_material3;
        [SerializeField]
        UILabel label_rank_material3;

        [SerializeField]
        UILabel lable_pea_use;
        [SerializeField]
        GameObject btn_pea_use;

        [SerializeField]
        GameObject go_pea_use;

        [SerializeField]
        UILabel label_diamond_use;

        [SerializeField]
        GameObject btn_rank_up;
        [SerializeField]
        GameObject btn_rank_full;

        [SerializeField]
        UILabel label_turret_mul;

        [SerializeField]
        GameObject go_rank_effect;

        [SerializeField]
        UISprite rankupbg;

        /// <summary>
        /// Static, so every instance shares it; closeBox restores hover to it once and then clears
        /// it.
        /// </summary>
        public static GameObject lastFocusGameObject = null;

        public TurretBubbleEffect effect_bubble;
        /// <summary>
        /// Buy, Equip, Unequip and Select are raised with a turret index (6 for the secret turret)
        /// as the first argument. Close, ShowActivity, Diamond, Rank_Pea_Use and Rank_Up are raised
        /// with no arguments.
        /// </summary>
        public enum Event
		{
			Buy,
			Equip,
			Select,
			Skill_Up_Info,
			Close,
			ShowActivity,
			Unequip,
			Diamond,
            Rank_Pea_Use,
            Rank_Up,
		}
		/// <summary>
		/// Handler shape for these events; the index arguments arrive boxed in objs.
		/// </summary>
		public delegate void OnUIEvent(Event evt, params object[] objs);
		
		Turret[] turrets;
        string audio_name = string.Empty;

        ITweenFunction tween_rank;

        public void Awake()
        {
            tween_rank = new ITweenFunction();
        }

        /// <summary>
        /// Click handlers are bound once here, so the buttons must already be assigned when the
        /// component starts.
        /// </summary>
        public void Start()
		{
            UITool.RegistClickFun(btn_close, OnCloseClick);
			UITool.RegistClickFun(btn_secret.gameObject,OnSecret);
			UITool.RegistClickFun(btn_equip_secret,OnEquipSecret);
			UITool.RegistClickFun(btn_unequip_secret, OnUnequipSecret);

            UITool.RegistClickFun(btn_pea_use, OnPeaUse);
            UITool.RegistClickFun(btn_rank_up, OnRankUp);
            // Called here so the rank effect starts hidden until PlayRankEffect turns it on.
            OnRankEffectEnd();
		}
		
		/// <summary>
		/// Needs Init to have run first; puts hover on turret 0's info button.
		/// </summary>
		public void resetFocusBg()
		{
			UICamera.hoveredObject = turrets[0].getButtonInfo();
		}

        private void OnRankUp(GameObject go)
        {
            CallEvent(Event.Rank_Up);
            // After a rank-up request, focus is moved to the pea-use button.
            UICamera.hoveredObject = btn_pea_use;
        }

        private void OnPeaUse(GameObject go)
        {
            CallEvent(Event.Rank_Pea_Use);
        }

		private void OnUnequipSecret(GameObject go)
		{
			// 6 is the secret turret's index, matching the index == 6 branch of UpdateTurret.
			CallEvent(Event.Unequip, 6);
		}
		
		private void OnEquipSecret(GameObject go)
		{
			CallEvent(Event.Equip, 6);
		}
		
		private void OnSecret(GameObject go)
		{
			CallEvent(Event.Select, 6);
		}
		
		/// <summary>
		/// Hides the view, then returns hover to the object stored in lastFocusGameObject, if one
		/// is set.
		/// </summary>
		public void closeBox()
		{
			Hide();
			if(lastFocusGameObject!=null)
			{
				UICamera.hoveredObject = lastFocusGameObject;
				lastFocusGameObject = null;
			}
		}
		
		public void Init()
		{
			// With N anchors only N-1 turrets are made. For example, seven anchors give turrets 0
			// to 5, which is what resetNavigation relies on.
			turrets = new Turret[postion_turrets.Length-1];
			for(int i=0;i<turrets.Length;i++)
			{
				Turret turret = GameObject.Instantiate<Turret>(prefab_turret);
				turret.transform.parent = postion_turrets[i];
				turret.transform.localPosition = Vector3.zero;
				// Setting transform.parent keeps the world scale, which changes the local scale,
				// so the prefab's local scale is applied again afterwards.
				turret.transform.localScale = prefab_turret.transform.localScale;
				// Each turret receives its own index and this view.
				turret.Init(i,this);
				turrets[i] = turret;
			}
		}
		
		private void OnCloseClick(GameObject go)
		{
			CallEvent (Event.Close);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			// Resets the shared selection index, so the next resetNavigation places focus on
			// turret 0.
			Turret.currentSelectIndex = 0;
		}
		
		private void OnSkillClick(GameObject go)
		{
			CallEvent (Event.Skill_Up_Info);
		}

        bool is_start = false;
        /// <summary>
        /// Starts the screen. is_start makes Update watch the opening animation, and the rank and
        /// pea-use panels stay hidden until the rank methods show them again.
        /// </summary>
        internal void ShowTurret()
        {
            Show();
			anim_ctl.Play(true, false);
            is_start = true;
			go_pea_use.SetActive(false);
			go_rank_up.SetActive(false);
			// ShowActivity ignores indices of 6 and above, so at most the first six markers are
			// cleared here.
			for (int i = 0; i < go_activity.Length; i++)
            {
				ShowActivity(i,false);
            }
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 6);
        }

        void Update()
        {
            if (is_start)
            {
				// While the opening animation plays, Update returns early, so bubble timers and
				// the back key do nothing until it ends.
				if (anim_ctl.Playing())
                {
                    return;
                }
                else
                {
                    is_start = false;
                    // Raised once per ShowTurret, in the first frame after the animation stops.
                    CallEvent(Event.ShowActivity);
                }
            }
            effect_bubble.OnUpdate(Time.deltaTime);
			// The back key closes the info popup first if it is open. Otherwise it acts like the
			// close button, including its sound and the selection reset.
			if(GamePadUtils.IsBackKeyDown())
			{
				if(view_info.activeSelf)
					view_info.closeBox();
				else
					OnCloseClick(btn_close);
			}
        }


        internal void OnSelect(int index)
        {
            CallEvent(Event.Select, index);
        }

        /// <summary>
        /// Maps the turret's toggle onto two events, both carrying the same index.
        /// </summary>
        internal void OnEquip(int index, bool equip)
        {
            if (equip == true)
            {
                CallEvent(Event.Equip, index);
            }
            else
            {
                CallEvent(Event.Unequip, index);
            }
        }

        public void UpdateTurret(int index, bool is_active, bool is_equip, string spname_turret, int price, bool rich, string spname_title, bool buy_limited)
        {
            // Index 6 is the secret turret, which has no spawned widget. Any other index goes to
            // turrets[index] and go_equip[index], so it must be below turrets.Length.
            if (index == 6)
            {
                btn_secret.spriteName = is_active ? spname_secret[0] : spname_secret[1];
                // The two secret buttons exclude each other: equip appears when active and not
                // equipped, unequip when active and equipped, and neither appears while the secret
                // turret is inactive.
                btn_equip_secret.SetActive(is_active && !is_equip);
				btn_unequip_secret.SetActive(is_active && is_equip);
                sprite_secret_name.gameObject.SetActive(false);
            }
            else
            {
                turrets[index].SetTurret(spname_turret, spname_title, is_active, is_equip, price, rich, buy_limited);

                go_equip[index].gameObject.SetActive(is_equip && is_active);
            }
            
        }
		
        /// <summary>
        /// Rebuilds key-navigation links from what is visible now, so call it after the turrets are
        /// updated. For each turret, down from its info button goes to the first visible action
        /// button, checked in the order buy, equip, unequip, and that button's links are set too.
        /// Many links point back at their own object.
        /// </summary>
        public void resetNavigation()
		{
			for(int i=0;i<turrets.Length;i++)
			{
				GameObject btn_info = turrets[i].getButtonInfo();
				GameObject btn_buy = turrets[i].getButtonBuy();
				GameObject go_equip = turrets[i].getEquip();
				GameObject go_unequip = turrets[i].getUnEquip();
				if(i==0)
				{
					// Turret 0: right goes to turret 5, and down from its action button goes to
					// turret 1. Up and left point to itself.
					FocusableKeyNavigation key = btn_info.GetComponent<FocusableKeyNavigation>();
					key.onLeft = btn_info;
					if(btn_buy.activeSelf)
						key.onDown = btn_buy;
					else if(go_equip.activeSelf)
						key.onDown = go_equip;
					else if(go_unequip.activeSelf)
						key.onDown = go_unequip;
                    key.onRight = turrets[5].getButtonInfo();
					key.onUp = btn_info;
					
					if(btn_buy.activeSelf)
					{
						FocusableKeyNavigation key1 = btn_buy.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = btn_buy;
						key1.onDown = turrets[1].getButtonInfo();
						key1.onRight = turrets[5].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_equip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_equip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = go_equip;
						key1.onDown = turrets[1].getButtonInfo();
						key1.onRight = turrets[5].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_unequip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_unequip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = go_unequip;
						key1.onDown = turrets[1].getButtonInfo();
						key1.onRight = turrets[5].getButtonInfo();
						key1.onUp = btn_info;
				}
				}
				else if(i==1)
				{
					// Turret 1: up goes to turret 0 and right to turret 2. Its action button leads
					// down and right to turret 2.
					FocusableKeyNavigation key = btn_info.GetComponent<FocusableKeyNavigation>();
					key.onLeft = btn_info;
					if(btn_buy.activeSelf)
						key.onDown = btn_buy;
					else if(go_equip.activeSelf)
						key.onDown = go_equip;
					else if(go_unequip.activeSelf)
						key.onDown = go_unequip;
					key.onRight = turrets[2].getButtonInfo();
					key.onUp = turrets[0].getButtonInfo();
						
					if(btn_buy.activeSelf)
					{
						FocusableKeyNavigation key1 = btn_buy.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = btn_buy;
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = turrets[2].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_equip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_equip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = go_equip;
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = turrets[2].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_unequip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_unequip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = go_unequip;
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = turrets[2].getButtonInfo();
						key1.onUp = btn_info;
					}
				}
				else if(i==2)
				{
					// Turret 2: left and up go to turret 1, right to turret 3.
					FocusableKeyNavigation key = btn_info.GetComponent<FocusableKeyNavigation>();
					key.onLeft = turrets[1].getButtonInfo();
					if(btn_buy.activeSelf)
						key.onDown = btn_buy;
					else if(go_equip.activeSelf)
						key.onDown = go_equip;
					else if(go_unequip.activeSelf)
						key.onDown = go_unequip;
					key.onRight = turrets[3].getButtonInfo();
					key.onUp = turrets[1].getButtonInfo();
					// When the secret button is visible, up from turret 2 goes to whichever secret
					// equip or unequip button is shown, replacing the link to turret 1. Unequip is
					// assigned last, so it wins if both are shown.
					if(btn_secret.gameObject.activeSelf)
					{
						if(btn_equip_secret.activeSelf)
							key.onUp = btn_equip_secret;
						
						if(btn_unequip_secret.activeSelf)
							key.onUp = btn_unequip_secret;
					}
					
					if(btn_buy.activeSelf)
					{
						FocusableKeyNavigation key1 = btn_buy.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[1].getButtonBuy();
						key1.onDown = btn_buy;
						key1.onRight = turrets[3].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_equip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_equip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[1].getButtonBuy();
						key1.onDown = go_equip;
						key1.onRight = turrets[3].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_unequip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_unequip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = go_unequip;
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = turrets[2].getButtonInfo();
						key1.onUp = btn_info;
					}
				}
				else if(i==3)
				{
					// Turret 3: right leaves the turret row for the pea-use button, and up goes to
					// turret 4's buy button.
					FocusableKeyNavigation key = btn_info.GetComponent<FocusableKeyNavigation>();
					key.onLeft = turrets[2].getButtonInfo();
					if(btn_buy.activeSelf)
						key.onDown = btn_buy;
					else if(go_equip.activeSelf)
						key.onDown = go_equip;
					else if(go_unequip.activeSelf)
						key.onDown = go_unequip;
					key.onRight = btn_pea_use;
					key.onUp = turrets[4].getButtonBuy();
					
					if(btn_buy.activeSelf)
					{
						FocusableKeyNavigation key1 = btn_buy.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[2].getButtonInfo();
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = btn_pea_use;
						key1.onUp = btn_info;
					}
					else if(go_equip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_equip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[2].getButtonInfo();
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = btn_pea_use;
						key1.onUp = btn_info;
					}
					else if(go_unequip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_unequip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[2].getButtonInfo();
						key1.onDown = turrets[2].getButtonInfo();
						key1.onRight = btn_pea_use;
						key1.onUp = btn_info;
					}
				}
				else if(i==4)
				{
					// Turret 4: left goes to turret 5 and right to the pea-use button. Its action
					// button leads down to turret 3.
					FocusableKeyNavigation key = btn_info.GetComponent<FocusableKeyNavigation>();
					key.onLeft = turrets[5].getButtonInfo();
					if(btn_buy.activeSelf)
						key.onDown = btn_buy;
					else if(go_equip.activeSelf)
						key.onDown = go_equip;
					else if(go_unequip.activeSelf)
						key.onDown = go_unequip;
					key.onRight = btn_pea_use;
					key.onUp = btn_info;
					
					if(btn_buy.activeSelf)
					{
						FocusableKeyNavigation key1 = btn_buy.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[5].getButtonInfo();
						key1.onDown = turrets[3].getButtonInfo();
						key1.onRight = btn_pea_use;
						key1.onUp = btn_info;
					}
					else if(go_equip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_equip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[5].getButtonInfo();
						key1.onDown = turrets[3].getButtonInfo();
						key1.onRight = btn_pea_use;
						key1.onUp = btn_info;
					}
					else if(go_unequip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_unequip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[5].getButtonInfo();
						key1.onDown = turrets[3].getButtonInfo();
						key1.onRight = btn_pea_use;
						key1.onUp = btn_info;
					}
				}
				else if(i==5)
				{
					// Turret 5: left goes to turret 0 and right to turret 4.
					FocusableKeyNavigation key = btn_info.GetComponent<FocusableKeyNavigation>();
					key.onLeft = turrets[0].getButtonInfo();
					if(btn_buy.activeSelf)
						key.onDown = btn_buy;
					else if(go_equip.activeSelf)
						key.onDown = go_equip;
					else if(go_unequip.activeSelf)
						key.onDown = go_unequip;
					key.onRight = turrets[4].getButtonInfo();
					key.onUp = btn_info;
					
					if(btn_buy.activeSelf)
					{
						FocusableKeyNavigation key1 = btn_buy.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[0].getButtonInfo();
						key1.onDown = btn_buy;
						key1.onRight = turrets[4].getButtonInfo();
						key1.onUp = btn_info;
					}
					else if(go_equip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_equip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[0].getButtonInfo();
						key1.onDown = go_equip;
						key1.onRight = turrets[4].getButtonInfo();
						key1.onUp = btn_info;
						// With the secret button visible, down from turret 5's equip button goes
						// to the secret button instead of staying put; the unequip branch below
						// does the same.
						if(btn_secret.gameObject.activeSelf)
							
							key1.onDown = btn_secret.gameObject;
					}
					else if(go_unequip.activeSelf)
					{
						FocusableKeyNavigation key1 = go_unequip.GetComponent<FocusableKeyNavigation>();
						key1.onLeft = turrets[0].getButtonInfo();
						key1.onDown = go_unequip;
						key1.onRight = turrets[4].getButtonInfo();
						key1.onUp = btn_info;
						if(btn_secret.gameObject.activeSelf)
							key1.onDown = btn_secret.gameObject;
					}
				}
			}
			
			// Only the horizontal links of the three secret buttons are set here, to turret 0 on
			// the left and turret 4 on the right.
			FocusableKeyNavigation btn_always = btn_secret.GetComponent<FocusableKeyNavigation>();
			btn_always.onLeft = turrets[0].getButtonInfo();
			btn_always.onRight = turrets[4].getButtonInfo();
			
			FocusableKeyNavigation btn_always_equip = btn_equip_secret.GetComponent<FocusableKeyNavigation>();
			btn_always_equip.onLeft = turrets[0].getButtonInfo();
			btn_always_equip.onRight = turrets[4].getButtonInfo();
			
			FocusableKeyNavigation btn_always_unequip = btn_unequip_secret.GetComponent<FocusableKeyNavigation>();
			btn_always_unequip.onLeft = turrets[0].getButtonInfo();
			btn_always_unequip.onRight = turrets[4].getButtonInfo();

			
			// Uses the shared Turret.currentSelectIndex, which must be below turrets.Length. Hover
			// moves to that turret's first visible action button; if none is visible, hover stays
			// where it was.
			GameObject select_buy = turrets[Turret.currentSelectIndex].getButtonBuy();
			GameObject select_equip = turrets[Turret.currentSelectIndex].getEquip();
			GameObject select_unequip = turrets[Turret.currentSelectIndex].getUnEquip();
			
			if(select_buy.activeSelf)
			{
				UICamera.hoveredObject = select_buy;
			}
			else if(select_equip.activeSelf)
			{
				UICamera.hoveredObject = select_equip;
			}
			else if(select_unequip.activeSelf)
			{
				UICamera.hoveredObject = select_unequip;
			}
			
		}

        internal void OnBuy(int index)
        {
            CallEvent(Event.Buy, index);
        }

        internal void ShowActivity(int index, bool is_active)
        {
            // Indices 6 and above, such as the secret turret, have no activity marker and are
            // ignored.
            if (index < 6)
            {
                this.go_activity[index].gameObject.SetActive(is_active);
				this.go_activity2[index].gameObject.SetActive(is_active);
                // The bubble timer for the index is switched together with the markers; Update
                // advances it every frame once the opening animation has ended.
                effect_bubble.ActiveBubbleTimer(index, is_active);

            }
        }

        public void UpdateUserInfo(string icon, int vip, bool rich)
        {
            // Passes OnDiamondClick, so a tap on the diamond display raises the Diamond event.
            ui_info.UpdateUserInfo(icon, vip, rich, OnDiamondClick);
        }

        public void UpdateUserDiamond(int diamond)
        {
            ui_info.UpdateUserDiamond(diamond);
        }

        void OnDiamondClick()
        {
            CallEvent(Event.Diamond);
        }

		

        internal void ShowDiamondInfo(bool p)
        {
            ui_info.gameObject.SetActive(p);
        }

		

        public void ShowSecret(bool b)
        {
			go_secret_effect.SetActive(b);
        }

        internal void StopSound()
        {
            // Stops the sound named by audio_name in the V2_Normal group.
            GlobalObject.instance.sound.StopSound(SoundGroupType.V2_Normal, audio_name);
        }

        internal void UpdateRank(string r)
        {
            AtlasDictionary.SetSprite(sprite_rank_title, r);
        }

        /// <summary>
        /// Shows the rank-up panel with its cost texts and the rank-up button. p decides whether
        /// the button can be used. SetRankFull hides these same labels again, so every label is
        /// switched back on here first.
        /// </summary>
        internal void UpdateRankInfo(int rank_curr, string turret_need, bool p, string material1, string material2, string material3, string pea, string diamond)
        {
            go_rank_up.SetActive(true);
            label_rank_material1.gameObject.SetActive(true);
            label_rank_material2.gameObject.SetActive(true);
            label_rank_material3.gameObject.SetActive(true);
            label_diamond_use.gameObject.SetActive(true);
            lable_pea_use.gameObject.SetActive(true);
            label_rank_turret.gameObject.SetActive(true);

            label_rank_turret.text = turret_need;
            label_rank_material1.text = material1;
            label_rank_material2.text = material2;
            label_rank_material3.text = material3;
            label_diamond_use.text = diamond;
            lable_pea_use.text = pea;
            btn_rank_up.SetActive(true);
            btn_rank_full.SetActive(false);
            UITool.SetButtonState(btn_rank_up, p);

            // btn_rank_up must have children named Background and FocusBg that carry a UISprite,
            // or these lookups throw.
            Transform btn_normal = btn_rank_up.transform.FindChild("Background");
            UISprite sprite_btn_normal = btn_normal.gameObject.GetComponent<UISprite>();

            Transform btn_selected = btn_rank_up.transform.FindChild("FocusBg");
            UISprite sprite_btn_selected = btn_selected.gameObject.GetComponent<UISprite>();

            if (p)
            {
                rankupbg.gameObject.SetActive(true);
                // Usable: right from the pea-use button leads to the rank-up button, and its
                // normal background is set to full white.
                FocusableKeyNavigation key = btn_pea_use.GetComponent<FocusableKeyNavigation>();
                key.onRight = btn_rank_up;
                key.onUp = btn_pea_use;
                key.onDown = btn_pea_use;

                sprite_btn_normal.color = new Color(1, 1, 1);
            }
            else
            {
                rankupbg.gameObject.SetActive(false);
                // Not usable: every pea-use link points to itself, so focus cannot reach the
                // disabled button. Its background is dimmed to half grey and its focus highlight
                // made transparent.
                FocusableKeyNavigation key = btn_pea_use.GetComponent<FocusableKeyNavigation>();
                key.onRight = btn_pea_use;
                key.onUp = btn_pea_use;
                key.onDown = btn_pea_use;

                sprite_btn_normal.color = new Color(0.5f, 0.5f, 0.5f);
                sprite_btn_selected.color = Color.clear;

            }
        }

        public void UpdateTurrentMul(string text)
        {
            label_turret_mul.text = text;
        }

        /// <summary>
        /// Full rank: the panel stays visible, but only the full badge shows, and all cost labels
        /// and the rank-up button are hidden.
        /// </summary>
        internal void SetRankFull()
        {
            go_rank_up.SetActive(true);
            btn_rank_full.SetActive(true);
            btn_rank_up.SetActive(false);
            label_rank_turret.gameObject.SetActive(false);
            label_rank_material1.gameObject.SetActive(false);
            label_rank_material2.gameObject.SetActive(false);
            label_rank_material3.gameObject.SetActive(false);
            label_diamond_use.gameObject.SetActive(false);
            lable_pea_use.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only toggles the pea-use group's visibility; its label text comes from UpdateRankInfo.
        /// </summary>
        internal void SetPeaUse(bool use_pea)
        {
            go_pea_use.SetActive(use_pea);
            
        }

        public void PlayRankEffect()
        {
            go_rank_effect.SetActive(true);
            // GetComponentsInChildren without includeInactive skips inactive objects, so the
            // effect is activated first. Each tween then restarts from its beginning.
            UITweener[] tweens = go_rank_effect.GetComponentsInChildren<UITweener>();
            foreach (UITweener tween in tweens)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }

        /// <summary>
        /// Public so it can end the effect from outside; Start also calls it to hide the effect at
        /// startup.
        /// </summary>
        public void OnRankEffectEnd()
        {
            go_rank_effect.SetActive(false);
        }
    }
}
