/*
 * Idle table state that does no per-frame work; entering it clears every UI element through the
 * game's UI request object.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common.bullstate
{
    public  class StateBaccaratIdle : StateBase
    {
        public StateBaccaratIdle(IBullState game, IBullTable table)
            : base(game, table)
        {

        }

        public override void Update(float step)
        {

        }

        public override void OnStateEnter()
        {
            IBullUIRequest action = game.GetUIRequest();

            action.ClearAll();
        }

        public override void OnStateLeave()
        {
        }

        /// <summary>
        /// Unlike entry, a new turn clears only the game display, not the whole UI.
        /// </summary>
        public override void OnNewTurn()
        {
            game.GetUIRequest().ClearGame();
        }
    }
}
