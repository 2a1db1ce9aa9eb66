/*
 * Connects game logic to the scene's views. Most internal methods pass straight through to
 * main_view, history_view, read_view or result_view. OnAwake wires the button and ready callbacks,
 * builds the history rows and sets which panels start visible. InitData supplies the exit callback
 * that the Exit button calls. A result is shown once: outside code sets result_data, and
 * ShowResult clears it after handing it to the result view.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.FishRunning;

namespace com.brabenor.FishRunning2.ui
{
    /// <summary>
    /// UIManager
    /// </summary>
    public class FishRunningUIManager : UIManager
    {
        /// <summary>
        /// These views are assigned in the inspector. OnAwake uses button_view, read_view,
        /// result_view, history_view, main_view, help_view and chat_view without null checks, so
        /// each of them must be set.
        /// </summary>
        [SerializeField]
        private MainUIView main_view;
        [SerializeField]
        private HelpUIView help_view;
        [SerializeField]
        private HistoryUIView history_view;
        [SerializeField]
        private ChatUIVeiw chat_view;
        [SerializeField]
        private ReadyUIView read_view;
        [SerializeField]
        private ResultUIView result_view;
        [SerializeField]
        private FishRunButtonView button_view;
        [SerializeField]
        private UILabel line_people;

        /// <summary>
        /// Callers set this before calling ResultActive with true. NonSerialized keeps it out of
        /// Unity's saved state.
        /// </summary>
        [System.NonSerialized]
        public ResultData result_data;

        /// <summary>
        /// Optional object. Showfacc1v1_invalid checks it before use.
        /// </summary>
        [SerializeField]
        private GameObject blank_facc1v1_invalid;

        protected override void OnStart()
        {
        }

        /// <summary>
        /// The caller supplies the frame time, and only the main view receives it.
        /// </summary>
        internal void OnUpdate(float deltaTime)
        {
            main_view.OnUpdate(deltaTime);
        }

        protected override void OnUpdateS1()
        {
        }

        // test
        private string file = "test";

        protected override void OnAwake()
        {
            // Clicks are routed through BottonAction from this point on.
            button_view.RegistClickFun(BottonAction);
            read_view.RegistFun(ReadyEnd);
            result_view.Init();
            // Must run before any history display, because ShowLineData loops over the row list
            // that CreateLine builds.
            history_view.CreateLine();
            main_view.Show();
            help_view.Hide();
            history_view.Hide();
            chat_view.Hide();
            read_view.Hide();
        }

        private System.Action back_fun;
        /// <summary>
        /// Stores the exit callback. BottonAction calls it without a null check, so pressing Exit
        /// before InitData throws.
        /// </summary>
        public void InitData(FishRunning fish_running,System.Action fun)
        {
            this.back_fun = fun;
            main_view.InitData(fish_running);
        }

        private void LoadAccess()
        {
            // An empty or null file content ends the method before any splitting or logging.
            string lines = FileAccess.ReadFileString(file);
            if (string.IsNullOrEmpty(lines))
            {
                return;
            }
            string[] line = lines.Split(',');
            TestTool.Log("tag_fishrunning2", "LoadAccess()--lines=" + lines);
        }

        private void WriteAccess()
        {
            string data = string.Empty;
            FileAccess.WriteFileString(file, data);
        }

        internal void SetLineTempData(string ids)
        {
            history_view.SetLineTempData(ids);
        }

        /// <summary>
        /// Records the same ids as pending temp data and also merges them into the stored history,
        /// which redraws the rows.
        /// </summary>
        internal void SetLineData(string ids)
        {
            history_view.SetLineTempData(ids);
            history_view.SetLineData(ids);
        }

        private void ReadyEnd()
        {
            TestTool.Log("tag_fishrunning2", "ReadyEnd");
        }

        internal void ResultActive(GameInfo.Mode mode, bool is_active)
        {
            // Hiding runs whenever is_active is false, whether or not a result is pending. Showing
            // also needs result_data. For example, ResultActive(mode, true) with null result_data
            // does nothing.
            if (!is_active)
            {
                HideResult();
            }
            if (result_data == null)
            {
                return;
            }
            if (is_active)
            {
                ShowResult(result_data);
            }
        }

        private void ShowResult(ResultData data)
        {
            result_view.ShowResultData(data);
            // Clearing here makes each result display once. Another ResultActive(mode, true) with
            // no new data leaves the view as it is.
            result_data = null;
        }

        private void HideResult()
        {
            result_view.HideData();
        }

        internal void ReadyHide()
        {
            read_view.HandHide();
        }

        internal void Ready()
        {
            read_view.Ready();
        }

        internal void StopReady()
        {
            read_view.StopReady();
        }

        internal void SetMyAmountMoeny(string id, int money, int total_money)
        {
            main_view.SetMyAmountMoeny(id, money, total_money);
        }

        internal void SetOtherAmountMoeny(string id, int money, int total_money)
        {
            main_view.SetOtherAmountMoeny(id, money, total_money);
        }

        internal void LinePeopleActive(bool active)
        {
            // line_people is optional. Both methods that use it skip silently when it is not
            // assigned.
            if(line_people)
            {
                line_people.gameObject.SetActive(active);
            }
        }

        internal void SetLinePeople(int num)
        {
            if (line_people)
            {
                // The label reads as the localized "People_Line_Number" text, then ":", then the
                // count, for example "<text>:12".
                line_people.text = GlobalUI.instance.GetText("People_Line_Number") + ":" + num;
            }
        }

        internal void StartTimer(FishRunningState state, int second)
        {
            main_view.StartTimer(state, second);
        }

        internal void BetMoneyClear()
        {
            main_view.BetMoneyClear();
        }

        internal void SetPlayerInfo(FaccGamePlayerInfo info)
        {
            main_view.SetPlayerInfo(info);
        }

        internal void SetPlayerMoney(bool banker, int money)
        {
            main_view.SetPlayerMoney(banker, money);
        }

        internal void SetPlayerRMB(bool banker, int rmb)
        {
            main_view.SetPlayerRMB(banker, rmb);
        }

        internal Vector3 GetInfoPos()
        {
            return main_view.GetInfoPos();
        }

        internal Vector3 GetInfoLocalPos()
        {
            return main_view.GetInfoLocalPos();
        }

        internal void ShowAmountScore(bool me,string id, int money)
        {
            main_view.ShowAmountScore(me, id, money);
        }

        internal void ShowFishCoinAction(bool me,string id, int money)
        {
            main_view.ShowFishCoinAction(me,id, money);
        }

        private void BottonAction(FishRunButtonType type)
        {
            // Store opens the common store at its icon tab, and Chat opens the trumpet with null.
            // Any button type without a case is ignored.
            switch (type)
            {
                case FishRunButtonType.Store:
                    GlobalUI.instance.OpenCommonalityStore(StoreTag.icon);
                    break;
                case FishRunButtonType.Help:
                    help_view.Show();
                    break;
                case FishRunButtonType.History:
                    history_view.Show();
                    break;
                case FishRunButtonType.Chat:
                    GlobalUI.instance.ShowTrumpet(null);
                    break;
                case FishRunButtonType.Exit:
                    // There is no null check here. back_fun comes from InitData.
                    back_fun();
                    break;
            }
        }

        private void OpenCommonality(com.brabenor.commonality.CommonalityAction action)
        {
            GlobalUI.instance.OpenCommonalityUI(action);
        }

        internal void SetHomeNumber(string number)
        {
            main_view.SetHomeNumber(number);
        }

        /** 设置1v1作废 */
        internal void Showfacc1v1_invalid(bool active)
        {
            // Skipped when the object is not assigned in the inspector.
            if(blank_facc1v1_invalid)
            {
                blank_facc1v1_invalid.SetActive(active);
            }
        }
    }
}
