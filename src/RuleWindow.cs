/*
 * Pop-up that shows the rule text for the race screen's current mode and closes on its close
 * button or the back key.
 */
using UnityEngine;
using com.brabenor.commonality.inter;


public class RuleWindow : com.brabenor.ui.UIViewM
{
		/// <summary>
		/// Declares no events, so the controller's handler never receives one.
		/// </summary>
		public enum Event { }
		private IUIUtil imp;

		public UILabel Content;
		public UIButton Closebtn;
		
		private GameInfo.Mode game_mode;
		public GameInfo.Mode Game_mode {
				get {
						return this.game_mode;
				}
				set {
						this.game_mode = value;
				}
		}

		
		public void Show ()
		{
				base.Show ();
				UICamera.hoveredObject = Closebtn.gameObject;
				
		EventDelegate.Add(Closebtn.onClick,CloseClick);
				// The text is looked up with the static RaceUIView.game_mode, not this window's
				// Game_mode property.
				Content.text=MenuUIManager.GetMatchInfo () [RaceUIView.game_mode].game_rule;
		}
		
	
		void Update ()
		{
				if (GamePadUtils.IsBackKeyDown ()) { 
						Hide ();      
				}       
		}
        //关闭按钮
		private void CloseClick()
		{
				Hide();
		}

		internal void BindCommonality (IUIUtil imp)
		{
				this.imp = imp;
		}
}

public class RuleWindowController : com.brabenor.ui.UIControllerM<RuleWindow, com.brabenor.commonality.inter.UICommonality>
{
		
		public RuleWindowController (RuleWindow view, com.brabenor.commonality.inter.UICommonality manager) : base (view, manager)
		{
				view.SetEventDelegate<RuleWindow.Event> (OnEvent);
		}
		
		void OnEvent (RuleWindow.Event evt, params object[] objs)
		{

		}
}
