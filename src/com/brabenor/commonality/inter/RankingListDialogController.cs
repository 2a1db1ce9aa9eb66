/*
 * Connects the ranking dialog to the commonality manager. The constructor subscribes OnEvent to
 * the view's events. A Close event hides the dialog, reports CommonalityAction.None to the UI util
 * and plays a sound. The scroll events are only logged. PlayAnim copies RaceUIView.game_mode into
 * the view before Show, so the list matches the race type last chosen.
 */
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.commonality.inter;

namespace com.brabenor.commonality.inter
{
	public class RankingListDialogController : com.brabenor.ui.UIControllerM<RankingListDialogUIView, UICommonality>
	{
		
		public RankingListDialogController(RankingListDialogUIView view,UICommonality manager):base(view,manager){
			view.SetEventDelegate<RankingListDialogUIView.EventS>(OnEvent);
		}
		
		private void OnEvent(RankingListDialogUIView.EventS evt, params object[] objs){
			switch(evt){
			case RankingListDialogUIView.EventS.Close:
				Hide();
				GetManager().GetUIUtil().Close(CommonalityAction.None);
				GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
				break;
			case RankingListDialogUIView.EventS.Scroll_up:
				Debug.LogWarning("Scroll_upScroll_upScroll_upScroll_upScroll_upScroll_up");
				break;
			case RankingListDialogUIView.EventS.Scroll_Down:
				Debug.LogWarning("Scroll_DownScroll_DownScroll_DownScroll_DownScroll_Down");
				break;
			}
		}
		
		internal void PlayAnim ()
		{
			GetView().SetGameMode(RaceUIView.game_mode);
			GetView().Show();
			GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.HintDownload);
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 5);
		}
		
	}
}
