/*
 * Animates bet chips flying into the four suit bet areas and remembers every chip placed in each
 * suit, so a round can be wiped at once. Each bet takes coin objects from the view, gives each one
 * a start point, an end point and a delay, and wraps them in a UITweenFlow that is added to
 * list_flows. Update advances those flows each frame and drops them once they report that they are
 * over. RecycleCoin is passed to each flow as its coin callback. The constructor must seed all
 * four suit keys, because every other method indexes dic_coin_bet directly.
 */
using com.brabenor.niuniu.common.ui;
using com.brabenor.niuniu.common.bullstate;
using System.Collections.Generic;
using com.brabenor.tool;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    public class UIBaccaratCoinFlowController : UIControllerM<UICoinFlowView, com.brabenor.ui.UIManager>
    {
        /// <summary>
        /// Flows still running; Update removes a flow as soon as IsTweenOver is true.
        /// </summary>
        private List<UITweenFlow> list_flows;

        private UIBaccaratUserController controller_user;
        private UIBaccaratBetAreaController controller_bet_area;


        /// <summary>
        /// Each bet overwrites this with its own completion callback, so it only ever holds the
        /// most recent one.
        /// </summary>
        private Callback over_flow;

        //所有飞到发牌区的金币
        private Dictionary<Poker.Variety, List<CoinFlowObject>> dic_coin_bet;

        public UIBaccaratCoinFlowController(UICoinFlowView view,
            UIBaccaratUserController controller_user,
            UIBaccaratBetAreaController controller_bet_area,
            com.brabenor.ui.UIManager ui)
            : base(view, ui)
        {
            list_flows = new List<UITweenFlow>();

            view.Init();
            this.controller_user = controller_user;
            this.controller_bet_area = controller_bet_area;
            dic_coin_bet = new Dictionary<Poker.Variety, List<CoinFlowObject>>();
            // Only these four suits are keys. Passing any other Variety to the bet or sync methods
            // throws KeyNotFoundException.
            dic_coin_bet.Add(Poker.Variety.Diamond, new List<CoinFlowObject>());
            dic_coin_bet.Add(Poker.Variety.Flower, new List<CoinFlowObject>());
            dic_coin_bet.Add(Poker.Variety.Heart, new List<CoinFlowObject>());
            dic_coin_bet.Add(Poker.Variety.Spade, new List<CoinFlowObject>());
        }

        public override void Update(float step)
        {
            base.Update(step);

            // The loop walks backwards so that RemoveAt does not shift the next unvisited flow
            // into index i and skip it.
            for (int i = list_flows.Count - 1; i >= 0; i--)
            {
                list_flows[i].Update(step);
                if (list_flows[i].IsTweenOver())
                {
                    list_flows.RemoveAt(i);
                }
            }
        }

        public void SetBetChips(int[] betchips)
        {
            GetView().SetBetChips(betchips);
        }

        /// <summary>
        /// 清空下注流程中的所有对象
        /// </summary>
        public void ClearFlow()
        {
            GetView().ClearFlow();
            dic_coin_bet[Poker.Variety.Diamond].Clear();
            dic_coin_bet[Poker.Variety.Flower].Clear();
            dic_coin_bet[Poker.Variety.Heart].Clear();
            dic_coin_bet[Poker.Variety.Spade].Clear();
        }

        /// <summary>
        /// 玩家下注
        /// </summary>
        public void BaccaratBetUser(int seat, Poker.Variety p, Callback over, int count)
        {
            // This overload starts every chip at the user position and never sets bThrow, so pile
            // size does not matter here.
            Vector3 pos_start = controller_user.GetUserPostion();
            Vector3 pos_end = controller_bet_area.GetBetPosion(p);
            float duration = 1.1f;
            over_flow = over;
            bool bThrow = false;

            List<CoinFlowObject> flows = new List<CoinFlowObject>();
            for (int i = 0; i < count; i++)
            {
                CoinFlowObject cfo = GetView().GetActive();
                Vector3 start = pos_start;
                Vector3 end = pos_end + GetView().GetOffsetMy();
                // The delays spread the chips over about 0.1 s. With count 4 they are roughly 0,
                // 0.025, 0.05 and 0.075. A count of 0 still starts a flow, with an empty list.
                cfo.SetPath(start, end, i * (duration - 1.0f) / count, bThrow);
                flows.Add(cfo);
                dic_coin_bet[p].Add(cfo);
            }

            UITweenFlow flow = new UITweenFlow();
            flow.Start(duration, 0.5f, flows, over, bThrow, RecycleCoin);
            list_flows.Add(flow);
        }


        /// <summary>
        /// Starts one chip of the given type. Seat 8 flies from the user position to the bet area
        /// plus GetOffset1. Any other seat appears at that spot and slides by GetOffset2, with 0.3
        /// instead of 0.5 as the second Start argument.
        /// </summary>
        public void BaccaratBetUser(int seat, Poker.Variety p, Callback over, CoinFlowType type)
        {

            if (seat == 8)
            {
                Vector3 pos_start = controller_user.GetUserPostion();
                Vector3 pos_end = controller_bet_area.GetBetPosion(p);
                float duration = 1.1f;
                over_flow = over;
                bool bThrow = false;
                // Once a suit already holds 50 or more chips, the new chip's path and flow get
                // bThrow set to true.
                if (dic_coin_bet[p].Count >= 50)
                {
                    bThrow = true;
                }

                List<CoinFlowObject> flows = new List<CoinFlowObject>();
                
                CoinFlowObject cfo = GetView().GetActive(type);
                Vector3 start = pos_start;
                Vector3 end = pos_end + GetView().GetOffset1();
                cfo.SetPath(start, end, 0f, bThrow);
                flows.Add(cfo);
                dic_coin_bet[p].Add(cfo);


                UITweenFlow flow = new UITweenFlow();

                flow.Start(duration, 0.5f, flows, over, bThrow, RecycleCoin);
                list_flows.Add(flow);
            }
            else
            {
                Vector3 pos_end = controller_bet_area.GetBetPosion(p);
                float duration = 1.1f;
                over_flow = over;
                bool bThrow = false;
                if (dic_coin_bet[p].Count >= 50)
                {
                    bThrow = true;
                }

                List<CoinFlowObject> flows = new List<CoinFlowObject>();
                
                CoinFlowObject cfo = GetView().GetActive(type);
                Vector3 start = pos_end + GetView().GetOffset1();
                Vector3 end = start + GetView().GetOffset2();
                cfo.SetPath(start, end, 0f, bThrow);
                flows.Add(cfo);
                dic_coin_bet[p].Add(cfo);



                UITweenFlow flow = new UITweenFlow();

                flow.Start(duration, 0.3f, flows, over, bThrow, RecycleCoin);
                list_flows.Add(flow);
            }
        }
        /// <summary>
        /// 回收金币对象
        /// </summary>
        public void RecycleCoin(CoinFlowObject coin)
        {
            // The coin goes back to the view, but it stays in dic_coin_bet until ClearFlow empties
            // the lists.
            GetView().Deactive(coin);
        }

        /// <summary>
        /// 直接放一定数量的筹码
        /// </summary>
        public void BaccaratSyncCoin(Poker.Variety var, int money)
        {
            // Splits money greedily from the last chip value down, placing chips at once with no
            // tween. For example, with chips {10, 50, 100} and 270, this gives 2×100, then 1×50,
            // then 2×10. A remainder below chips[0] is dropped, and the index i doubles as the
            // CoinFlowType.
            int[] chips = StateBaccaratBet.bet_chips;
            int m = money;
            int n = 0;
            for (int i = chips.Length - 1; i >= 0; i--)
            {
                n = m / chips[i];
                m = m % chips[i];
                if (n > 0)
                {
                    Vector3 pos = controller_bet_area.GetBetPosion(var);
                    for (int j = 0; j < n; j++)
                    {
                        CoinFlowObject obj = GetView().GetActive((CoinFlowType)i);
                        Vector3 end = pos + GetView().GetOffset1();
                        obj.transform.position = end;
                        dic_coin_bet[var].Add(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first index whose threshold exceeds p, or the last index if none does. For
        /// example, {0.3, 0.7, 1.0} with p 0.5 gives 1.
        /// </summary>
        private int GetIndex(float[] win_percent, float p)
        {
            for (int i = 0; i < win_percent.Length; i++)
            {
                if (p < win_percent[i])
                {
                    return i;
                }
            }
            return win_percent.Length - 1;
        }

        /// <summary>
        /// Finds the first bucket in shunt whose bound exceeds index, writes that bucket to
        /// out_index and returns its seat. If no bound exceeds index, it falls back to the last
        /// seat.
        /// </summary>
        private int GetSeat(int index, int[] seat, int[] shunt, ref int out_index)
        {
            for (int i = 0; i < shunt.Length; i++)
            {
                if (index < shunt[i])
                {
                    out_index = i;
                    return seat[out_index];
                }
            }
            out_index = seat.Length - 1;
            return seat[out_index];
        }
    }
}
