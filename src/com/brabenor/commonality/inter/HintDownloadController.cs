/*
 * Runs the download hint popup. It subscribes to the view's Close and OnOK events. Each event
 * hides the popup and tells the shared UI util how it closed. PlayAnim opens the popup with the
 * Exchange background, reports the HintDownload state and turns on an arrow guide.
 */
using com.brabenor.fish.ui;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    // 提示下载
    public class HintDownloadController : UIControllerM<HintDownloadView, UICommonality>
    {
        public HintDownloadController(HintDownloadView view, UICommonality manager) :
            base(view, manager)
        {
            // The handler is registered in the constructor so that button events reach OnEvent
            // from the first click.
            view.SetEventDelegate<HintDownloadView.Event>(OnEvent);
        }

        private void OnEvent(HintDownloadView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case HintDownloadView.Event.Close:
                    this.Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.None);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                case HintDownloadView.Event.OnOK:
                    this.Hide();
                    // OK closes with NotifyBindPhone rather than None, then opens the Exchange web
                    // view with a tip text.
                    GetManager().GetUIUtil().Close(CommonalityAction.NotifyBindPhone);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    GlobalUI.instance.ShowWebViewWithTips(WebViewType.Exchange, "兑换界面需要鼠标操作！");
                    break;
            }

        }

        internal void PlayAnim()
        {

            Show();
            GetView().PlayAnim(HintDownloadView.BGTYPE.Exchange);
            // Reports the popup as open under HintDownload; the close paths report their own
            // action instead.
            GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.HintDownload);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 5);
            //箭头指引
            GetManager().SetGuideActive(ArrowGuideType.ChaoJiLiBaoAnNiu, true);
        }
    }
}
