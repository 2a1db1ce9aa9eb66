/*
 * Handles the announcement popup's button events. Both paths hide the view, close the announcement
 * action through the manager's UI util and play a sound. The Exercise path then opens the exercise
 * web view. The Get path may also send RequestAttendanceFirst. SetAnnouncement must run before a
 * click for show_next to take effect; until then it is false.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.tool;
using com.brabenor.account;

namespace com.brabenor.commonality.inter
{
    class AnnoucementUIController : UIControllerM<AnnoucementUIView, UICommonality>
    {
        PayloadGameInfo gameinfo;
        /// <summary>
        /// Set by SetAnnouncement; decides whether the Get path sends the attendance request.
        /// </summary>
        bool show_next;
        public AnnoucementUIController(AnnoucementUIView view, UICommonality manager) : base(view, manager)
        {
            view.SetEventDelegate<AnnoucementUIView.Event>(OnAnnounceEvent);
        }
        void OnAnnounceEvent(AnnoucementUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case AnnoucementUIView.Event.Exercise:
                    TestTool.Log("Commonality", "OnExercise");
                    Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.Annoucement);
                    GlobalUI.instance.ShowWebView(WebViewType.Exercise);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                case AnnoucementUIView.Event.Get:
                    TestTool.Log("Commonality", "Annoucement Get");
                    Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.Annoucement);
                    // Only when the caller asked for a follow-up; otherwise Get just closes the
                    // popup.
                    if (show_next)
                    {
                        GetManager().GetRequest().RequestAttendanceFirst();
                    }
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                default:
                    break;
            }
        }

        public void SetAnnouncement(PayloadGameInfo.Annoucement an, PayloadGameInfo gameinfo, bool show_next)
        {
            this.show_next = show_next;
            this.gameinfo = gameinfo;
            GetView().SetAnnouncement(an);
        }

        internal void PlayAnim()
        {
            GetView().PlayAnim();
        }
    }
}
