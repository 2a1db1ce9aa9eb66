/*
 * Shows the waiting countdown before a round, then plays the start animation once per entry and,
 * optionally, a one-time table cost hint. Entering clears the table UI, requests the online state
 * and unlocks the game; SetClock supplies the countdown.
 */
namespace com.brabenor.niuniu.common.bullstate {
	public class StateWaitForGame : StateBase {
        private int m_tableCost;
        private float clock;
		private bool m_isPlayerStartAnim;
        private bool isShowTableCost;
        private float m_startAnimaTime = 1.5f;

		public StateWaitForGame(IBullState game, IBullTable table):base(game, table){
		}
				

		public override void OnNewTurn () {}

        //服务器请求方法
        public void ShowTableCost(bool isShowTableCost) {
            this.isShowTableCost = isShowTableCost;
        }

		public void SetClock(float time) {
			clock = time;
		}

		public override void OnStateEnter () {
			game.GetUIRequest().ClearGame();
		    game.GetServerRequest().RequestOnline();
			m_isPlayerStartAnim = false;
            game.GameLock(false);
        }

		public override void OnStateLeave () {
			game.GetUIRequest().HideTableHint();
		}

		public override void Update (float step) {
			clock -= step;

			// The last m_startAnimaTime seconds belong to the start animation, so the hint shows
			// the clock minus 1.5, e.g. 6.5 seconds left shows 5.
			if(clock > m_startAnimaTime){
				string hint = DatasetText.GetText("Bull_Wait_For_Game");
				hint = string.Format(hint, StringTool.GetTimeString(clock- m_startAnimaTime));
				game.GetUIRequest().ShowTableHint(hint, hintPos.top);
			}else if (!m_isPlayerStartAnim) {
				m_isPlayerStartAnim = true;
				game.GetUIRequest().HideTableHint();
				game.GetUIRequest().ShowStart();
				// isShowTableCost is cleared here, so the cost hint appears once per
				// ShowTableCost(true) call.
				if (m_tableCost > 0 && isShowTableCost) {
                    isShowTableCost = false;
					game.GetUIRequest().ShowTableHint(string.Format(DatasetText.GetText("Bull_Table_Cost"), StringTool.GetCoinText(m_tableCost, false)), hintPos.button);
				}
			}
		}

		public void SetTabelCost(int expense) {
			m_tableCost = expense;
		}
	}
}
