/*
 * Start state whose enter, leave, per-frame update and new-turn hooks are all empty, so switching
 * into or out of it changes no UI or lock state.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common.bullstate
{
    public  class StateStart : StateBase
    {
        public StateStart(IBullState game, IBullTable table)
            : base(game, table)
        {

        }

        public override void OnStateEnter()
        {
        }

        public override void OnStateLeave()
        {
        }

        public override void Update(float step)
        {
        }
        public override void OnNewTurn()
        {
        }
    }



}
