/*
 * Runs the spin-and-reveal sequence of a 5-column by 3-row tile grid. StartRolling loads the
 * prepared SlotResult, gives every tile its type and starts rolling. MyUpdate, registered with the
 * base manager in OnAwake, then advances a RollState machine. It rolls for SlotData.rolltime,
 * reveals tiles one by one, steps through winning lines, animates the winners, and shows the final
 * result and win label. Finally it reports SlotState.defen or SlotState.wait through the callback
 * from RegistDel. The shared time field serves as the timer of every state and is reset at
 * transitions, and BingosManager line highlights are turned on and off along the way.
 */
using UnityEngine;
using com.brabenor.ui;
using System.Collections.Generic;
using System;
using com.brabenor.game.slot.game;

namespace com.brabenor.game.slot.ui
{
    public class TilesManager : UIManager
    {

        SlotClient slot_client;

        public static TilesManager Instance;

        /// <summary>
        /// Indexed by column 0 to 4; each column's GetTiles is indexed by row 0 to 2.
        /// </summary>
        [SerializeField]
        public Column[] columns;

        enum RollState
        {
            none, rolling, roll_end, result_state1_start, result_state2_start, result_state3_start, set_next_turn
            , over
        }

        Action<SlotState> StateChangeFun;

        #region Roll	
        float time = 0;
        /// <summary>
        /// Line steps in ShowResultState1 fire once time exceeds this. MyUpdate first waits 0.7 s
        /// and then sets time to this value, so each step comes about 0.7 s after the previous one.
        /// </summary>
        float state1_interval = 1f;

        RollState rollstate = RollState.none;

        /// <summary>
        /// Counts revealed tiles from 0 to 15 during roll_end.
        /// </summary>
        int roll_count = 0;

        /// <summary>
        /// Types from the result, indexed [column, row].
        /// </summary>
        int[,] type_array;
        SlotResult slot_result;

        List<SlotResultLine> list_resultline = new List<SlotResultLine>();

        /// <summary>
        /// Index of the next winning line to highlight; state1_all_count counts the two steps of a
        /// full-board win.
        /// </summary>
        int state1_line_count = 0;
        int state1_all_count = 0;
        #endregion

        public void RegistorClient(SlotClient slot_client)
        {
            this.slot_client = slot_client;
        }

        protected override void OnAwake()
        {
            TilesManager.Instance = this;
            Add(MyUpdate);
        }

        protected override void OnUpdateS1()
        {
        }

        protected override void OnStart()
        {
        }

        public void RegistDel(Action<SlotState> StateChange)
        {
            StateChangeFun = StateChange;
        }

        public void InitArea()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Integer Random.Range excludes the maximum, so fake types run from 0 to
                    // tile_type_count - 1; stored tile types are left unchanged.
                    int type_fake = UnityEngine.Random.Range(0, SlotData.tile_type_count);
                    columns[i].GetTiles[j].ShowTypeFake(type_fake);
                }
            }
        }

        void ClearState()
        {
            time = 0;
            rollstate = RollState.none;

            state1_line_count = 0;

            roll_count = 0;
            ClearBingoLines();
        }

        public void StartRolling()
        {

            ClearState();
            rollstate = RollState.rolling;
            if (StateChangeFun != null)
            {
                StateChangeFun(SlotState.roll);
            }
            GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/M_Turn", false);
            GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/M_Turn_1", false);
            // The result must already be prepared in SlotData before this call, since types and
            // winning lines are copied from it here.
            slot_result = SlotData.Instance.GetSetSlotResult;
            list_resultline = slot_result.GetResultLineList();
            type_array = slot_result.GetTypeArray();
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int type = type_array[i, j];
                    // SetType comes before StartRoll so the later reveal shows the result type.
                    columns[i].GetTiles[j].SetType(type);
                    columns[i].GetTiles[j].StartRoll();
                }
            }
        }

        void MyUpdate(float deltime)
        {
            if (rollstate == RollState.rolling)
            {
                time += deltime;
                if (time > SlotData.rolltime)
                {
                    time = 0;
                    rollstate = RollState.roll_end;
                }

            }
            else if (rollstate == RollState.roll_end)
            {
                time += deltime;
                // One tile is revealed each time rollInterval passes, in column-major order: count
                // 7 gives column 2, row 1.
                if (time > SlotData.rollInterval && roll_count < 15)
                {
                    int col = roll_count / 3;
                    int row = roll_count % 3;
                    columns[col].GetTiles[row].ShowTypeTween();
                    roll_count++;
                    time = 0;

                    // After the fifteenth tile the count is reset and the result phase begins.
                    if (roll_count == 15)
                    {
                        GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/A_slotover", false);
                        roll_count = 0;
                        rollstate = RollState.result_state1_start;
                    }
                }

            }
            else if (rollstate == RollState.result_state1_start)
            {
                time += deltime;
                if (time > 0.7f)
                {
                    // A zero win skips all highlighting: every tile goes gray and the sequence
                    // jumps to the final one-second wait.
                    if (slot_result.GetPlayerMoneyGet() == 0)
                    {
                        time = 0;
                        SetNextTurn();
                    }
                    else
                    {
                        // Preloading time with the interval makes ShowResultState1 act on this
                        // same frame.
                        time = state1_interval;
                        ShowResultState1(deltime);
                    }
                }
            }
            else if (rollstate == RollState.result_state2_start)
            {
                // This state lasts a single frame: it is advanced before the winners' second
                // animation starts.
                rollstate = RollState.result_state3_start;
                ShowResultState2();
            }
            else if (rollstate == RollState.result_state3_start)
            {
                time += deltime;
                // The second animation runs for 4.1 s before the final display.
                if (time >= 4.1f)
                {
                    time = 0;
                    ShowResultState3();
                    rollstate = RollState.set_next_turn;
                }
            }
            else if (rollstate == RollState.set_next_turn)
            {
                time += deltime;
                if (time >= 1)
                {
                    rollstate = RollState.over;
                    // Reached one second after the final display; the over state then idles until
                    // StartRolling is called again.
                    if (slot_result.GetPlayerMoneyGet() > 0)
                    {
                        if (StateChangeFun != null)
                        {
                            StateChangeFun(SlotState.defen);
                        }
                    }
                    else
                    {
                        if (StateChangeFun != null)
                        {
                            StateChangeFun(SlotState.wait);
                        }
                    }
                }
            }
            else if (rollstate == RollState.over)
            {

            }
        }

        /// <summary>
        /// Grays the whole grid and jumps to the final wait, bypassing the line and animation
        /// states.
        /// </summary>
        public void SetNextTurn()
        {
            AllShowGray();
            rollstate = RollState.set_next_turn;
        }

        public void ShowResultState1(float deltime)
        {
            string border_name = GetBorderSpriteName();

            // For a full-board result the step runs twice: the first plays the first animation on
            // all 15 tiles, and the second moves on to state 2. The sound plays on each call.
            if (slot_result.is_all_same || slot_result.is_all_people || slot_result.is_all_weapon)
            {
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/A_point_3", false);
                time += deltime;
                if (time > state1_interval)
                {
                    state1_all_count++;
                    if (state1_all_count == 1)
                    {
                        AllShowTileAnim1();
                    }
                    else
                    {
                        state1_all_count = 0;
                        rollstate = RollState.result_state2_start;
                    }
                    time = 0;

                }
                return;
            }

            time += deltime;
            if (time > state1_interval)
            {
                time = 0;
                ClearBingoLines();
                // Each step clears highlights first. After the last line, one extra step only
                // clears them and moves on, and an empty line list moves on at once.
                if (state1_line_count == list_resultline.Count)
                {
                    rollstate = RollState.result_state2_start;
                    state1_line_count = 0;
                }
                else
                {
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/A_point_3", false);
                    AllShowGray();
                    int line = list_resultline[state1_line_count].line;
                    int count = list_resultline[state1_line_count].count;

                    for (int i = 0; i < count; i++)
                    {
                        // left_row holds a column: a left-anchored line of count 3 covers columns
                        // 0, 1, 2, and a right-anchored one covers 4, 3, 2. bingo_lines gives the
                        // row for that line in that column.
                        int left_row = list_resultline[state1_line_count].left ? i : 4 - i;

                        int row = SlotData.Instance.bingo_lines[line, left_row];

                        Tile tile = columns[left_row].GetTiles[row];
                        tile.PlaySpriteAnaim1(border_name);
                    }
                    // Only the current line is highlighted, since all lines were cleared above.
                    BingosManager.Instance.ShowBingosLine(list_resultline[state1_line_count].line, true);
                    state1_line_count++;
                }
            }
        }

        string GetResultState2Sound()
        {
            int soundIndex = slot_result.max_type;
            string soundKey = string.Empty;
            // The sound key is built from max_type unless that equals SlotData.type_any, which
            // gets a fixed key.
            if (slot_result != null && soundIndex != SlotData.type_any)
            {
                soundKey = "Slot/A_" + soundIndex.ToString() + "_3";
            }
            else {
                soundKey = "Slot/A_1_3";
            }

            return soundKey;
        }

        void ShowResultState2()
        {
            GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, GetResultState2Sound(), false);
            string border_name = GetBorderSpriteName();
            // Full-board results animate all tiles. Otherwise only tiles on winning lines play the
            // second animation, and the rest keep the gray set during the line steps.
            if (slot_result.is_all_same || slot_result.is_all_people || slot_result.is_all_weapon)
            {
                AllShowTileAnim2();
            }
            else
            {
                for (int k = 0; k < list_resultline.Count; k++)
                {
                    int line = list_resultline[k].line;
                    int count = list_resultline[k].count;
                    for (int i = 0; i < count; i++)
                    {
                        int left_row = list_resultline[k].left ? i : 4 - i;
                        int row = SlotData.Instance.bingo_lines[line, left_row];

                        Tile tile = columns[left_row].GetTiles[row];
                        tile.PlaySpriteAnaim2(border_name);
                    }
                }
            }
        }

        void ShowWinLabel()
        {
            int win = slot_result.GetPlayerMoneyGet();
            SlotCoinUI.instance.SetWinLabel(win);
        }

        void ShowResultState3()
        {
            if (slot_result.GetPlayerMoneyGet() > 0)
                ShowWinLabel();
            // A full board ends with every tile in its normal sprite and every bet line
            // highlighted. Otherwise the grid is grayed and only the winning tiles and their lines
            // are shown.
            if (slot_result.is_all_same || slot_result.is_all_people || slot_result.is_all_weapon)
            {
                AllShowNormalType();
                AllShowBingoLines();
            }
            else
            {
                AllShowGray();
                string border_name = GetBorderSpriteName();
                for (int k = 0; k < list_resultline.Count; k++)
                {
                    int line = list_resultline[k].line;
                    int count = list_resultline[k].count;
                    for (int i = 0; i < count; i++)
                    {
                        int left_row = list_resultline[k].left ? i : 4 - i;

                        int row = SlotData.Instance.bingo_lines[line, left_row];

                        Tile tile = columns[left_row].GetTiles[row];
                        tile.ShowType();
                    }
                    BingosManager.Instance.ShowBingosLine(list_resultline[k].line, true);
                }
            }

        }

        void AllShowGray()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    columns[i].GetTiles[j].SetGray();
                }
            }
        }

        void AllShowNormalType()
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    columns[i].GetTiles[j].ShowType();
                }
            }
        }

        void AllShowTileAnim1()
        {
            string border_name = GetBorderSpriteName();
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    columns[i].GetTiles[j].PlaySpriteAnaim1(border_name);
                }
            }
        }

        void AllShowTileAnim2()
        {
            string border_name = GetBorderSpriteName();
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    columns[i].GetTiles[j].PlaySpriteAnaim2(border_name);
                }
            }
        }

        /// <summary>
        /// Range(0, 3) on ints yields border_00, border_01 or border_02; one name is shared by all
        /// tiles of a call.
        /// </summary>
        string GetBorderSpriteName()
        {
            return "border_0" + UnityEngine.Random.Range(0, 3).ToString();
        }

        /// <summary>
        /// Both loops cover BingosManager line indexes 0 to bet_lines_count - 1.
        /// </summary>
        void ClearBingoLines()
        {
            for (int i = 0; i < SlotData.Instance.bet_lines_count; i++)
            {
                BingosManager.Instance.ShowBingosLine(i, false);
            }
        }
        void AllShowBingoLines()
        {
            for (int i = 0; i < SlotData.Instance.bet_lines_count; i++)
            {
                BingosManager.Instance.ShowBingosLine(i, true);
            }
        }

    }
}
