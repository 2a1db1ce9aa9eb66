/*
 * Keeps a pool of coin flow objects and hands out random screen offsets for them to land on. Init
 * builds the ObjectPool with the create, activate, deactivate and destroy callbacks below, and it
 * has to run before any GetActive, Deactive or ClearFlow. New coins are parked under root_unused,
 * which Init switches off, and spawned coins move under root_used. The typed GetActive reads the
 * chip value set by SetBetChips and takes a draw depth from GetNextDepth, which ClearFlow resets
 * to depth_start.
 */
using System;
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;
using VoidDelegate = UIEventListener.VoidDelegate;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UICoinFlowView : UIViewM
    {
        
        [SerializeField]
        private Vector2 offset_my = new Vector2(100, 100);
        
        [SerializeField]
        private Vector2 offset1 = new Vector2(100, 100);
        
        [SerializeField]
        private Vector2 offset2 = new Vector2(50, 50);

        [SerializeField]
        private Vector2 offset2_least = new Vector2(30, 30);

        [SerializeField]
        private CoinFlowObject prefab_coin;

        [SerializeField]
        private Transform root_used;
        
        [SerializeField]
        private Transform root_unused;

        private ObjectPool<CoinFlowObject> flow_pool;

        [SerializeField]
        private int flow_init_size = 50;

        [SerializeField]
        private int flow_max_size = 200;

        [SerializeField]
        private int depth_start = 50;

        private int[] bet_chip;

        private int depth_temp ;

        /// <summary>
        /// Adds 2 before returning. After ClearFlow with depth_start 50, the first coin gets 52 and
        /// the next 54. Until ClearFlow has run, the count starts from 0.
        /// </summary>
        private int GetNextDepth()
        {
            return depth_temp += 2;
        }
        public void Init()
        {
            flow_pool = new ObjectPool<CoinFlowObject>(flow_init_size, flow_max_size, OnCreate, OnActive, OnDeactive, OnDestroyCoin);
            root_used.gameObject.SetActive(true);
            // Idle pooled coins sit under this inactive root, so they are not drawn.
            root_unused.gameObject.SetActive(false);
        }

        public void SetBetChips(int[] betchips)
        {
            this.bet_chip = betchips;
        }

        private void OnDestroyCoin(CoinFlowObject t)
        {
            GameObject.Destroy(t.gameObject);
        }

        private CoinFlowObject OnCreate()
        {
            var obj = GameObject.Instantiate<CoinFlowObject>(prefab_coin);
            obj.transform.parent = root_unused;
            obj.transform.position = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            // count numbers each new instance so that pooled objects get distinct names.
            obj.gameObject.name = prefab_coin.name + "  " + count++;
            return obj;
        }

        private int count = 0;
        public void OnActive(CoinFlowObject t)
        {
            t.transform.parent = root_used;
            t.transform.localScale = Vector3.one;
        }

        public void OnDeactive(CoinFlowObject t)
        {
            t.transform.parent = root_unused;
            t.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Picks a point uniformly inside a box of plus or minus offset_my on each axis, ±100 by
        /// default, then converts it with TransformPostion.
        /// </summary>
        public Vector3 GetOffsetMy()
        {
            Vector3 v = new Vector3(
                UnityEngine.Random.Range(-this.offset_my.x, this.offset_my.x),
                UnityEngine.Random.Range(-this.offset_my.y, this.offset_my.y),
                0);

            return TransformPostion(v);
        }

        public Vector3 GetOffset1()
        {
            Vector3 v = new Vector3(
                UnityEngine.Random.Range(-this.offset1.x, this.offset1.x),
                UnityEngine.Random.Range(-this.offset1.y, this.offset1.y),
                0);

            return TransformPostion(v);
        }

        public Vector3 GetOffset2()
        {
            // Each axis picks a sign and then a size between the least and the full offset. With
            // the defaults, x falls in -50..-30 or 30..50, so the point never lands within 30 of
            // the centre on either axis.
            float x = GetRandomBool() ? UnityEngine.Random.Range(-this.offset2.x, -this.offset2_least.x) : UnityEngine.Random.Range(this.offset2_least.x, this.offset2.x);
            float y = GetRandomBool() ? UnityEngine.Random.Range(-this.offset2.y, -this.offset2_least.y) : UnityEngine.Random.Range(this.offset2_least.y, this.offset2.y);
            Vector3 v = new Vector3(
                x,
                y,
            0);

            return TransformPostion(v);
        }

        private bool GetRandomBool()
        {
            // The integer Range excludes its upper bound, giving -10..9. Only 1..9 pass, so true
            // comes up 9 times in 20, slightly under half.
            var n = UnityEngine.Random.Range(-10, 10);
            return n > 0;
        }
        public CoinFlowObject GetActive()
        {
            CoinFlowObject flow = flow_pool.Spawn();
            flow.transform.parent = root_used;
            flow.transform.localScale = Vector3.one;
            return flow;
        }

        public CoinFlowObject GetActive(CoinFlowType type)
        {
            CoinFlowObject flow = flow_pool.Spawn();
            // bet_chip is indexed by the flow type's integer value, so SetBetChips must have
            // supplied an array at least that long.
            flow.SetType(type, bet_chip[(int)type], GetNextDepth());
            flow.transform.parent = root_used;
            flow.transform.localScale = Vector3.one;
            return flow;
        }

        public void Deactive(CoinFlowObject flow)
        {
            flow_pool.Recycle(flow);
        }

        internal void ClearFlow()
        {
            // Returns every spawned coin to the pool and restarts depth numbering for the next
            // round.
            flow_pool.RecycleAll();
            depth_temp = depth_start;
        }
    }
}
