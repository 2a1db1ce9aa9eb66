/*
 * Keeps recent winning bet ids as a pipe-separated string, newest first, limited to six, and draws
 * them on six HistoryLine rows that CreateLine clones. SetLineData merges new ids into the string
 * and redraws. ShowLineData puts the oldest id in the first row and moves the new_line marker to
 * the slot of the last filled row, which holds the newest id. Ids given to SetLineTempData wait in
 * a separate string until RefreshShowLineTempData merges them. CreateLine must run before any
 * display call, because lines is null until then.
 */
using UnityEngine;
using com.brabenor.ui;
using System.Collections.Generic;
using com.brabenor.tool;
using System;
using com.brabenor.FishRunning2.config;

namespace com.brabenor.FishRunning2.ui
{
    /// <summary>
    /// 记录界面
    /// </summary>
    public class HistoryUIView : UIViewM
    {
        [SerializeField]
        private Transform tran;
        [SerializeField]
        private HistoryLine line;
        [SerializeField]
        private float spacing_x;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private Transform new_line;
        [SerializeField]
        private List<Transform> tran_lines;

        private List<HistoryLine> lines;

        /// <summary>
        /// Both the number of rows that CreateLine builds and the most ids kept in the history.
        /// </summary>
        private const int line_num = 6;
        /// <summary>
        /// Stored newest-first, for example "c|b|a" where "c" is the latest.
        /// </summary>
        private string history_group_ids = string.Empty;
        /// <summary>
        /// Kept until RefreshShowLineTempData merges it. Merging does not clear it, so each refresh
        /// appends the same ids again.
        /// </summary>
        private string history_group_temp_ids = string.Empty;

        private char unicode = '|';

        void Start()
        {
            UITool.RegistClickFun(btn_close, Close);
        }

        internal void SetLineTempData(string ids)
        {
            history_group_temp_ids = ids;
        }

        internal void RefreshShowLineTempData()
        {
            SetLineData(history_group_temp_ids);
            ShowLineData();
        }

        /// <summary>
        /// Adds new ids, keeps the last six, and stores them newest-first. With stored "b|a" and
        /// new "c" the result is "c|b|a"; with seven entries the oldest one is dropped.
        /// </summary>
        internal void SetLineData(string ids)
        {
            // Null or empty ids leave the stored string unchanged, but the rows are still redrawn.
            if (!string.IsNullOrEmpty(ids))
            {
                if (string.IsNullOrEmpty(history_group_ids))
                {
                    // The first ids are read oldest-first like any appended ids. For example,
                    // "a|b" is stored as "b|a" once the reverse below runs.
                    history_group_ids = ids;
                }
                else
                {
                    // The stored string is newest-first, so it is put back in oldest-first order
                    // before the new ids are appended. E.g. stored "c|b|a" plus "d" gives "d|c|b|a".
                    string[] stored = history_group_ids.Split(unicode);
                    Array.Reverse(stored);
                    history_group_ids = string.Join(unicode.ToString(), stored) + unicode + ids;
                }
                string[] line = history_group_ids.Split(unicode);
                int count = line.Length;
                int start = 0;
                // For example, 8 entries give start 2, so indexes 2 to 7 are kept and the two
                // oldest are dropped.
                if (count > line_num)
                {
                    start = count - line_num;
                }
                List<string> list = new List<string>();
                for (int i = start; i < count; i++)
                {
                    list.Add(line[i]);
                }
                // 逆序
                list.Reverse();
                history_group_ids = string.Join(unicode.ToString(), list.ToArray());
                TestTool.Log("tag_fishrunning2", "SetLineData()----history_group_ids=" + history_group_ids);
            }
            ShowLineData();
        }

        internal void ShowLineData()
        {
            // An empty history hides the marker and returns, leaving the rows as they were.
            if (string.IsNullOrEmpty(history_group_ids))
            {
                NewlineSprActive(false);
                return;
            }
            string[] line = history_group_ids.Split(unicode);
            // 逆序
            Array.Reverse(line);

            if (line.Length < 1)
            {
                return;
            }

            int count = lines.Count;
            int show_line = 0;
            for (int i = 0; i < count; i++)
            {
                HistoryLine history = lines[i];
                // Rows past the number of ids are hidden. An id the config does not know gives
                // null data, which HistoryLine ignores, but that row still counts in show_line.
                if (history && i < line.Length)
                {
                    BetData data = FishRunningConfig.GetBetData(line[i]);
                    show_line++;
                    history.SetLineData(data);
                }
                else if (history)
                {
                    history.Hide();
                }
            }
            TestTool.Log("tag_fishrunning2", show_line + "------" + tran_lines.Count);
            if (tran_lines != null && new_line && tran_lines.Count > 0 && show_line <= tran_lines.Count)
            {
                // The marker takes the position of the last filled row's slot. For example, three
                // ids put it at tran_lines[2].
                NewlineSprActive(true);
                new_line.localPosition = tran_lines[show_line - 1].localPosition;
            }
            else if (new_line)
            {
                NewlineSprActive(false);
            }
        }

        private void NewlineSprActive(bool active)
        {
            if (new_line)
            {
                new_line.gameObject.SetActive(active);
            }
        }

        internal void CreateLine()
        {
            // Each call starts a new row list. The clones stay as children of tran.
            lines = new List<HistoryLine>();
            for (int i = 0; i < line_num; i++)
            {
                GameObject go = GameObject.Instantiate(line.gameObject);
                // Setting the parent first makes the scale, rotation and position below local to
                // tran. Row i sits at x = i * spacing_x, for example 0, 120 and 240 when spacing_x
                // is 120.
                go.transform.parent = tran;
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localPosition = new Vector3(i * spacing_x, 0, 0);
                HistoryLine his = go.GetComponent<HistoryLine>();
                his.Hide();
                lines.Add(his);
            }
        }

        private void Close(GameObject go)
        {
            Hide();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }
    }
}
