/*
 * Shows a treasure-hunt result as a chain of staged animations and closes it on a button click or
 * a timeout. PlayResultAnim stores the amount, pearl type and prize ids, then shows the view,
 * starts the close timer and plays the title. Each part's finish callback, wired in InitData,
 * starts the next part: title, money, prizes with a coin count-up alongside, pearl or skipped,
 * then button. Closing resets everything through InitData before calling the RegistCallBack
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.brabenor.config;
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using UnityEngine;

namespace com.brabenor.game.treasure
{
    /// <summary>
    /// 寻宝结果UI
    /// </summary>
    public class UITreasureResult : UIViewM 
    {
        [SerializeField]private GameObject button;///结算按钮

        [SerializeField]private UISprite sprite_title;///Title标题

        [SerializeField]private Title title;

        [SerializeField]private Money money;

        [SerializeField]private Pearl pearl;

        [SerializeField]private Goods goods;

        /// <summary>
        /// Seconds, handed to the timer in Awake. Changing the field later does not change the
        /// timer that already exists.
        /// </summary>
        [SerializeField]private float force_waiting = 10; ///自动关闭等待时间错
        private bool isGetPearl;

        private int money_num;

        private Action fun;//结算执行事件

        private MyTimer force_exit;

        /// <summary>
        /// Static and shared by all instances. When it is set, ResultAnimEnd hands hover focus back
        /// to that object if it is still active, then clears it.
        /// </summary>
        public static GameObject lastFocus = null;

        private void Awake()
        {
            // InitData disables this timer and PlayResultAnim resumes it, so it counts only while
            // a result is on screen.
            force_exit = new MyTimer(ForceExitGame, force_waiting, MyTimer.TimerType.Normal);
        }

        public void Init()
        {
            // A click closes the result the same way the timeout does, through ResultAnimEnd.
            UITool.RegistClickFun(button, ResultAnimEnd);

            if (GlobalUI.instance)
            {
                pearl.SetPearlText(GlobalUI.instance.GetText("UnGetPearl"));
                goods.SetGoodsText(GlobalUI.instance.GetText("UnGetGoods"));
            }

            // InitData hides the view and rewires the chain, so nothing is visible until
            // PlayResultAnim runs.
            InitData();
        }

        void Update()
        {
            if (force_exit != null)
            {
                // The timer advances only here, so it stops counting while this component is
                // disabled or its object is inactive.
                force_exit.OnUpdate();
            }
        }

        void ForceExitGame()
        {
            // Passes null as the clicked object. ResultAnimEnd does not read it.
            ResultAnimEnd(null);
        }

        private void Test()
        {
            InitData();
            // Shows the prize string format: comma-separated entries, each made of an item id and
            // a count joined by ^.
            PlayResultAnim(10000, string.Empty, "cbt3^5,cbt1^4,cbt5^10,cbt1^6,cbt1^8");
        }

/**************************************************************************/
/*                              内部函数                                                                            */
/**************************************************************************/
        /// <summary>
        /// 注册结算结束相应的方法
        /// </summary>
        /// <param name="fun"></param>
        public void RegistCallBack(Action fun)
        {
            this.fun = fun;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Each part's callback starts the next: the title leads to money, money to prizes,
            // prizes to pearl, and pearl to the button.
            title.InitData(MoneyPlay);
            money.InitData(GoodsPlay);
            goods.InitData(PearlPlay);
            pearl.InitData(ButtonPlay);

            ButtonActvie(false);
            // Resets the count-up label to 0 so the next showing starts from zero.
            money.SetMoney(0);

            if (force_exit != null)
            {
                force_exit.TimerEnabled = false;
            }

            // The view is hidden only after every part is reset, and it stays hidden until
            // PlayResultAnim calls Show.
            Hide();
        }

        public void PlayResultAnim(int money,string pearl_type, string goods_ids)///开始播放结果动画
        {
            Show();
            if (force_exit != null)
            {
                force_exit.ResumeTimerEnabled();
            }
            // A pearl type with no config entry is treated as no pearl.
            TreasureItemData data = GameConfig.GetTreasureItemData(pearl_type);
            // The prize row sits at y = -32 when a pearl is shown and drops to -80 without one. x
            // stays at 50.
            Vector3 pos = new Vector3(50, -32, 0);
            if (data != null)
            { 
                // IsGetPearl must be set before the title starts, because PearlPlay reads it when
                // the prize step ends.
                pearl.IsGetPearl = true;
                pearl.SetPearlSprite(data.skin);
                goods.SetPosition(pos);//若有完美奖励，奖品栏位置上移
            }
            else 
            {
                pos.y = -80;
                goods.SetPosition(pos);
                pearl.IsGetPearl = false;
            }
            money_num = money;
            // The ids are only stored here. They are split when the prize text slide ends.
            goods.SetGoodsId(goods_ids);

            // Only the title is started here. The rest of the chain runs from the callbacks.
            title.StartPlay();
        }

/********************************5个动画*******************************************************/
        private void MoneyPlay()
        {
            money.StartPlay();
        }

        private void PearlPlay()
        {
            // Without a pearl, the pearl panel is never shown and the button step follows the
            // prizes directly.
            if (pearl.IsGetPearl)
            {
                pearl.StartPlay();
            }
            else
            {
                ButtonPlay();
            }
        }

        private void GoodsPlay()
        {
            goods.StartPlay();
            // The count-up runs as a coroutine beside the prize animation. It neither waits for
            // the chain nor signals it.
            StartCoroutine(MoneyAnimPlay());
        }

        private void ButtonPlay()
        {
            StartCoroutine(ShowButton());
        }

        IEnumerator MoneyAnimPlay()
        {
            money.MoneyLabelActvie(true);
            int num = 10;
            // The amount is counted in ten equal steps plus the remainder. For 10005, average is
            // 1000 and difference is 5, so the label reads 1000, 2000 … 10000, then 10005.
            int average = money_num / num;
            int difference = money_num - average * num;
            int curr_money = 0;

            // Amounts of ten or less count up by one per step. For example, 7 shows 1 to 7 and
            // adds nothing at the end, while 0 runs no steps and ends at 0.
            if (money_num <= num)
            {
                num = money_num;
                average = 1;
                difference = 0;
            }

            for (int i = 0; i < num; i++)
            {
                // Each step waits 10 ms, so a large amount takes about 0.11 s for its 10 steps
                // plus the final one.
                yield return new WaitForSeconds(10.0f / 1000.0f);
                curr_money += average;
                money.SetMoney(curr_money);
            }

            yield return new WaitForSeconds(10.0f / 1000.0f);
            curr_money += difference;
            money.SetMoney(curr_money);
        }
        
        IEnumerator ShowButton()
        {
            // The button, hidden since InitData, appears 0.3 s after the last part ends, so the
            // close click is possible only after the chain has finished.
            yield return new WaitForSeconds(0.3f);
            ButtonActvie(true);
        }
/*************************************************************************************************/

        /// <summary>
        /// 寻宝结果动画结束
        /// </summary>
        void ResultAnimEnd(GameObject go)
        {
            // Resetting first hides the view and stops the timer before the callback runs, so the
            // callback finds the result already closed.
            InitData();

            if (fun != null)
            {
                fun();
            }
            if (lastFocus != null)
            {
                // Focus goes back only to an object that is still active. In either case the
                // stored reference is cleared.
                if (lastFocus.activeSelf)
                {
                    UICamera.hoveredObject = lastFocus;
                }
                lastFocus = null;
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
        /// 动画UI
        /// </summary>
        public abstract class UIAnim : UIView
        {
            /// <summary>
            /// 结束执行事件
            /// </summary>
            public EventDelegate.Callback callback;

            /// <summary>
            /// Subclasses reveal their first piece and start its tween here. They must end by
            /// invoking callback, or the next part never starts.
            /// </summary>
            protected abstract void Play();

            /// <summary>
            /// Subclasses hide all their pieces here. InitData calls it after storing the callback
            /// and hiding the panel.
            /// </summary>
            protected abstract void Init();

            /// <summary>
            /// 初始化数据
            /// </summary>
            public void InitData(EventDelegate.Callback callback)
            {
                // The callback is stored before Init, so the next StartPlay ends with this step.
                // Calling InitData again replaces it.
                this.callback = callback;
                Hide();
                Init();
            }

            /// <summary>
            /// 开始动画
            /// </summary>
            public void StartPlay()
            {
                Show();
                Play();
            }
        }


        /// <summary>
        /// 标题UI
        /// </summary>
        [Serializable]
        protected class Title : UIAnim
        {
            /// <summary>
            /// 标题颜色
            /// </summary>
            [SerializeField]
            private TweenColor tween_col_title;
            /// <summary>
            /// 标题缩放
            /// </summary>
            [SerializeField]
            private TweenScale tween_scale_title;

            [SerializeField]
            protected override void Play()
            {
                Show();
                // Only the scale tween carries callback, so the money part starts when the title
                // finishes scaling, whatever the colour tween is doing.
                TweenAnimControl.TweenScalePlay(tween_scale_title,
                    tween_scale_title.from, tween_scale_title.to,
                    tween_scale_title.duration, tween_scale_title.delay, tween_scale_title.animationCurve,
                    this.callback);
                TweenAnimControl.TweenColorPlay( tween_col_title,
                    tween_col_title.from, tween_col_title.to,
                    tween_col_title.duration, tween_col_title.delay, tween_col_title.animationCurve);

                GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 18);
            }

            protected override void Init()
            {
            }
        }

        /// <summary>
        /// 显示金币数量
        /// </summary>
        [Serializable]
        public class Money : UIAnim
        {
            /// <summary>
            /// 金额文本
            /// </summary>
            [SerializeField]
            private TweenPosition tween_pos_money_text;
            /// <summary>
            /// 金额标签
            /// </summary>
            [SerializeField]
            private TweenPosition tween_pos_money_icon;
            /// <summary>
            /// 金额
            /// </summary>
            [SerializeField]
            private UILabel label_money;

            protected override void Init()
            {
                // All three pieces start hidden. Play, the text-slide end and the outer count-up
                // reveal them in turn.
                MoneyTextActvie(false);
                MoneyIconActvie(false);
                MoneyLabelActvie(false);
            }

            protected override void Play()
            {
                // The icon and the count label stay hidden here. The icon appears when the text
                // slide ends, and the label when UITreasureResult starts the count-up.
                MoneyTextActvie(true);
                MoneyIconActvie(false);
                MoneyLabelActvie(false);
                TweenAnimControl.TweenPositionPlay( tween_pos_money_text,
                    tween_pos_money_text.from, tween_pos_money_text.to,
                    tween_pos_money_text.duration, tween_pos_money_text.delay, tween_pos_money_text.animationCurve,
                    MoneyTextAnimEnd);
            }

            private void MoneyTextAnimEnd()
            {
                MoneyIconActvie(true);
                // When the icon slide finishes, it fires callback, which in UITreasureResult
                // starts the prizes and the count-up.
                TweenAnimControl.TweenPositionPlay( tween_pos_money_icon,
                    tween_pos_money_icon.from, tween_pos_money_icon.to,
                    tween_pos_money_icon.duration, tween_pos_money_icon.delay, tween_pos_money_icon.animationCurve,
                    this.callback);
            }

            private void MoneyTextActvie(bool active)
            {
                if (tween_pos_money_text)
                {
                    tween_pos_money_text.gameObject.SetActive(active);
                }
            }

            private void MoneyIconActvie(bool active)
            {
                if (tween_pos_money_icon)
                {
                    tween_pos_money_icon.gameObject.SetActive(active);
                }
            }

            public void MoneyLabelActvie(bool active)
            {
                if (label_money)
                {
                    label_money.gameObject.SetActive(active);
                }
            }

            public void SetMoney(int money)
            {
                if (label_money)
                {
                    label_money.text = money.ToString();
                }
            }
        }


        /// <summary>
        /// 珍珠显示
        /// </summary>
        [Serializable]
        protected class Pearl : UIAnim
        {
            /// <summary>
            /// 获得珍珠
            /// </summary>
            [SerializeField]
            private UISprite sprite_pearl;
            /// <summary>
            /// 未获得珍珠
            /// </summary>
            [SerializeField]
            private UILabel un_get_pearl;
            /// <summary>
            /// 珍珠文字执行动画
            /// </summary>
            [SerializeField]
            private TweenPosition tween_pos_pearl_text;
            /// <summary>
            /// 珍珠执行动画
            /// </summary>
            [SerializeField]
            private TweenColor tween_col_pearl;
            /// <summary>
            /// 完美自动执行动画
            /// </summary>
            [SerializeField]
            private TweenScale tween_scale_perfect;
            /// <summary>
            /// 完美字体动画
            /// </summary>
            [SerializeField]
            private TweenColor tween_col_perfect;
            /// <summary>
            /// 未获得字体动画
            /// </summary>
            [SerializeField]
            private TweenColor tween_col_unGet;

            /// <summary>
            /// 是否获得珍珠
            /// </summary>
            private bool get_pearl;

            protected override void Init()
            {
                PearlTextActvie(false);
                PearlActvie(false);
                PerfectActvie(false);
                UnGetPearlActive(false);
            }

            protected override void Play()
            {
                // Play begins with the text only. When the text finishes, IsGetPearl decides
                // whether the pearl or the missing-pearl label follows.
                PearlTextActvie(true);
                PearlActvie(false);
                UnGetPearlActive(false);
                PerfectActvie(false);
                TweenAnimControl.TweenPositionPlay( tween_pos_pearl_text,
                    tween_pos_pearl_text.from, tween_pos_pearl_text.to,
                    tween_pos_pearl_text.duration, tween_pos_pearl_text.delay, tween_pos_pearl_text.animationCurve,
                    PearlTextAnimEnd);
            }

            private void PearlTextAnimEnd()
            {
                if (IsGetPearl)
                {
                    PearlActvie(true);
                    TweenAnimControl.TweenColorPlay( tween_col_pearl,
                        tween_col_pearl.from, tween_col_pearl.to,
                        tween_col_pearl.duration, tween_col_pearl.delay, tween_col_pearl.animationCurve,
                        PearlIconAnimEnd);
                }
                else
                {
                    UnGetPearlActive(true);
                    // Without a pearl, the missing-pearl label fades in and its colour tween ends
                    // the part.
                    TweenAnimControl.TweenColorPlay( tween_col_unGet,
                        tween_col_unGet.from, tween_col_unGet.to,
                        tween_col_unGet.duration, tween_col_unGet.delay, tween_col_unGet.animationCurve,
                        callback);
                }
            }

            private void PearlIconAnimEnd()
            {
                PerfectActvie(true);
                // Only the perfect scale tween carries callback, so the button step waits for it.
                // The perfect colour tween runs alongside.
                TweenAnimControl.TweenScalePlay( tween_scale_perfect,
                    tween_scale_perfect.from, tween_scale_perfect.to,
                    tween_scale_perfect.duration, tween_scale_perfect.delay, tween_scale_perfect.animationCurve,
                    this.callback);
                TweenAnimControl.TweenColorPlay( tween_col_perfect,
                    tween_col_perfect.from, tween_col_perfect.to,
                    tween_col_perfect.duration, tween_col_perfect.delay, tween_col_perfect.animationCurve);
            }

            /// <summary>
            /// PlayResultAnim sets this before the chain starts. Both PearlPlay and
            /// PearlTextAnimEnd read it.
            /// </summary>
            public bool IsGetPearl
            {
                get { return get_pearl; }
                set { get_pearl = value; }
            }

            public void SetPearlText(string text)
            {
                if (un_get_pearl)
                {
                    un_get_pearl.text = text;
                }
            }

            public void SetPearlSprite(string sprite_name)
            {
                if (sprite_pearl)
                {
                    sprite_pearl.spriteName = sprite_name;
                }
            }

            private void PearlTextActvie(bool active)
            {
                if (tween_pos_pearl_text)
                {
                    tween_pos_pearl_text.gameObject.SetActive(active);
                }
            }

            private void PearlActvie(bool active)
            {
                if (sprite_pearl)
                {
                    sprite_pearl.gameObject.SetActive(active);
                }
            }

            private void PerfectActvie(bool active)
            {
                if (tween_scale_perfect)
                {
                    tween_scale_perfect.gameObject.SetActive(active);
                }
            }

            private void UnGetPearlActive(bool active)
            {
                if (un_get_pearl)
                {
                    un_get_pearl.gameObject.SetActive(active);
                }
            }
        }

        /// <summary>
        /// 显示奖品
        /// </summary>
        [Serializable]
        protected class Goods : UIAnim
        {
            /// <summary>
            /// 奖品文本动画
            /// </summary>
            [SerializeField]
            private TweenPosition tween_pos_goods_text;
            /// <summary>
            /// 未获得奖品
            /// </summary>
            [SerializeField]
            private UILabel un_get_goods;
            /// <summary>
            /// 未获得词条动画
            /// </summary>
            [SerializeField]
            private TweenColor tween_col_unGet;
            /// <summary>
            /// 商品显示数量
            /// </summary>
            [SerializeField]
            private List<GetGoods> goods;

            /// <summary>
            /// 掉落物品
            /// </summary>
            private string ids;

            protected override void Init()
            {
                GoodsTextActvie(false);
                UnGetGoodsActive(false);
                // Every slot is hidden, so items from an earlier showing don't stay visible. Null
                // slots are skipped.
                foreach (GetGoods good in goods)
                {
                    if (good)
                    {
                        good.Hide();
                    }
                }
            }

            protected override void Play()
            {
                GoodsTextActvie(true);
                TweenAnimControl.TweenPositionPlay( tween_pos_goods_text,
                    tween_pos_goods_text.from, tween_pos_goods_text.to,
                    tween_pos_goods_text.duration, tween_pos_goods_text.delay, tween_pos_goods_text.animationCurve,
                    GoodsTextAnimEnd);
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
                // Moves this whole panel. PlayResultAnim uses it to shift the prize row depending
                // on the pearl.
                GetTransform().localPosition = vect;
            }

            /// <summary>
            /// 文本动画结束后显示奖励
            /// </summary>
            void GoodsTextAnimEnd()
            {
                // With no prize ids, the missing-prize label fades in and its tween fires
                // callback, so the chain still continues.
                if (String.IsNullOrEmpty(ids))
                {
                    UnGetGoodsActive(true);
                    TweenAnimControl.TweenColorPlay( tween_col_unGet,
                        tween_col_unGet.from, tween_col_unGet.to,
                        tween_col_unGet.duration, tween_col_unGet.delay, tween_col_unGet.animationCurve,
                        this.callback);
                }
                else
                {
                    // Each entry must have the form id^count, because item_id[1] is read for every
                    // entry.
                    string[] idss = ids.Split(',');
                    int ids_count = idss.Length;
                    int goods_count = goods.Count;
                    for (int i = 0; i < ids_count; i++)
                    {
                        // Ids beyond the number of slots are ignored. For example, five ids with
                        // three slots fill slots 0 to 2.
                        if (i < goods_count)
                        {
                            // Slot i waits longer the higher its index, so the items appear one
                            // after another. Slot 0 has zero delay and slides to x = 0.
                            float delay = goods[i].GetTweenScaleDuration*i;
                            // Slots are spaced 110 units apart, so slot 2 slides to x = 220.
                            float x = 110 * i;
                            string[] item_id = idss[i].Split('^');
               
                            TreasureItemData goods_data = GameConfig.GetTreasureItemData(item_id[0]);

                            // An id with no config entry keeps the slot's previous sprites but
                            // still gets its count.
                            if (goods_data != null)
                            {
                                string chip_name = GameConfig.GetGoodsChipName(goods_data.rare);
                                goods[i].SetSpriteGoodsName(goods_data.skin); 
                                goods[i].SetSpriteChipName(chip_name);
                            }
                            // The count is passed on as the text after ^, without parsing.
                            goods[i].SetGoodsNum(item_id[1]);
                            // Only the last shown entry passes callback. If there are more ids
                            // than slots, the last filled slot passes it.
                            goods[i].Play(delay, x, i == Math.Min(ids_count, goods_count) - 1 ? callback : null);
                        }
                    }
                }
            }

            private void SetGoodsActive(GetGoods goods, bool active)
            {
                if (goods)
                {
                    goods.gameObject.SetActive(active);
                }
            }

            private void GoodsTextActvie(bool active)
            {
                if (tween_pos_goods_text)
                {
                    tween_pos_goods_text.gameObject.SetActive(active);
                }
            }

            private void UnGetGoodsActive(bool active)
            {
                if (un_get_goods)
                {
                    un_get_goods.gameObject.SetActive(active);
                }
            }
        }
    }
}
