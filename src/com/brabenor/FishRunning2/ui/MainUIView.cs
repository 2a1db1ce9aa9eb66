/*
 * Runs a betting screen with a banker panel and a panel for the other player. InitData must run
 * first: it makes SendAmountMoney the click handler of every betting area and fills the amount
 * buttons from config. A click on an area, combined with the selected amount button in AmountBets,
 * becomes a bet request sent through fish_running. Incoming results come back through the Set and
 * Show methods, which update labels, scores, flying coins and player panels. StartTimer records
 * the phase and start time, and each OnUpdate call turns elapsed time into the seconds shown on
 * the active timer.
 */
using com.brabenor.FishRunning2.config;
using com.brabenor.tool;
using com.brabenor.FishRunning;
using com.brabenor.ui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.brabenor.FishRunning2.ui
{

    public class MainUIView : UIViewM
    {
        [SerializeField]
        private UIRoot root = null;
        [SerializeField]
        private Transform me_bet_pos = null;
        [SerializeField]
        private Transform other_bet_pos = null;
        [SerializeField]
        private GameObject waiting = null;

        [SerializeField]
        private PlayerInfo banker_info = null;
        [SerializeField]
        private PlayerInfo leisure_info = null;

        [SerializeField]
        private HomeNumber home_number = null;
        [SerializeField]
        private AmountBets bet_btns = null;
        [SerializeField]
        private AmountGroup am_group = null;

        [SerializeField]
        private ReadyTimer bet_timer = null;
        [SerializeField]
        private ReadyTimer wait_timer = null;

        /// <summary>
        /// Set in InitData and used only to send bet requests from SendAmountMoney.
        /// </summary>
        private FishRunning fish_running;

        /// <summary>
        /// TimerManager.SysCurrTime taken when StartTimer last ran; OnUpdate measures elapsed time
        /// from it.
        /// </summary>
        private int start_time;
        private int curr_time;
        private FishRunningState curr_state;
        /// <summary>
        /// Countdown length passed to StartTimer, in the same units as SysCurrTime, since OnUpdate
        /// divides what remains of it by 1000 to get the shown seconds.
        /// </summary>
        private int stop_time = 21;
        /// <summary>
        /// Last whole-second value OnUpdate computed; a change in it marks a new second, which
        /// gates the warning sound.
        /// </summary>
        private int temp_time;

        /// <summary>
        /// Besides wiring the areas and amount buttons, this presets both timers to their
        /// configured times and starts with the wait timer shown and the bet timer hidden.
        /// </summary>
        public void InitData(FishRunning fish_running)
        {
            this.fish_running = fish_running;
            am_group.InitData(this.SendAmountMoney);

            bet_btns.initData();

            bet_timer.SetTime(FishRunningConfig.BetTime);
            wait_timer.SetTime(FishRunningConfig.WaitBetTime);

            bet_timer.Hide();
            wait_timer.Show();
        }

        public void OnUpdate(float deltaTime)
        {
            this.curr_time = TimerManager.SysCurrTime;

            // The division is integer and truncates toward zero before FloorToInt sees it, so the
            // value stays 0 until remaining time reaches -1000. Example: stop_time 10000 with 2500
            // elapsed gives 7500 / 1000 = 7.
            int time = Mathf.FloorToInt((stop_time - (curr_time - start_time)) / 1000);
            bool trigger = false;
            // Only the two timed phases update a label; any other state given to StartTimer
            // freezes both timers at their last value.
            if (curr_state == FishRunningState.AnoumBet_Wait || curr_state == FishRunningState.AmountBet)
            {
                if (time >= 0)
                {
                    // trigger is true only on the call where the whole-second value changes, so
                    // the sound below plays once per second and not on every call.
                    if (temp_time != time)
                    {
                        trigger = true;
                        temp_time = time;
                    }

                    if (curr_state == FishRunningState.AmountBet)
                    {
                        // Ticks only in the bet phase for the last three seconds: remaining 3999,
                        // 2999 and 1999 give 3, 2 and 1, each sounding once, while 0 stays silent.
                        if (trigger && time <= 3 && time > 0)
                            GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 1);
                        bet_timer.SetTime(time);
                    }
                    else
                    {
                        wait_timer.SetTime(time);
                    }
                }
            }
        }

        internal void SetHomeNumber(string number)
        {
            home_number.SetHomeNumber(number);
        }

        internal void ShowAmountScore(bool me, string id, int money)
        {
            am_group.ShowAmountScore(me, id, money);
        }

        internal void ShowFishCoinAction(bool me, string id, int money)
        {
            // Coins start at the local player's bet position or at the one position shared by
            // everyone else; their count comes from GetCoinNum, which scales the bet against the
            // amount buttons.
            Transform from = me ? me_bet_pos : other_bet_pos;
            am_group.ShowFishCoinAction(from, id, bet_btns.GetCoinNum(money));
        }

        internal void SetPlayerInfo(FaccGamePlayerInfo info)
        {
            // Banker data always goes to the banker panel. For the other panel, an empty nickname
            // switches the waiting marker on and hides the panel, and a non-empty one does the
            // reverse.
            if (info.banker)
            {
                banker_info.SetPlayerInfo(info);
            }
            else
            {
                if (string.IsNullOrEmpty(info.nickname))
                {
                    WaitingActive(true);
                }
                else
                {
                    WaitingActive(false);
                }
                leisure_info.SetPlayerInfo(info);
            }
        }

        internal void WaitingActive(bool acive)
        {
            // With no waiting object assigned nothing changes, not even the player panel;
            // otherwise the marker and the non-banker panel always have opposite visibility.
            if (waiting)
            {
                if (acive)
                {
                    leisure_info.Hide();
                }
                else
                {
                    leisure_info.Show();
                }
                waiting.SetActive(acive);
            }
        }

        internal void SetPlayerMoney(bool banker, int money)
        {
            if (banker)
            {
                banker_info.SetPlayerMoney(money);
            }
            else
            {
                leisure_info.SetPlayerMoney(money);
            }
        }

        internal void SetPlayerRMB(bool banker, int rmb)
        {
            if (banker)
            {
                banker_info.SetPlayerRMB(rmb);
            }
            else
            {
                leisure_info.SetPlayerRMB(rmb);
            }
        }

        internal Vector3 GetInfoPos()
        {
            // Chooses the banker panel whenever the global facc1v1_bandker switch is set,
            // regardless of which panel holds data; GetInfoLocalPos below makes the same choice.
            if (GlobalObject.g_switch.facc1v1_bandker)
                return banker_info.GetInfoPos();

            return leisure_info.GetInfoPos();
        }

        internal Vector3 GetInfoLocalPos()
        {
            if (GlobalObject.g_switch.facc1v1_bandker)
                return banker_info.GetInfoLocalPos();

            return leisure_info.GetInfoLocalPos();
        }

        /// <summary>
        /// Builds the request as the area ID and the selected amount button's index joined by '|'.
        /// For example, area "3" with the second amount button gives "3|1". In ROOM_TYPE_FACC1v1
        /// mode the room number goes in front, as in "1024|3|1", and CG_FACC_ROOM_BET_REQ is used.
        /// If facc1v1_bandker is set, only a message is shown. Other modes send CG_BET_REQ.
        /// </summary>
        private void SendAmountMoney(AmountGroupButton agb)
        {
            string amount_id = bet_btns.GetCuurAmountId();
            // An empty id means no amount button is selected, and then the click sends nothing.
            if (!string.IsNullOrEmpty(amount_id))
            {
                string str = agb.ID + "|" + amount_id;
                TestTool.LogWarning("tag_fishrunning2", "SendAmountMoney()----str = " + str + "----GlobalObject.instance.GameMode=" + GlobalObject.instance.GameMode);
                if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_FACC1v1)
                {
                    str = GlobalObject.g_switch.facc1v1_home_number + "|" + str;
                    TestTool.LogWarning("tag_fishrunning2", "SendAmountMoney()----str = " + str + "----ROOM_TYPE_FACC1v1");

                    //判断是否是庄家，　庄家不能下注
                    if (GlobalObject.g_switch.facc1v1_bandker)
                    {
                        GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Bet_Fail_Banker"));
                    }
                    else
                    {
                        fish_running.SendData(str, (ushort)ProtocolID.CG_FACC_ROOM_BET_REQ);
                    }
                }
                else
                {
                    fish_running.SendData(str, (ushort)ProtocolID.CG_BET_REQ);
                }
            }
        }

        /// <summary>
        /// The area's own-bet label is set from money; the area is found by id.
        /// </summary>
        internal void SetMyAmountMoeny(string id, int money, int total_money)
        {
            am_group.SetBetMoney(id, money, total_money);
        }

        /// <summary>
        /// The area's other-bet label is set from total_money, the third argument, and not from
        /// money.
        /// </summary>
        internal void SetOtherAmountMoeny(string id, int money, int total_money)
        {
            am_group.SetOtherMoney(id, money, total_money);
        }

        /// <summary>
        /// Resets every area's labels and coin counter, then hands all flying coins back to
        /// BetCoinActionManager.
        /// </summary>
        internal void BetMoneyClear()
        {
            am_group.AmountMoneyClear();

            BetCoinActionManager.Instance.RecycleAllCoin();
        }

        /// <summary>
        /// States other than AmountBet and AnoumBet_Wait leave timer visibility as it was but still
        /// replace curr_state, which stops OnUpdate from touching either label. The countdown
        /// starts from the clock reading taken at this call.
        /// </summary>
        internal void StartTimer(FishRunningState state, int second)
        {
            if (state == FishRunningState.AmountBet)
            {
                bet_timer.Show();
                wait_timer.Hide();
            }
            else if (state == FishRunningState.AnoumBet_Wait)
            {
                wait_timer.Show();
                bet_timer.Hide();
            }
            curr_state = state;

            start_time = TimerManager.SysCurrTime;
            curr_time = TimerManager.SysCurrTime;
            stop_time = second;
        }

        [Serializable]
        public class HomeNumber : UIView
        {
            [SerializeField]
            private UILabel home_number = null;
            /// <summary>
            /// A null or empty number hides the whole view; otherwise the label shows a fixed
            /// prefix with NGUI color markup, followed by the number.
            /// </summary>
            public void SetHomeNumber(string number)
            {
                if (string.IsNullOrEmpty(number))
                {
                    Hide();
                }
                else
                {
                    Show();
                    if (home_number)
                    {
                        home_number.text = "[EAFF00FF]房间号 : [-]" + number.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// One selectable bet amount; AmountBets gives it its list index as the id sent with each
        /// bet.
        /// </summary>
        [Serializable]
        public class AmountBetButton
        {
            [SerializeField]
            private int amount_money = 0;
            [SerializeField]
            private GameObject btn = null;
            [SerializeField]
            private UISprite sprite = null;
            [SerializeField]
            private UILabel label = null;
            [SerializeField]
            private int id = 0;

            private System.Action<AmountBetButton> fun;
            /// <summary>
            /// A money value of zero or less keeps the serialized amount, and a negative id keeps
            /// the serialized id, so the inspector values act as fallbacks. The button always
            /// starts unselected; AmountBets then marks one as selected.
            /// </summary>
            public void Rigist(System.Action<AmountBetButton> fun, int money, int id)
            {
                this.amount_money = money <= 0 ? this.amount_money : money;
                this.id = id < 0 ? this.id : id;

                this.fun = fun;

                SetState(false);
                UITool.RegistClickFun(btn, Select);
                SetAmountMoney(this.amount_money);
            }


            public int AmountMoney
            {
                get
                {
                    return this.amount_money;
                }
            }

            public string BetBtn_ID
            {
                get
                {
                    return this.id.ToString();
                }
            }

            private void SetAmountMoney(int money)
            {
                if (label)
                {
                    // The amount passes through MyMath.IntValueTest only when a label exists;
                    // without a label, the value stored in Rigist is kept as it is.
                    this.amount_money = MyMath.IntValueTest(money, true);
                    // From ten thousand up, the label shows whole ten-thousands plus a localized
                    // suffix; integer division makes 25000 show as 2 followed by the
                    // Ten_Thousand_Text string.
                    if (amount_money >= 10000)
                    {
                        float a = Mathf.FloorToInt(amount_money / 10000);
                        label.text = a.ToString() + GlobalUI.instance.GetText("Ten_Thousand_Text");
                    }
                    else
                    {
                        label.text = amount_money.ToString();
                    }

                }
            }

            private void Select(GameObject go)
            {
                fun(this);
            }

            public void SetState(bool select)
            {
                // Only swaps between two sprite names, and does nothing when no sprite is
                // assigned.
                if (sprite)
                {
                    if (select)
                    {
                        sprite.spriteName = "py-26";
                    }
                    else
                    {
                        sprite.spriteName = "py-27";
                    }
                }
            }
        }

        /// <summary>
        /// Holds the amount buttons and the single current selection that SendAmountMoney reads.
        /// </summary>
        [Serializable]
        public class AmountBets
        {
            [SerializeField]
            private List<AmountBetButton> bet_btns = null;
            private AmountBetButton curr_bet_btn;
            private int curr_index;

            public void initData()
            {
                this.curr_bet_btn = null;
                if (bet_btns != null)
                {
                    // Config amounts are matched to buttons by position, so the config list needs
                    // at least as many entries as there are buttons, or list[i] throws; the button
                    // at index 0 becomes the first selection.
                    List<int> list = FishRunningConfig.GetAmount();
                    int c = bet_btns.Count;

                    for (int i = 0; i < c; i++)
                    {
                        AmountBetButton abb = bet_btns[i];
                        abb.Rigist(this.SelectBetMoney, list[i], i);
                        if (curr_bet_btn == null)
                        {
                            curr_bet_btn = abb;
                            curr_bet_btn.SetState(true);
                        }

                    }
                }
            }

            /// <summary>
            /// Keeps exactly one button marked. The clicked one is found with Equals, which this
            /// class does not override, so it compares references; every other non-null button is
            /// cleared.
            /// </summary>
            private void SelectBetMoney(AmountBetButton abb)
            {
                if (abb != null && bet_btns != null)
                {
                    foreach (AmountBetButton ibb in bet_btns)
                    {
                        if (ibb != null)
                        {
                            if (abb.Equals(ibb))
                            {
                                this.curr_bet_btn = ibb;
                                ibb.SetState(true);
                            }
                            else
                            {
                                ibb.SetState(false);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// -1 here and the empty string below both mean nothing is selected; SendAmountMoney
            /// relies on the empty id to skip sending.
            /// </summary>
            public int GetCurrAmountMoney()
            {
                return curr_bet_btn != null ? curr_bet_btn.AmountMoney : -1;
            }

            public string GetCuurAmountId()
            {
                return curr_bet_btn != null ? curr_bet_btn.BetBtn_ID : string.Empty;
            }

            /// <summary>
            /// Turns a bet into a number of coins to animate, using the button amounts as a scale.
            /// The amounts are sorted largest first, and the first one not above bet_money gives
            /// count - i coins, capped at 5. With amounts 100, 1000, 10000 and 50000, a bet of
            /// 60000 gives 4, a bet of 5000 matches 1000 at index 2 and gives 2, and a bet of 50 is
            /// below all of them and gives 1.
            /// </summary>
            public int GetCoinNum(int bet_money)
            {
                if (bet_money <= 0)
                {
                    return 0;
                }

                int count = bet_btns.Count;

                List<int> bet_nums = new List<int>();

                for (int i = 0; i < count; i++)
                {
                    bet_nums.Add(bet_btns[i].AmountMoney);
                }
                bet_nums.Sort();

                // After the ascending sort, reversing makes the order descending; if all values
                // are equal the order is the same either way.
                if (bet_nums.Count > 1 && bet_nums[0] < bet_nums[bet_nums.Count - 1])
                {
                    bet_nums.Reverse();
                }

                com.brabenor.tool.TestTool.Log("tag_fishrunning2", "---bet_money=" + bet_money);

                for (int i = 0; i < count; i++)
                {
                    int _coin_num = count - i;
                    int _bet_money = bet_nums[i];

                    if (bet_money >= _bet_money)
                    {
                        // The cap only applies when there are more than five amount buttons.
                        if (_coin_num > 5)
                        {
                            _coin_num = 5;
                        }

                        return _coin_num;
                    }
                    else
                    {
                        if (i == count - 1)
                        {
                            return 1;
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// One betting area: clicking it places a bet, it shows this player's and the others'
        /// totals, and it provides the spot where coins land.
        /// </summary>
        [Serializable]
        public class AmountGroupButton
        {
            [SerializeField]
            private GameObject btn = null;
            [SerializeField]
            private UILabel my_bet_money = null;
            [SerializeField]
            private UILabel other_bet_money = null;
            [SerializeField]
            private UISprite area = null;
            [SerializeField]
            private float bet_rate = 0;
            /// <summary>
            /// Area key; it forms the first part of a bet request and is matched against the ids
            /// passed to AmountGroup.
            /// </summary>
            [SerializeField]
            private string id = null;

            private System.Action<AmountGroupButton> fun;
            private int fish_coin_showmax = 500;//一次可以投注最多500个金币
            private int fishcoin_curr_shownum = 0;//当前投注了几个金币
            /// <summary>
            /// Registers the click handler, then starts the area with empty labels and a zeroed
            /// coin counter.
            /// </summary>
            public void Rigist(System.Action<AmountGroupButton> fun)
            {
                this.fun = fun;
                UITool.RegistClickFun(btn, Select);
                MoneyClear();
            }

            public float GetBetRate
            {
                get
                {
                    return this.bet_rate;
                }
            }

            public string ID
            {
                get
                {
                    return this.id.ToString();
                }
            }

            public void MoneyClear()
            {
                fishcoin_curr_shownum = 0;
                SetMyMoney(0);
                SetOtherMoney(0);
            }

            /// <summary>
            /// The click sound plays only if GlobalObject exists, but the handler from Rigist is
            /// always called.
            /// </summary>
            private void Select(GameObject go)
            {
                if(GlobalObject.instance)
                    GlobalObject.instance.PlaySound(SoundGroupType.FishRun,0);

                fun(this);
            }

            public void SetMyMoney(int money)
            {
                money = MyMath.IntValueTest(money, true);
                if (my_bet_money)
                {
                    // After IntValueTest, zero or less clears the label instead of printing 0, so
                    // an area with no bets shows no figure.
                    if (money > 0)
                    {
                        my_bet_money.text = money.ToString();
                    }
                    else
                    {
                        my_bet_money.text = string.Empty;
                    }
                }
            }

            public void SetOtherMoney(int money)
            {
                money = MyMath.IntValueTest(money, true);
                if (other_bet_money)
                {
                    if (money > 0)
                    {
                        other_bet_money.text = money.ToString();
                    }
                    else
                    {
                        other_bet_money.text = string.Empty;
                    }
                }
            }

            public Vector3 GetAreaPosition()
            {
                Vector3 result = Vector3.zero;
                if (area)
                {
                    result = area.transform.position;
                }
                return result;
            }

            /// <summary>
            /// Returns a random point inside the area sprite, in root's local space, shrunk by size
            /// so an object of that size stays inside. For a 200 by 100 area and a size of 40 by
            /// 40, x varies up to 80 and y up to 30 either side of the area's position. z stays 0,
            /// and a missing area or root gives Vector3.zero.
            /// </summary>
            public Vector3 GetAreaLocalPosition(UnityEngine.Transform root,Vector3 size)
            {
                Vector3 result = Vector3.zero;
                if (area && root)
                {
                    float widt = area.width - size.x;
                    float height = area.height - size.y;

                    Vector3 pos = root.InverseTransformPoint(area.transform.position);
                    result.x = UnityEngine.Random.Range(pos.x - widt * 0.5f,pos.x + widt * 0.5f);
                    result.y = UnityEngine.Random.Range(pos.y - height * 0.5f, pos.y + height * 0.5f);
                }
                return result;
            }

            public void AddShowFishCoinNum()
            {
                fishcoin_curr_shownum++;
            }

            /// <summary>
            /// Becomes true once the counter reaches fish_coin_showmax and stays true until
            /// MoneyClear resets it.
            /// </summary>
            public bool FishCoinShowMaxed()
            {
                return fishcoin_curr_shownum >= fish_coin_showmax ? true : false;
            }
        }

        /// <summary>
        /// All betting areas; every lookup by id acts on the first match only and ignores unknown
        /// ids.
        /// </summary>
        [Serializable]
        public class AmountGroup
        {
            [SerializeField]
            private List<AmountGroupButton> agbs = null;

            /// <summary>
            /// Every area gets the same handler, and SendAmountMoney tells the areas apart by the
            /// ID of the button it receives.
            /// </summary>
            public void InitData(System.Action<AmountGroupButton> fun)
            {
                foreach (AmountGroupButton agb in agbs)
                {
                    agb.Rigist(fun);
                }
            }

            public void AmountMoneyClear()
            {
                foreach (AmountGroupButton agb in agbs)
                {
                    if (agb != null)
                    {
                        agb.MoneyClear();
                    }
                }
            }

            public void SetBetMoney(string id, int money,int other_money)
            {
                foreach (AmountGroupButton agb in agbs)
                {
                    if (agb != null && agb.ID.Equals(id))
                    {
                        agb.SetMyMoney(money);
                        break;
                    }
                }
            }
            public void SetOtherMoney(string id, int money, int other_money)
            {
                foreach (AmountGroupButton agb in agbs)
                {
                    if (agb != null && agb.ID.Equals(id))
                    {
                        agb.SetOtherMoney(other_money);
                        break;
                    }
                }
            }


            public void ShowAmountScore(bool me, string id, int money)
            {
                foreach (AmountGroupButton agb in agbs)
                {
                    if (agb != null && agb.ID.Equals(id))
                    {
                        // The area's world position is converted into the local space of the
                        // shared score layer so the score appears over the area; money of zero or
                        // less shows nothing.
                        Vector3 position = GlobalUI.instance.GetShowScoreTransform.InverseTransformPoint(agb.GetAreaPosition());
                        if (money > 0)
                        {
                            GlobalUI.instance.ShowScore(position, money, 0.5f, 50);
                        }

                        break;
                    }
                }
            }

            public void ShowFishCoinAction(Transform from, string id, int coin_num)
            {
                foreach (AmountGroupButton agb in agbs)
                {
                    if (agb != null && agb.ID.Equals(id))
                    {
                        // Coin creation is left to BetCoinActionManager, which gets the start
                        // transform, the target area and the coin count.
                        BetCoinActionManager.Instance.CreateCoin(from, agb, coin_num, false);
                        break;
                    }
                }
            }
        }

        [System.Serializable]
        public class ReadyTimer
        {
            public GameObject go = null;
            public UISprite txt = null;
            public UILabel time = null;
            public void SetTime(int time)
            {
                // Writes whole seconds as plain text; Show and Hide act only when go is assigned.
                this.time.text = time.ToString();
            }

            public void Show()
            {
                if (go)
                {
                    go.SetActive(true);
                }
            }

            public void Hide()
            {
                if (go)
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
