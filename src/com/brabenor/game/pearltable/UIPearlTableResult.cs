/*
 * Plays the end-of-round result screen as a chain of steps linked by callbacks. PlayResultAnim
 * shows the view, turns the timeout back on, picks the success or fail title and starts the Title
 * step. When the title's scale tween ends, its callback starts Goods if prizes were won, or goes
 * straight to ButtonPlay if not. Goods slides in its text and then plays one GetGoods slot per
 * prize entry. A button click or the timeout runs ResultAnimEnd, which resets every step through
 * InitData before it calls the registered callback.
 */
using com.brabenor.commonality.inter;
using com.brabenor.config;
using com.brabenor.game.fish;
using com.brabenor.game.treasure;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using com.brabenor.ui;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.game.pearltable
{
    /// <summary>
    /// The result screen. The title animates first, then the prize list or the "nothing won" text,
    /// and then the exit button appears. The callback fires when the player clicks the button or
    /// after a timeout.
    /// </summary>
    public class UIPearlTableResult : UIViewM
    {

        [SerializeField]
        private GameObject button;
        [SerializeField]
        private UISprite sprite_title;

        [SerializeField]
        private Title title;
        [SerializeField]
        private Goods goods;

        /// <summary>
        /// Holds only one exit callback, since RegistCallBack replaces any earlier one rather than
        /// adding to it.
        /// </summary>
        private Action fun;

        private MyTimer force_exit;
        /// <summary>
        /// Being serialized, a value set in the inspector replaces the 10 s default.
        /// </summary>
        [SerializeField]
        private float force_waiting = 10f;

        private void Awake()
        {
            // The timeout for this screen, force_waiting, is 10 s by default. Awake reads the
            // value before it creates the timer.
            force_exit = new MyTimer(ForceExitGame,force_waiting, MyTimer.TimerType.Normal);
        }
        public void Init()
        {
            // The click handler takes the clicked GameObject, so ForceExitGame passes null to
            // reach the same exit path.
            UITool.RegistClickFun(button, ResultAnimEnd);
            if (GlobalUI.instance)
            {
                // The "nothing won" label gets its localized "UnGetGoods" text once here, and only
                // when GlobalUI exists.
                goods.SetGoodsText(GlobalUI.instance.GetText("UnGetGoods"));
            }
            InitData();
        }
        void Update()
        {
            // The timeout is switched off in InitData and back on in PlayResultAnim, so only the
            // time the screen is visible counts toward it.
            if (force_exit != null)
            {
                force_exit.OnUpdate();
            }
        }

        /// <summary>
        /// When the player does nothing, this exits just as a button click would.
        /// </summary>
        void ForceExitGame()
        {
            ResultAnimEnd(null);
        }

        /// <summary>
        /// Uses the same comma-joined "id^num" format that GameResultData builds in items_data.
        /// </summary>
        void Test()
        {
            InitData();
            PlayResultAnim("pea1^5,pea5^4,pea9^10");
        }

        public void RegistCallBack(Action fun)
        {
            this.fun = fun;
        }

        /// <summary>
        /// Resets both sub-animations, hides the button, pauses the timeout and hides the screen.
        /// It runs on Init and again on every exit, so the screen can be used again.
        /// </summary>
        void InitData()
        {
            // These two lines set up the default chain, where the title ends into GoodsPlay and
            // the goods end into ButtonPlay.
            title.InitData(GoodsPlay);
            goods.InitData(ButtonPlay);
            ButtonActvie(false);
            if (force_exit != null)
            {
                force_exit.TimerEnabled = false;
            }
            Hide();
        }

        public void PlayResultAnim(string goods_ids)
        {
            Show();
            if (force_exit != null)
            {
                force_exit.ResumeTimerEnabled();
            }
            // With no goods, the title's callback is switched to ButtonPlay, so the goods step is
            // skipped.
            title.got_pearl_fish = !string.IsNullOrEmpty(goods_ids);
            if (!string.IsNullOrEmpty(goods_ids))
            {
                SetTitle("PeaMonster_Catch_Success");

                goods.SetGoodsId(goods_ids);
            }
            else
            {
                SetTitle("PeaMonster_Catch_Fail");
                // This overwrites the title's GoodsPlay callback for the current run only.
                // InitData runs again on exit and restores GoodsPlay, so a later run with prizes
                // still plays the goods step.
                title.InitData(ButtonPlay);
            }
            title.StartPlay();
        }

        void GoodsPlay()
        {
            goods.StartPlay();
        }

        void ButtonPlay()
        {
            StartCoroutine(ShowButton());
        }

        IEnumerator ShowButton()
        {
            // Waits 0.3 s after the last animation before the exit button appears.
            yield return new WaitForSeconds(0.3f);
            ButtonActvie(true);
        }

        void ResultAnimEnd(GameObject go)
        {
            // The screen is reset and hidden before the callback runs. The game's callback then
            // sets its state to None and returns to the menu.
            InitData();
            if (fun != null)
            {
                fun();
            }
        }


        void ButtonActvie(bool active)
        {
            if (button)
            {
                button.SetActive(active);
            }
        }

        internal void SetTitle(string p)
        {
            AtlasDictionary.SetSprite(sprite_title, p);
        }
        /// <summary>
        /// Base class for one step of the sequence. When the step ends, its callback starts the
        /// next one.
        /// </summary>
        public abstract class UIAnim : UIView
        {
            public EventDelegate.Callback callback;
            protected abstract void Play();
            protected abstract void Init();

            /// <summary>
            /// Each step starts hidden with its callback stored, and StartPlay shows it and runs
            /// Play. A step can be set up ahead of time and started later by the previous step's
            /// callback.
            /// </summary>
            public void InitData(EventDelegate.Callback callback)
            {
                this.callback = callback;
                this.Hide();
                this.Init();
            }
            public void StartPlay()
            {
                this.Show();
                this.Play();
            }
        }
        [System.Serializable]
        protected class Title : UIAnim
        {
            [SerializeField]
            private TweenColor tween_col_title;
            [SerializeField]
            private TweenScale tween_scale_title;

            public bool got_pearl_fish = false;
            /// <summary>
            /// Only the scale tween carries the callback, because the color tween is given null.
            /// The step ends when the scale finishes, whatever the color tween's length.
            /// </summary>
            protected override void Play()
            {
                this.Show();
                TweenAnimControl.TweenScalePlay(tween_scale_title,
                     tween_scale_title.from, tween_scale_title.to,
                     tween_scale_title.duration, tween_scale_title.delay,
                     tween_scale_title.animationCurve, callback);
                TweenAnimControl.TweenColorPlay(tween_col_title,
                    tween_col_title.from, tween_col_title.to,
                    tween_col_title.duration, tween_col_title.delay,
                    tween_col_title.animationCurve, null);
                // The pearl sound plays only on the success path, where PlayResultAnim set
                // got_pearl_fish from a non-empty goods string.
                if (got_pearl_fish)
                {
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,
                        (int)SoundV2.Sound_Got_Pea,false);
                }
            }

            protected override void Init()
            {

            }
        }
        [System.Serializable]
        protected class Goods : UIAnim
        {
            [SerializeField]
            private TweenPosition tween_pos_goods_text;
            [SerializeField]
            private UILabel un_get_goods;
            [SerializeField]
            private TweenColor tween_col_unGet;
            [SerializeField]
            private List<GetGoods> goods;
            //id1^5,id2^45
            private string ids;

            /// <summary>
            /// Hides the slide text, the "nothing won" label and every slot, skipping null slots,
            /// so the next Play starts from a blank state.
            /// </summary>
            protected override void Init()
            {
                GoodsTextActvie(false);
                UnGetGoodsActive(false);
                foreach (GetGoods g in goods)
                {
                    if (g)
                    {
                        g.Hide();
                    }
                }

            }
            /// <summary>
            /// The slide's end callback is GoodsTextAnimEnd, so the prize slots appear only once
            /// the text has arrived.
            /// </summary>
            protected override void Play()
            {
                GoodsTextActvie(true);
                TweenAnimControl.TweenPositionPlay(tween_pos_goods_text,
                     tween_pos_goods_text.from, tween_pos_goods_text.to,
                     tween_pos_goods_text.duration, tween_pos_goods_text.delay,
                     tween_pos_goods_text.animationCurve, GoodsTextAnimEnd);
            }

            public void SetGoodsText(string text)
            {
                if (un_get_goods)
                {
                    un_get_goods.text = text;
                }
            }

            public void SetGoodsId(string ids)
            {
                this.ids = ids;
            }

            public void SetPosition(Vector3 vect)
            {
                this.GetTransform().localPosition = vect;
            }

            void GoodsTextAnimEnd()
            {
                if (string.IsNullOrEmpty(ids))
                {
                    UnGetGoodsActive(true);
                    TweenAnimControl.TweenColorPlay(tween_col_unGet,
                        tween_col_unGet.from, tween_col_unGet.to,
                        tween_col_unGet.duration, tween_col_unGet.delay,
                        tween_col_unGet.animationCurve, callback);
                }
                else
                {
                    // Only as many entries are shown as there are GetGoods slots. Each slot starts
                    // later by its index, and only the last shown entry fires the callback that shows
                    // the exit button.
                    string[] items = ids.Split(',');
                    int length = items.Length;

                    int count = goods.Count;

                    for (int i = 0; i < length; i++)
                    {
                        if (i < count)
                        {
                            // Staggers the slots by their own scale duration. With a 0.5 s
                            // duration, slots 0, 1 and 2 start after 0, 0.5 and 1.0 s.
                            float delay = goods[i].GetTweenScaleDuration * i;
                            // The slide's end x grows with the index, for example 0, 110 and 220
                            // for three items.
                            float x = 110 * i;
                            // Each entry is expected as "id^num". The part before '^' picks the
                            // item data and the part after it is shown as the count text.
                            string[] args = items[i].Split('^');

                            TreasureItemData item = GameConfig.GetTreasureItemData(args[0]);
                            // An id with no treasure data leaves the slot's sprite and chip as
                            // they were, but the count is still set and the slot still plays.
                            if (item != null)
                            {
                                goods[i].SetSpriteGoodsName(item.skin);
                                goods[i].SpriteChipActive(false);
                            }

                            goods[i].SetGoodsNum(args[1]);
                            // With 5 entries and 3 slots, Math.Min gives 3, so slot 2 carries the
                            // callback and entries 3 and 4 are not shown. With 2 entries, slot 1
                            // carries it.
                            goods[i].Play(delay, x, i == Math.Min(length, count) - 1 ? callback : null);
                        }
                    }

                }
            }


            void SetGoodsActive(GetGoods goods, bool active)
            {
                if (goods)
                {
                    goods.gameObject.SetActive(active);
                }
            }

            void GoodsTextActvie(bool active)
            {
                if (tween_pos_goods_text)
                {
                    tween_pos_goods_text.gameObject.SetActive(active);
                }
            }
            void UnGetGoodsActive(bool active)
            {
                if (un_get_goods)
                {
                    un_get_goods.gameObject.SetActive(active);
                }
            }
        }
    }
}
