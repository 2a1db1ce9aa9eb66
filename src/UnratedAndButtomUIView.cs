/*
 * Shows a back button and a label with a match's opening hours. RegistRaceButtonClickFun stores a
 * callback and binds btn_back, so a click reports RaceUIView.ButtonActionType.Back to it.
 * SetGameMode must be called before Show, because Show looks that mode up in
 * MenuUIManager.GetMatchInfo() and writes the time window to next_timelabel.
 */
using System;
using com.brabenor.ui;
using static GameInfo;
using UnityEngine;

[System.Serializable]
public class UnratedAndButtomUIView : UIViewM
{
    [SerializeField]
    private GameObject btn_back;
    [SerializeField]
    private UILabel next_timelabel;
    private GameInfo.Mode gamemode;

    private Action<RaceUIView.ButtonActionType> btn_unrate_fun;

    internal void RegistRaceButtonClickFun(Action<RaceUIView.ButtonActionType> fun)
    {
        this.btn_unrate_fun = fun;
        com.brabenor.ui.UITool.RegistClickFun(this.btn_back, new UIEventListener.VoidDelegate(this.BackRace));
    }

    private void BackRace(GameObject go)
    {
        this.btn_unrate_fun(RaceUIView.ButtonActionType.Back);
    }

    public void SetNextTimer(string name)
    {
        this.next_timelabel.text = name;
    }

    public void SetGameMode(GameInfo.Mode game_mode)
    {
        this.gamemode = game_mode;
    }

    public override void Show()
    {
        base.Show();
        // The dictionary indexer throws KeyNotFoundException when the mode has no match info
        // entry.
        MatchInfo match_info = MenuUIManager.GetMatchInfo()[this.gamemode];
        if (this.gamemode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH)
        {
            // Only hour and minute are kept, so a begin time of 20:00 and a finish time of 22:00
            // give the prefix followed by "20:00-22:00".
            this.SetNextTimer(("每周" + Convert.ToDateTime(match_info.begin_time).ToString("HH:mm")) + "-" + Convert.ToDateTime(match_info.finish_time).ToString("HH:mm"));
        }
        else
        {
            this.SetNextTimer(("每天" + Convert.ToDateTime(match_info.begin_time).ToString("HH:mm")) + "-" + Convert.ToDateTime(match_info.finish_time).ToString("HH:mm"));
        }
    }
}
