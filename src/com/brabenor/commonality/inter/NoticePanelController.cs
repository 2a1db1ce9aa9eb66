/*
 * Controller for the notice panel, which subscribes to the view's events in its constructor. For
 * both Close and Jump it hides the panel, reports the NoticePanel action closed to the UI utility
 * and plays a sound, and Jump then opens the store on its money tab. PlayAnim shows the panel,
 * passes the JSON to the view, reports a view-open state and turns on an arrow guide.
 */
using UnityEngine;
using com.brabenor.fish.ui;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class NoticePanelController : UIControllerM<NoticePanelView, UICommonality>
    {
        public NoticePanelController(NoticePanelView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<NoticePanelView.Event>(OnEvent);
        }

        private void OnEvent(NoticePanelView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case NoticePanelView.Event.Close:
                    {
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.NoticePanel);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    }
                    break;
                case NoticePanelView.Event.Jump:
                    {
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.NoticePanel);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                        // The store opens only after the panel has already been hidden and its
                        // close has been reported.
                        MenuUIManager.instance.ShowStore(StoreTag.Money);
                    }
                    break;
            }
        }

        internal void PlayAnim(string json)
        {
            Show();
            GetView().PlayAnim(json);
            GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.NotifyBindPhone);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 5);
            GetManager().SetGuideActive(ArrowGuideType.ChaoJiLiBaoAnNiu, true);

        }
    }
}
