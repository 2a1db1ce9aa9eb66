/*
 * Wraps an info panel manager and a slide animation. InitData hands the panel manager back to the
 * caller through the ref argument and links its back action to an exit confirmation. BackMenu
 * leaves the table when the confirmation is accepted.
 */
using UnityEngine;
using com.brabenor.ui;



namespace com.brabenor.FishRunning.ui
{
	public class RunningUIManager : MonoBehaviour
	{
		[SerializeField]
		private FishRunningUIManager info_mngr;
		[SerializeField]
		private MainUIAnimation anim;

		private FishRunning fish_running;

		internal void InitData(FishRunning fish_running, ref FishRunningUIManager fishrun_ui_mngr)
		{
			this.fish_running = fish_running;
			fishrun_ui_mngr = info_mngr;
			info_mngr.InitData(fish_running, HandBackMenu);
		}

	

		internal void OnUpdate(float deltaTime)
		{

			info_mngr.OnUpdate(deltaTime);
		}


		private void HandBackMenu()
		{
			GlobalUI.instance.EscapeGame(BackMenu);
		}

		public void BackMenu(bool b)
		{
			// isBackMenu is set before leaving, so repeated confirmations do nothing.
			if (b&&!fish_running.isBackMenu)
			{
				GlobalUI.instance.CloseAllBox();
				fish_running.isBackMenu = true;
				GlobalObject.instance.sound.StopBGM();
				fish_running.LeaveTable();
				GlobalObject.instance.BackToMenu();
			}
		}




		public void PlayAnim(bool playForward)
		{
			if (anim != null)
			{
				// Passes a new, empty EventDelegate as the finish callback, with no delay.
				anim.Play(playForward, false, new EventDelegate());
			}
		}

		public void ResumePoint()
		{
			if (anim != null)
			{
				anim.ResumePoint();
			}
		}
	}
}
