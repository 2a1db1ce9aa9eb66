using com.brabenor.commonality.protocol;
using com.brabenor.socket;
using com.brabenor.tool;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 背包协议: sends the Knapsack_REQ commands through CommonalityServer, which registers the
    /// caller's one-shot handler for the matching Knapsack_RESP. Replies are PayloadDictionary,
    /// except the item list.
    /// </summary>
    class KnapsackServer
    {
        CommonalityServer server;

        public KnapsackServer(CommonalityServer server)
        {
            this.server = server;
        }

        public object ParsePayload(int cmd, byte[] data)
        {
            if ((Knapsack_RESP)cmd == Knapsack_RESP.CMD_E8_PACKAGE_LIST_RESP)
            {
                return ProtocolEx.ParsePayload<PayloadKnapsackItemList>(data);
            }
            return ProtocolEx.ParsePayload<PayloadDictionary>(data);
        }

        PayloadDictionary Id(string id)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("id", id);
            return dict;
        }

        public void RequestKnapsack(SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_E8_PACKAGE_LIST_REQ, null, Knapsack_RESP.CMD_E8_PACKAGE_LIST_RESP, fun);
        }

        /// <summary>
        /// Looks up the user a gift would go to.
        /// </summary>
        public void RequestSendQuery(int query_id, SocketListener.Recieve fun)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("user_id", query_id);
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_QUERY_RECVINFO_REQ, dict, Knapsack_RESP.CMD_BAGITEM_QUERY_RECVINFO_RESP, fun);
        }

        public void RequestSendItem(string item_id, int send_num, int user_id, SocketListener.Recieve fun)
        {
            PayloadDictionary dict = Id(item_id);
            dict.Add("num", send_num);
            dict.Add("user_id", user_id);
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_GIVE_REQ, dict, Knapsack_RESP.CMD_BAGITEM_GIVE_RESP, fun);
        }

        public void RequestQueryCBTSweep(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_CBT_QUICK_QUERY_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_CBT_QUICK_QUERY_RESP, fun);
        }

        public void RequestSweep(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_CBT_QUICK_GO_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_CBT_QUICK_GO_RESP, fun);
        }

        public void RequestBoxOpen(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_BOX_OPEN_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_BOX_OPEN_RESP, fun);
        }

        public void RequestBuyPea(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_BUY_PEARL_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_BUY_PEARL_RESP, fun);
        }

        public void RequestSellPea(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_SELL_PEARL_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_SELL_PEARL_RESP, fun);
        }

        public void RequestEXWeapon(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_BUY_WEAPON_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_BUY_WEAPON_RESP, fun);
        }

        public void RequestEXRich(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_BUY_RICH_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_BUY_RICK_RESP, fun);
        }

        /// <summary>
        /// "continues" asks for ten identifications at once.
        /// </summary>
        public void RequestIdentify(string id, bool ten, SocketListener.Recieve fun)
        {
            PayloadDictionary dict = Id(id);
            dict.Add("continues", ten);
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_IDENTIFY_REQ, dict, Knapsack_RESP.CMD_BAGITEM_IDENTIFY_RESP, fun);
        }

        public void RequestCompound(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_FORM_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_FORM_RESP, fun);
        }

        public void RequestRank(SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_PAO_RANK_INFO_REQ, null, Knapsack_RESP.CMD_PAO_RANK_INFO_RESP, fun);
        }

        public void RequestRankUp(bool use_pea, SocketListener.Recieve fun)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("use_pea", use_pea);
            server.SendRequest(Knapsack_REQ.CMD_PAO_RANK_UPGRADING_REQ, dict, Knapsack_RESP.CMD_PAO_RANK_UPGRADING_RESP, fun);
        }

        public void RequestBuyItem(string id, SocketListener.Recieve fun)
        {
            server.SendRequest(Knapsack_REQ.CMD_BAGITEM_BUY_ITEM_REQ, Id(id), Knapsack_RESP.CMD_BAGITEM_BUY_ITEM_RESP, fun);
        }
    }
}
