/*
 * Controller for the bind-phone reminder; the constructor routes the view's events to OnEvent. For
 * each of Close, Bind and StartGame, OnEvent hides the view, reports the NotifyBindPhone action
 * closed and plays a sound before its own follow-up step. Bind then opens the phone-binding view,
 * and StartGame logs an analytics event and selects a normal-room game. PlayAnim shows the view
 * with the start-game button, reports it open and turns on an arrow guide.
 */
using UnityEngine;
using com.brabenor.fish.ui;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class NotifyBindPhoneViewController : UIControllerM<NotityBindPhoneView, UICommonality>
    {
        public NotifyBindPhoneViewController(NotityBindPhoneView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<NotityBindPhoneView.Event>(OnEvent);
        }

        private void OnEvent(NotityBindPhoneView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case NotityBindPhoneView.Event.Close:
                    {
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.NotifyBindPhone);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    }
                    break;
                case NotityBindPhoneView.Event.Bind:
                    {
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.NotifyBindPhone);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);

                        // The binding view opens only after this reminder has been hidden and its
                        // close reported.
                        UICommonality.instance.ShowModifyPhoneView();
                    }
                    break;
                case NotityBindPhoneView.Event.StartGame:
                    {
                        Debug.LogWarning("StartGameStartGameStartGame");
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.NotifyBindPhone);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                        // The analytics event is sent before the game selection starts.
                        YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Normal);

                        MenuUIManager.instance.OnGameSelect(GameInfo.Mode.ROOM_TYPE_NORMAL,false);
                    }
                    break;
            }
        }

        internal void PlayAnim()
        {
            Show();
           
            // Passing false makes the view show the start-game button and hide the continue
            // button.
            GetView().PlayAnim(false);
            GetManager().GetUIUtil().OnUIViewState(true,CommonalityAction.NotifyBindPhone);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 5);

            GetManager().SetGuideActive(ArrowGuideType.ChaoJiLiBaoAnNiu, true);


        }
    }
}
