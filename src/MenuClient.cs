/*
 * Decodes incoming socket messages for the menu and lets callers attach handlers per command. The
 * constructor hands this object to a SocketListener built on the given socket and passes that
 * socket on to the menu. Parse reads the header, marks unknown commands and decodes the body
 * through ParsePayload. Destroy releases the listener.
 */
using UnityEngine;
using System;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.fish.protocal;
using com.brabenor.fish.protocol;
using com.brabenor.commonality.protocol;
using com.brabenor.protocol.fish;

//连接服务器

public class MenuClient : ISocketLisenterProcess
{
    private SocketListener listener = null;
    private Menu menu;

    public MenuClient(Menu menu, SocketThread socket)
    {
        TestTool.Log("menu_tag", "MenuClient Start");

        // The listener is created before the menu is told the connection is ready.
        listener = new SocketListener(socket, this);

        menu.OnConnectOver(true);

        this.menu = menu;
        this.menu.socket = socket;
    }

    public void Destroy()
    {
        if (listener != null)
        {
            listener.Destory();
            listener = null;
        }
    }


    bool IsCmdValid(int cmd)
    {
        // A command counts as valid only if it belongs to the fish server-to-client set or the SDK
        // response set.
        if (Enum.IsDefined(typeof(S2CCMD_FISH), cmd) || Enum.IsDefined(typeof(SDKCMD_RESP), cmd))
        {
            return true;
        }

        return false;
    }

    public object ParsePayload(int cmd, byte[] data)
    {
        if (Enum.IsDefined(typeof(S2CCMD_FISH), cmd))
        {
            S2CCMD_FISH c = (S2CCMD_FISH)cmd;
            // Every fish command's body is decoded the same way, as a string payload, whatever the
            // command value.
            return ProtocolEx.ParsePayloadString(data);
        }
        else if (Enum.IsDefined(typeof(SDKCMD_RESP), cmd))
        {
            SDKCMD_RESP c = (SDKCMD_RESP)cmd;
            switch (c)
            {
                // Only the gift notice response has a typed payload; any other SDK response falls
                // through and yields null.
                case SDKCMD_RESP.ACTIVITY_GIFT_NOTICE_RESP:
                    return ProtocolEx.ParsePayload<PayloadExercise>(data);

                default:
                    break;
            }
        }

        return null;
    }

    public void Regist(int cmd, SocketListener.Recieve fun, bool once)
    {
        listener.Regist(cmd, fun, once);
    }

    public object[] Parse(byte[] data, ref int cmd)
    {
        object[] ret = new object[2];

        PayloadHead head = ProtocolEx.ParseHead(data);
        cmd = head.cmd;
        ret[0] = head;

        // For an unknown command the header is still returned in ret[0], but cmd becomes -1 and
        // ret[1] stays null.
        if (!IsCmdValid(cmd))
        {
            cmd = -1;
        }
        else
        {
            // A message no longer than the header carries no body, so ret[1] is left null.
            if (data.Length > PayloadHead.PayloadHeadSize)
            {
                ret[1] = ParsePayload(cmd, data);
            }
        }

        return ret;
    }
}
