/*
 * Drives the game-selection menu, made of a row of UIGameButton entries, a pirate panel and a home
 * arrow. Init must run first: it resolves the animation controller, registers drag and click
 * handlers on each button, prepares the pirate panel, selects Game1 and hides the view. The type
 * field holds the current selection, and SetChildrenState and Show style the button whose ID
 * equals it. Clicks pass unchanged to the callback from RegistClickFun. The lock methods grey out
 * buttons based on the player's money or VIP level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using com.brabenor.ui;
using com.brabenor.fish.ui;
using com.brabenor.commonality.inter;
using com.brabenor.commonality;


using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class UISelectGameButtonView : UIViewM
    {

        public enum SelectType
        {
            Game1 = 0,
            Game2,
            Game3,
            Game4,
            Race_Week,
            Race_Daily,
            Race_Vip,
            Race_More
        };

        [SerializeField]
        private UIPlayAnimationController ctl;

        [SerializeField]
        private Color col_select;

        [SerializeField]
        private Color col_unselect;

        [SerializeField]
        private PirateWandted pirate_wandted;

        [SerializeField]
        private UISprite home_arrow;

        [SerializeField]
        private UIGameButton[] gbs;

        /// <summary>
        /// Holds the current selection, which is compared with each UIGameButton.ID to decide which
        /// button is highlighted.
        /// </summary>
        SelectType type = SelectType.Game1;

        private Action<SelectType> fun;

        private PriateEvent pirate_event;

        private string clip_name1 = "SelectButtonAnim1";
        private string clip_name2 = "SelectButtonAnim2";

        private string clip_name3 = "SelectButtonAnim3";
        private string clip_name4 = "SelectButtonAnim4";

        public void Init()
        {
            pirate_event = PriateEvent.None;
            if (ctl == null)
            {
                // Falls back to a controller on the same GameObject when none is assigned in the
                // inspector; if neither exists, no finish callback is registered.
                ctl = this.GetComponent<UIPlayAnimationController>();
            }
            if (ctl != null)
            {
                // AnimEnd runs when the controller's clip finishes; it reapplies the pirate panel
                // rule and restyles the buttons.
                ctl.SetFinished(AnimEnd);
            }
            foreach (var item in gbs)
            {
                // Unity's bool check skips unassigned or destroyed entries, so a partly filled
                // array is tolerated.
                if (item)
                {
                    item.RegistDragFun(OnDrag);
                    item.RegistClickFun(OnSelectButton);
                }
            }
            pirate_wandted.InitData();
            // Selecting Game1 before Hide means Show always has a defined button to highlight.
            InitButtonState(SelectType.Game1);
            SetPirateWandtedActive(true);
            HomeArrowActive(false);
            Hide();
        }

        public void reSetFocus()
        {
            // Gives NGUI hover focus to the second button in the array, whatever the current
            // selection is.
            if (gbs[1] != null)
            {
                UICamera.hoveredObject = gbs[1].gameObject;
            }
        }

        public void OnUpdate(float deltaTime)
        {
            pirate_wandted.OnUpdate(deltaTime);
        }

        public void RegistClickFun(Action<SelectType> fun)
        {
            this.fun = fun;
        }

        /// <summary>
        /// Accepts any SelectType; a type that matches no button's ID leaves every button
        /// unselected.
        /// </summary>
        public void InitButtonState(SelectType type)
        {
            this.type = type;
            if (type == SelectType.Game1)
            {
                SetButtonPosition(type, SelectType.Game3, SelectType.Game2);
            }
            else if (type == SelectType.Game2)
            {
                SetButtonPosition(type, SelectType.Game1, SelectType.Game3);
            }
            else if (type == SelectType.Game3)
            {
                SetButtonPosition(type, SelectType.Game2, SelectType.Game1);
            }
            SetChildrenState();
        }

        public void HomeArrowActive(bool active)
        {
            if (home_arrow)
            {
                home_arrow.gameObject.SetActive(active);
            }
        }

        private void OnDrag(Vector2 delta)
        {
        }

        private void PlayAnim(Vector2 delta, string clipname1, string clipname2, SelectType type1, SelectType type2)
        {
            SetPirateWandtedActive(false);
            if (delta.x > 0)
            {
                ctl.SetClipName(clipname1);
                type = type1;
                ctl.Play(false, false);
            }
            else if (delta.x < 0)
            {
                ctl.SetClipName(clipname2);
                type = type2;
                ctl.Play(true, false);
            }
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
        }

        /// <summary>
        /// Uses the type that is current when the animation ends.
        /// </summary>
        private void AnimEnd()
        {
            SetPirateWandtedActive(true);
            SetChildrenState();
        }

        private void OnSelectButton(SelectType id)
        {
            // Clicks that arrive before RegistClickFun are dropped rather than queued.
            if (fun!=null)
            {
                fun(id);
            }
        }

        private IEnumerator WaitAndPrint(float waitTime, GameObject gameObject)
        {
            yield return new WaitForSeconds(waitTime);

            UICamera.hoveredObject = gameObject;
        } 

        public GameObject getButtonByMode(GameInfo.Mode mode)
        {
            // Only SINGLE maps to a button, the first one in the array; every other mode returns
            // null.
            if (mode == GameInfo.Mode.SINGLE)
            {
                return gbs[0].gameObject;
            }
            return null;
        }

        /// <summary>
        /// Only the button whose ID matches the current type is coloured, activated and animated;
        /// the others get the unselected colour and their children are deactivated.
        /// </summary>
        private void SetChildrenState()
        {
            foreach (var item in gbs)
            {
                if (item && type != item.ID)
                {
                    item.SetChildrenColor(col_unselect);
                    item.SetChildrensActive(false);
                }
                if (item && type == item.ID)
                {
                    item.SetChildrenColor(col_select);
                    item.SetChildrensActive(true);
                    item.PlayAnim();
                    
                }
            }
        }

        public void Show()
        {
            // Unlike SetChildrenState, this touches only the selected button, so the other buttons
            // keep whatever styling they last had; it also moves NGUI hover focus to the selected
            // button.
            base.Show();
            foreach (var item in gbs)
            {
                if (item && type == item.ID)
                {
                    item.SetChildrenColor(col_select);
                    item.SetChildrensActive(true);
                    item.PlayAnim();
                    UICamera.hoveredObject = item.gameObject;
                }
            }
        }

        private void SetButtonPosition(SelectType type,SelectType type_left,SelectType type_right)
        {
        }


        public void SetPirateWandtedActive(bool active)
        {
            // A request to activate does nothing while the global pirate event is at Begin; every
            // other call, including an activation request outside that state, hides the panel.
            if (active && GlobalObject.g_switch.pirate_event == PriateEvent.Begin)
            {
                return;
            }
            pirate_wandted.Hide();
        }

        /// <summary>
        /// Game1 is always unlocked; Game2 and Game3 lock only when money is negative, so a balance
        /// of 0 unlocks them. Buttons with other IDs are left alone.
        /// </summary>
        public void SetButtonLockNormalActive(GameMoney gm)
        {
            foreach (var item in gbs)
            {
                if (item)
                {
                    if (item.ID == SelectType.Game1)
                    {
                        item.LockSpriteActive(false);
                    }
                    else if (item.ID == SelectType.Game2)
                    {
                        if (gm.money >= 0)
                        {
                            item.LockSpriteActive(false);
                        }
                        else
                        {
                            item.LockSpriteActive(true);
                        }
                    }
                    else if (item.ID == SelectType.Game3)
                    {
                        if (gm.money >= 0)
                        {
                            item.LockSpriteActive(false);
                        }
                        else
                        {
                            item.LockSpriteActive(true);
                        }
                    }
                }
            }           
        }

        public void SetButtonLockVipActive(int vip)
        {
            foreach (var item in gbs)
            {
                if (item && item.ID == SelectType.Game4)
                {
                    // A VIP level of 3 or higher unlocks Game4, so level 2 keeps it locked; the
                    // loop stops at the first Game4 button.
                    if (vip >= 3)
                    {
                        item.LockSpriteActive(false);
                    }
                    else
                    {
                        item.LockSpriteActive(true);
                    }

                    break;
                }
            }
        }
    }
}
