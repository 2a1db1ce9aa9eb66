/*
 * Turns raw socket packets for the fish race into a header plus a decoded payload for the
 * listener's handlers. Parse reads the header and rejects commands not defined in S2CCMD_FISH by
 * reporting cmd -1. It decodes a payload only when bytes follow the first 8. The racing-state
 * command carries JSON; every other known command carries a payload string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.fish.protocal;
using com.brabenor.protocol.fish;

namespace com.brabenor.FishRunning
{
    public class FishRunSocketManager : ISocketLisenterProcess
    {
        #region ISocketLisenterProcess 成员

        private bool IsCmdValid(int cmd)
        {
            if (!Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
            {
                return false;
            }
            return true;
        }

        public object ParsePayload(int cmd, byte[] data)
        {
            if (!Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
                return null;

            S2CCMD_FISH cmd1 = (S2CCMD_FISH)cmd;
            switch (cmd1)
            {
                case S2CCMD_FISH.RACE_STATE_RACING:
                    // Skips the first 8 bytes, the same size Parse requires to be exceeded, and
                    // reads the rest as UTF-8 JSON; a result that is not an object becomes null.
                    string str = System.Text.Encoding.UTF8.GetString(data, 8, data.Length - 8);
                    return MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
                default:
                    return ProtocolEx.ParsePayloadString(data);
            }
        }

        public object[] Parse(byte[] data, ref int cmd)
        {
            object[] objs = new object[2];
            PayloadHead h = ProtocolEx.ParseHead(data);
            cmd = h.cmd;
            objs[0] = h;
            if (!IsCmdValid(cmd))
            {
                cmd = -1;
                return objs;
            }
            if (data.Length > 8)
            {
                objs[1] = ParsePayload(cmd, data);
            }
            return objs;
        }

        #endregion
    }
}
