/*
 * Idle table state that resets the UI on entry and, when the local player is seated but not
 * playing, shows a top hint chosen by whether anyone else is playing. Both entry and leave set the
 * game lock from the local player's playing status, and leaving hides the hint.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common.bullstate
{
    public class StateIdle : StateBase
    {
        public StateIdle(IBullState game, IBullTable table)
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

            BullPlayer player = table.GetPlayer();

            // A null local player gets no hint, and a playing one needs no wait hint.
            if (player != null && !player.IsPlaying())
            {
                BullPlayer[] players = table.GetPlayers();

                // Stays false when the player array is null or has no playing entry; the loop
                // stops at the first playing one.
                bool isSomeOneJoin = false;
                if (players != null)
                {
                    for (int i = 0; i < players.Length; i++)
                    {
                        if (players[i] != null && players[i].IsPlaying())
                        {
                            isSomeOneJoin = true;
                            break;
                        }
                    }
                }

                // If any player is playing, the start-wait text is shown; otherwise the
                // wait-for-others text.
                if (isSomeOneJoin)
                {
                    game.GetUIRequest().ShowTableHint(DatasetText.GetText("Bull_Wait_For_Start"), hintPos.top);
                }
                else
                {
                    game.GetUIRequest().ShowTableHint(DatasetText.GetText("Bull_Wait_For_Other"), hintPos.top);
                }


            }

            // The game locks only while the local player is playing; a null player unlocks it.
            if (player != null && player.IsPlaying())
            {
                game.GameLock(true);
            }
            else
            {
                game.GameLock(false);
            }
        }

        public override void OnStateLeave()
        {

            // The lock is set again on leave, so it matches the player's status at the moment of
            // the switch.
            BullPlayer player = table.GetPlayer();

            if (player != null && player.IsPlaying())
            {
                game.GameLock(true);
            }
            else
            {
                game.GameLock(false);
            }

            // This removes whichever hint entry showed.
            game.GetUIRequest().HideTableHint();
        }

        public override void OnNewTurn()
        {
            game.GetUIRequest().ClearGame();
        }
    }

}
