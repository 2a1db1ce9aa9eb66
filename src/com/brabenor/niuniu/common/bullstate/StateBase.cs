/*
 * Base for the table's game states: each keeps the game and table handles and implements per-frame
 * Update plus enter, leave and new-turn hooks.
 */
namespace  com.brabenor.niuniu.common.bullstate{
	public abstract class StateBase{
		protected IBullState game;
		protected IBullTable table;

		public abstract void Update (float step);

		public abstract void OnStateEnter();

		public abstract void OnStateLeave();

		public abstract void OnNewTurn();

		protected StateBase(IBullState game, IBullTable table){
			this.game = game;
			this.table = table;
		}
	}
}
