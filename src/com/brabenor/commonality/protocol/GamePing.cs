/*
 * Registers a repeating ping callback on the socket. Each call sends a PING header that carries
 * the user and game ids, unless the user id is still zero.
 */
using com.brabenor.commonality.protocol;
using com.brabenor.socket;
using com.brabenor.tool;

namespace com.brabenor.commonality.protocol
{
    public class GamePing
    {
        private SocketThread socket;
        private int user_id;
        private int game_id;
        public GamePing(SocketThread socket,int user_id,int game_id)
        {
            this.user_id = user_id;
            this.socket = socket;
            this.game_id = game_id;
            socket.SetPing(OnPing,60.0f,5f,30);
        }

        void OnPing()
        {
            if (user_id == 0)
            {
                return;
            }
            // The game id is narrowed to ushort, so it must fit in 0–65535 to arrive unchanged.
            PayloadHead head = new PayloadHead(user_id, (ushort)game_id, MiscCMD.PING);
            this.socket.SendData(ProtocolEx.GetData(head));
        }
    }
}
