/*
 * Lays out a row of bet buttons aligned left, centre or right, shows each button's label in a
 * plain or a special style, and dims or locks individual buttons. A click is forwarded by index
 * only while that button is enabled, and an optional marker can be moved onto a chosen button.
 */
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UIBetView : com.brabenor.ui.UIViewM
    {
        [SerializeField]
        private GameObject go_select;
        /// <summary>
        /// One button in the row. Its index is fixed by Set, and clicks pass through only while
        /// bEnable is true, which defaults to false until SetBetEnable runs.
        /// </summary>
        [Serializable]
        private class BetButton
        {
            [SerializeField]
            private UISprite spriteBG;
            [SerializeField]
            private UISprite spriteFG;
            [SerializeField]
            private GameObject go_bet;
            [SerializeField]
            private UILabel label_rate;
            [SerializeField]
            private UIWidget widget;

            private int index;
            private Action<int> fun;
            private bool bEnable;

            private void OnBetClick(GameObject go)
            {
                if (bEnable)
                {
                    fun(index);
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/COMMON_FLIP_CARD_SOUND_B");
                }
            }

            internal void Set(int index, Action<int> fun)
            {
                // Assigning onClick replaces any earlier handler, so calling Set again does not
                // stack clicks.
                UIEventListener.Get(go_bet).onClick = OnBetClick;
                this.index = index;
                this.fun = fun;
            }

            internal void Hide()
            {
                go_bet.SetActive(false);
            }

            internal void Show(Vector3 vector3, string p)
            {
                go_bet.SetActive(true);
                go_bet.transform.localPosition = vector3;
                label_rate.text = p;
            }
            /// <summary>
            /// The first character chooses the layout. 'f' shows the text after it, '+' shows the
            /// whole string, and anything else hides the text and shows only a fixed sprite. An
            /// empty string moves the button but keeps its previous look.
            /// </summary>
            internal void CrazyShow(Vector3 vector3, string p)
            {
                go_bet.SetActive(true);
                go_bet.transform.localPosition = vector3;
                if (p != string.Empty)
                {
                    char ch = p[0];
                    if (ch == 'f')//翻倍下注
                    {
                        label_rate.transform.localPosition = new Vector3(25, 4, 0);
                        label_rate.text = p.Substring(1);
                        spriteBG.spriteName = "gy-4";
                        spriteFG.transform.localPosition = new Vector3(-84, 4, 0);
                        spriteFG.spriteName = "gy-11";
                        spriteFG.MakePixelPerfect();
                    }
                    else if (ch == '+')//追加下注
                    {
                        label_rate.transform.localPosition = new Vector3(0, 4, 0);
                        label_rate.text = p;
                        spriteBG.spriteName = "gy-6";
                        spriteFG.spriteName = string.Empty;
                    }
                    else//实际倍数
                    {
                        label_rate.text = string.Empty;
                        spriteBG.spriteName = "gy-5";
                        spriteFG.transform.localPosition = new Vector3(0, 4, 0);
                        spriteFG.spriteName = "gy-10";
                        spriteFG.MakePixelPerfect();
                    }

                }
           

             
            }

            internal void SetApha(float alpha)
            {
                widget.alpha = alpha;
            }

            internal void SetEnable(bool enable)
            {
                bEnable = enable;
            }


            internal Vector3 GetPostion()
            {
                return go_bet.transform.position;
            }
        }

        [SerializeField]
        private BetButton[] bet_buttons;

        [SerializeField]
        private float offset;

        public enum AlignButton
        {
            Left,
            Center,
            Right
        }

        [SerializeField]
        private UISprite sprite_bg;

        [SerializeField]
        private AlignButton align_button = AlignButton.Center;


        /// <summary>
        /// Every button gets the same callback with its own index, and all of them start hidden.
        /// </summary>
        public void Init(Action<int> fun)
        {
            for (int i = 0; i < bet_buttons.Length; i++)
            {
                bet_buttons[i].Set(i, fun);
                bet_buttons[i].Hide();
            }
            if (go_select != null)
            {
                go_select.SetActive(false);
            }
        }

        /// <summary>
        /// With offset 100 and 3 rates, Center gives left -100, placing buttons at -100, 0 and 100.
        /// Right gives left -200, placing them at -200, -100 and 0. The background becomes 100×3+60
        /// = 360 wide. bet_rate must not be longer than bet_buttons.
        /// </summary>
        internal void SetBet(string[] bet_rate)
        {
            float left = 0;
            switch (align_button)
            {
                case AlignButton.Left:
                    left = 0;
                    break;
                case AlignButton.Center:
                    left = -offset * (bet_rate.Length - 1) / 2;
                    break;
                case AlignButton.Right:
                    left = -offset * (bet_rate.Length - 1);
                    break;
            }


            for (int i = 0; i < bet_rate.Length; i++)
            {
                bet_buttons[i].Show(new Vector3(left + offset * i, 0, 0), bet_rate[i]);
            }
            for (int i = bet_rate.Length; i < bet_buttons.Length; i++)
            {
                bet_buttons[i].Hide();
            }
            if (sprite_bg != null)
            {
                sprite_bg.width = (int)(offset * bet_rate.Length + 60);
            }
        }
        /// <summary>
        /// Uses the same alignment and sizing as SetBet but shows each label through CrazyShow.
        /// </summary>
        internal void SetCrazyBet(string[] bet_rate)
        {
            float left = 0;
            switch (align_button)
            {
                case AlignButton.Left:
                    left = 0;
                    break;
                case AlignButton.Center:
                    left = -offset * (bet_rate.Length - 1) / 2;
                    break;
                case AlignButton.Right:
                    left = -offset * (bet_rate.Length - 1);
                    break;
            }


            for (int i = 0; i < bet_rate.Length; i++)
            {
                bet_buttons[i].CrazyShow(new Vector3(left + offset * i, 0, 0), bet_rate[i]);
            }
            for (int i = bet_rate.Length; i < bet_buttons.Length; i++)
            {
                bet_buttons[i].Hide();
            }
            if (sprite_bg != null)
            {
                sprite_bg.width = (int)(offset * bet_rate.Length + 60);
            }
        }
        /// <summary>
        /// A disabled button is drawn at half alpha and its clicks are dropped. Buttons beyond
        /// bet_enable.Length keep their current state.
        /// </summary>
        internal void SetBetEnable(bool[] bet_enable)
        {
            for (int i = 0; i < bet_enable.Length; i++)
            {
                bet_buttons[i].SetApha(bet_enable[i] ? 1.0f : 0.5f);
                bet_buttons[i].SetEnable(bet_enable[i]);
            }
        }

        /// <summary>
        /// A negative index hides the marker. Unlike Init, this method does not check whether
        /// go_select is null.
        /// </summary>
        internal void ShowBetTap(int index)
        {
            if (index >= 0)
            {
                go_select.gameObject.SetActive(true);
                go_select.transform.position = bet_buttons[index].GetPostion();
            }
            else
            {
                go_select.gameObject.SetActive(false);
            }
        }
    }
}
