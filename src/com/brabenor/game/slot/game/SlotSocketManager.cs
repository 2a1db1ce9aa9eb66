/*
 * Decodes server frames against the fish command set instead of the slot commands. Parse splits a
 * frame into its head and an optional payload and sets cmd to -1 for commands not in S2CCMD_FISH.
 * Payloads are decoded only when the frame is longer than 8 bytes. ParsePayload returns them as a
 * string, whichever fish command came in.
 */
using com.brabenor.socket;
using com.brabenor.protocol.fish;
using com.brabenor.fish.protocal;

namespace com.brabenor.game.slot.game
{
    public class SlotSocketManager : ISocketLisenterProcess
    {

        private bool IsCmdValid(int cmd)
        {
            if (System.Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
            {
                return true;
            }
            return false;
        }

        public object ParsePayload(int cmd, byte[] data)
        {
            if (!System.Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
            {
                return null;
            }

            // Every defined fish command gets the same string decoding; unknown commands got null
            // just above.
            return ProtocolEx.ParsePayloadString(data);
        }
        public object[] Parse(byte[] data , ref int cmd)
        {
            object[] result = new object[2];
            var message = ProtocolEx.ParseHead(data);
            cmd = message.cmd;
            result[0] = message;
            if (!IsCmdValid(cmd))
            {
                cmd = -1;
            }
            else
            {
                if (data.Length > 8)
                {
                    result[1] = ParsePayload(cmd, data);
                }
            }
            return result;
        }
    }
}
