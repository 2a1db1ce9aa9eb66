/*
 * Drives the race-win notice. It subscribes to the view's events and hides the notice on Close. On
 * Award it hides the notice and opens the prize display for the race ID that the view stored
 * during Show.
 */
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using System.Collections.Generic;
using UnityEngine;

public class NoticeRaceWinController : UIControllerM<NoticeRaceWinView, UICommonality>
{

    public NoticeRaceWinController(NoticeRaceWinView view, UICommonality manager) : base(view, manager)
    {
       view.SetEventDelegate<NoticeRaceWinView.Event>(this.OnEvent);
    }

    private void OnEvent(NoticeRaceWinView.Event evt, params object[] objs)
    {
        switch (evt)
        {
            case NoticeRaceWinView.Event.Close:
                this.Hide();

                break;
            case NoticeRaceWinView.Event.Award:
                this.Hide();
                // raceid is set only by the view's Show(dic), which PlayAnim calls, so it holds
                // the ID from the most recent notice.
                UICommonality.instance.ShowPrizesWin(GetView().raceid);
                    break;
        }

    }

    internal void PlayAnim(Dictionary<string, object> dic)
    {
        GetView().Show(dic);
        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 5);
    }
}
