/*
 * Plays lobby reward animations by flying pooled EffectCoin objects from a start point to a fixed
 * end point. CreateCoin picks the start position from the start-point type and award type, plays
 * the coin sound and starts one coroutine per award type. Each coroutine spawns pieces one at a
 * time, scatters them around the start and splits the score across them. Spawned pieces are
 * tracked in per-award lists until recycled, and SysnMoney reports whether any are still tracked.
 * RecycleAll stops running coroutines through a shared flag and returns every piece, while Awake
 * must run first because it builds the lists and pools.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.brabenor.game.pool;
using com.brabenor.commonality;

namespace com.brabenor.fish.ui
{
    /// <summary>
    /// Awake publishes the component as Instance, and OnGUI adds debug buttons while showGUI is
    /// set.
    /// </summary>
    public class LobbyEffectManager : MonoBehaviour
    {
        /// <summary>
        /// Optional transforms whose localPosition replaces the default start point; a missing one
        /// makes CreateCoin fall back to data_coin.start_point.
        /// </summary>
        [SerializeField]
        private EffectStartPointData point_data = null;

        /// <summary>
        /// Holds the pool parent, prefab and flight end point for gold pieces; its start_point is
        /// CreateCoin's default for every award type.
        /// </summary>
        [SerializeField]
        private EffectData data_coin = null;
        [SerializeField]
        private EffectData data_rmb = null;
        [SerializeField]
        private EffectData data_coupon = null;

        /// <summary>
        /// Shows or hides the three debug buttons drawn in OnGUI.
        /// </summary>
        [SerializeField]
        private bool showGUI = true;

        /// <summary>
        /// Normal has no branch in CreateCoin, so it always uses the default start, while Task and
        /// Turret share the exercise transform.
        /// </summary>
        public enum StartPointType
        {
            Normal,
            GuiZu,
            Vip,
            Attendance,
            Task,
            Turret,
            Exercise,
            Firstplay,
            Store,
            Miracle,
        }

        [System.Serializable]
        public class EffectData
        {
            public Transform parent;
            public EffectCoin prefab;
            public Vector3 start_point;
            public Vector3 end_point;
        }

        /// <summary>
        /// Each field is read as localPosition, so it must share a coordinate space with the effect
        /// pieces.
        /// </summary>
        [System.Serializable]
        public class EffectStartPointData
        {
            public Transform guizu;
            public Transform vip;
            public Transform Attendance;
            public Transform exercise;
            public Transform firstplay;
            public Transform store;
            public Transform miracle;
        }

        /// <summary>
        /// One pool per award type, each built in Awake with EffectPoolState as its activate,
        /// deactivate and destroy handler.
        /// </summary>
        private ObjectPoolExtend<EffectCoin> pool_coin;
        private ObjectPoolExtend<EffectCoin> pool_rmb;
        private ObjectPoolExtend<EffectCoin> pool_coupon;

        /// <summary>
        /// Pieces spawned and not yet recycled; the Recycle methods remove entries, RecycleAll
        /// clears them and SysnMoney reads their counts.
        /// </summary>
        List<EffectCoin> list_coin;
        List<EffectCoin> list_rmb;
        List<EffectCoin> list_coupon;

        public static LobbyEffectManager Instance;

        /// <summary>
        /// Shared by all three coroutines: RecycleAll sets it to stop them, and each coroutine
        /// resets it to false when it starts, which also lets an older coroutine keep going if a
        /// new one starts before it resumes.
        /// </summary>
        bool recycle_all;

        private void Awake()
        {
            Instance = this;
            list_coin = new List<EffectCoin>();
            list_rmb = new List<EffectCoin>();
            list_coupon = new List<EffectCoin>();

            // Needs every EffectData and its prefab assigned in the inspector, otherwise building
            // the pools throws.
            this.pool_coin = new ObjectPoolExtend<EffectCoin>(0, 50, data_coin.parent, data_coin.prefab.gameObject, EffectPoolState);
            this.pool_rmb = new ObjectPoolExtend<EffectCoin>(0, 50, data_rmb.parent, data_rmb.prefab.gameObject, EffectPoolState);
            this.pool_coupon = new ObjectPoolExtend<EffectCoin>(0, 50, data_coupon.parent, data_coupon.prefab.gameObject, EffectPoolState);
        }

        /// <summary>
        /// Returns immediately; the pieces are spawned over later frames by the coroutine, and
        /// callback is handed to every piece together with its share of the score.
        /// </summary>
        public void CreateCoin(Action<int,bool> callback, int score, bool sound, StartPointType type , AwardType award_type)
        {
            Vector3 new_point = data_coin.start_point;
            // The Transform checks use Unity's object truth test, so an unassigned or destroyed
            // transform skips its branch and keeps the default; for example Firstplay with RMB
            // gives firstplay.localPosition with x raised by 120.
            if(type == StartPointType.Attendance && point_data.Attendance)
            {
                new_point = point_data.Attendance.localPosition;
            }
            else if (type == StartPointType.Exercise && point_data.exercise)
            {
                new_point = point_data.exercise.localPosition;
            }
            else if (type == StartPointType.Firstplay && point_data.firstplay)
            {//多玩五倍的特殊处理
                if (award_type == AwardType.RMB)
                {//人名币时，有一个偏移
                    new_point = point_data.firstplay.localPosition;
                    new_point.x += 120f;
                }
                else
                {
                    new_point = point_data.firstplay.localPosition;
                }
            }
            else if (type == StartPointType.GuiZu && point_data.guizu)
            {
                new_point = point_data.guizu.localPosition;
            }
            else if (type == StartPointType.Store && point_data.store)
            {
                if (award_type == AwardType.RMB)
                {//人名币时，有一个偏移
                    new_point = point_data.store.localPosition;
                    new_point.x += 420f;
                }
                else
                {
                    new_point = point_data.store.localPosition;
                }
            }
            else if (type == StartPointType.Task && point_data.exercise)
            {
                // Task takes the exercise transform's position.
                new_point = point_data.exercise.localPosition;
            }
            else if (type == StartPointType.Turret && point_data.exercise)
            {
                // Turret also takes the exercise transform's position.
                new_point = point_data.exercise.localPosition;
            }
            else if (type == StartPointType.Vip && point_data.vip)
            {
                new_point = point_data.vip.localPosition;
            }
            else if (type == StartPointType.Miracle && point_data.miracle)
            {
                if (award_type == AwardType.RMB)
                {//人名币时，有一个偏移
                    new_point = point_data.miracle.localPosition;
                    new_point.y += 80f;
                }
                else
                {
                    new_point = point_data.miracle.localPosition;
                }
            }

            // Any other award type starts no coroutine, but the coin sound below still plays.
            switch (award_type)
            {
                case AwardType.Money:
                    StartCoroutine(StartCreateCoin(callback, score, sound, new_point));
                    break;

                case AwardType.RMB:
                    StartCoroutine(StartCreateRmb(callback, score, sound, new_point));
                    break;

                case AwardType.Coupon:
                    StartCoroutine(StartCreateCoupon(callback, score, sound, new_point));
                    break;
            }

            GlobalObject.instance.PlaySound(SoundGroupType.Coin, 0);
        }

        /// <summary>
        /// Gold variant: random is fixed to true, so each piece goes to a random spot around the
        /// start, spaced 0.02 seconds apart.
        /// </summary>
        IEnumerator StartCreateCoin(Action<int, bool> callback, int score, bool sound, Vector3 position)
        {
            bool random = true;
            // For 9981 gold CoinNum gives 10 pieces, so average is 998, difference is 1 and the
            // last piece carries 999, adding back up to 9981.
            int num = CoinNum(AwardType.Money, score);
            int row_num = (num > 6) ? num / 2 : num;
            float sweek_x = ((num > 6) ? (num * 0.5f) : num) * 0.5f;
            // Side of the square the pieces are scattered in, so each lands within 75 units of the
            // start on x and y.
            float sweek_pos = 150f;

            float delay = random ? 0.02f : 0.1f;

            int average = score / num;
            int difference = score - (average * num);
            // Cleared here so a RecycleAll from an earlier effect does not stop this one at once.
            recycle_all = false;
            for (int i = 0; i < num; i++)
            {
                // Checked after every wait, so a RecycleAll made during the delay stops spawning
                // at the next step.
                if (recycle_all)
                {
                    yield break;
                }

                Vector3 temp = position;
                EffectCoin coin = pool_coin.Spawn();
                // The guard keeps a piece from being tracked twice if the pool hands back one that
                // is already listed.
                if (!list_coin.Contains(coin))
                {
                    list_coin.Add(coin);
                }
                if (random == false)
                {
                    delay = 0.1f;
                    if (num > 6)
                    {//偶数行特殊处理
                        if ((i % 2) != 0)
                        {//先生成奇数行
                            delay = 0f;
                            temp.x = coin.Width * coin.ScaleSize * ((i - 1) / 2) + position.x;
                            temp.y = position.y;
                        }
                        else
                        {//偶数行
                            temp.x = coin.Width * coin.ScaleSize * (i / 2) + position.x;
                            temp.y = position.y - coin.Height;
                        }

                    }
                    else
                    {
                        temp.x = coin.Width * coin.ScaleSize * i + position.x;
                        temp.y = position.y;
                    }

                    //平移坐标
                    temp.x = temp.x - (coin.Width * 0.5f * sweek_x);
                }
                else
                {
                    float min_x = temp.x - sweek_pos * 0.5f;
                    float max_x = temp.x + sweek_pos * 0.5f;
                    float min_y = temp.y - sweek_pos * 0.5f;
                    float max_y = temp.y + sweek_pos * 0.5f;

                    temp.x = UnityEngine.Random.Range(min_x, max_x);
                    temp.y = UnityEngine.Random.Range(min_y, max_y);
                }

                // The last piece takes the remainder, so the pieces' scores always add up to the
                // full score.
                int temp_score = (i == (num - 1)) ? (average + difference) : average;
                temp.z = 0f;
                // Init gets RecycleCoin and the caller's callback before Move starts the flight;
                // the last Move argument is true only for the first piece.
                coin.Init(RecycleCoin, callback);
                coin.transform.localPosition = temp;
                coin.Move(temp, data_coin.end_point, temp_score, sound, i == 0);

                // When a recycle was requested the wait is skipped and the next loop check exits
                // straight away.
                if(!recycle_all)
                {
                    yield return new WaitForSeconds(delay);
                }

            }
        }

        /// <summary>
        /// Same scatter as gold with the RMB count and pool; for 9981, CoinNum gives 50 pieces,
        /// average 199, difference 31, so the last piece carries 230.
        /// </summary>
        IEnumerator StartCreateRmb(Action<int, bool> callback, int score, bool sound, Vector3 position)
        {
            int num = CoinNum(AwardType.RMB, score);
            float sweek_pos = 150f;

            float delay = 0.02f;

            int average = score / num;
            int difference = score - (average * num);
            recycle_all = false;
            for (int i = 0; i < num; i++)
            {
                if (recycle_all)
                {
                    yield break;
                }

                Vector3 temp = position;
                
                EffectCoin rmb = pool_rmb.Spawn();
                if (!list_rmb.Contains(rmb))
                {
                    list_rmb.Add(rmb);
                }

                float min_x = temp.x - sweek_pos * 0.5f;
                float max_x = temp.x + sweek_pos * 0.5f;
                float min_y = temp.y - sweek_pos * 0.5f;
                float max_y = temp.y + sweek_pos * 0.5f;

                temp.x = UnityEngine.Random.Range(min_x, max_x);
                temp.y = UnityEngine.Random.Range(min_y, max_y);

                int temp_score = (i == (num - 1)) ? (average + difference) : average;
                temp.z = 0f;
                rmb.Init(RecycleRmb, callback);
                rmb.transform.localPosition = temp;
                rmb.Move(temp, data_rmb.end_point, temp_score, sound, i == 0);

                if (!recycle_all)
                {
                    yield return new WaitForSeconds(delay);
                }
            }
        }
        /// <summary>
        /// Same scatter with the coupon count and pool; for 9981, CoinNum gives 5 pieces, average
        /// 1996, difference 1, so the last piece carries 1997.
        /// </summary>
        IEnumerator StartCreateCoupon(Action<int, bool> callback, int score, bool sound, Vector3 position)
        {
            int num = CoinNum(AwardType.Coupon, score);
            float delay = 0.02f;
            float sweek_pos = 150f;

            int average = score / num;
            int difference = score - (average * num);
            recycle_all = false;
            for (int i = 0; i < num; i++)
            {
                if (recycle_all)
                {
                    yield break;
                }

                Vector3 temp = position;

                EffectCoin coupon = pool_coupon.Spawn();
                if (!list_coupon.Contains(coupon))
                {
                    list_coupon.Add(coupon);
                }

                float min_x = temp.x - sweek_pos * 0.5f;
                float max_x = temp.x + sweek_pos * 0.5f;
                float min_y = temp.y - sweek_pos * 0.5f;
                float max_y = temp.y + sweek_pos * 0.5f;

                temp.x = UnityEngine.Random.Range(min_x, max_x);
                temp.y = UnityEngine.Random.Range(min_y, max_y);

                int temp_score = (i == (num - 1)) ? (average + difference) : average;
                temp.z = 0f;
                coupon.Init(RecycleCoupon, callback);
                coupon.transform.localPosition = temp;
                coupon.Move(temp, data_coupon.end_point, temp_score, sound, i == 0);

                if (!recycle_all)
                {
                    yield return new WaitForSeconds(delay);
                }
            }
        }

        private void OnDestroy()
        {
            pool_coin.OnDestroyPool();
            pool_rmb.OnDestroyPool();
            pool_coupon.OnDestroyPool();
        }

        /// <summary>
        /// Does nothing for a null piece or for any other PoolFunctionType.
        /// </summary>
        void EffectPoolState(PoolFunctionType type, EffectCoin coin)
        {
            if (coin)
            {
                if (type == PoolFunctionType.Active)
                {
                    coin.gameObject.SetActive(true);
                }
                else if (type == PoolFunctionType.Deactive)
                {
                    coin.gameObject.SetActive(false);
                }
                else if (type == PoolFunctionType.Destroy)
                {
                    Destroy(coin.gameObject);
                }
            }
        }

        /// <summary>
        /// Given to each gold piece through Init; returns it to its pool and drops it from
        /// tracking, so SysnMoney stops counting it.
        /// </summary>
        void RecycleCoin(EffectCoin coin)
        {
            pool_coin.Recycle(coin);
            if(list_coin.Contains(coin))
            {
                list_coin.Remove(coin);
            }
        }

        void RecycleRmb(EffectCoin coin)
        {
            pool_rmb.Recycle(coin);
            if (list_rmb.Contains(coin))
            {
                list_rmb.Remove(coin);
            }
        }

        void RecycleCoupon(EffectCoin coin)
        {
            pool_coupon.Recycle(coin);
            if (list_coupon.Contains(coin))
            {
                list_coupon.Remove(coin);
            }
        }

        /// <summary>
        /// The flag is set first so waiting coroutines exit on resume; listed pieces are then
        /// returned to their own pools and the lists emptied, leaving SysnMoney false.
        /// </summary>
        public void RecycleAll()
        {
            recycle_all = true;

            this.pool_coin.RecycleAll();
            this.pool_rmb.RecycleAll();
            this.pool_coupon.RecycleAll();

            // Recycling through the pool rather than RecycleCoin leaves the list untouched while
            // it is enumerated; it is cleared afterwards.
            var list_coin_iter = list_coin.GetEnumerator();
            while (list_coin_iter.MoveNext())
            {
                this.pool_coin.Recycle(list_coin_iter.Current);
            }

            var list_rmb_iter = list_rmb.GetEnumerator();
            while (list_rmb_iter.MoveNext())
            {
                this.pool_rmb.Recycle(list_rmb_iter.Current);
            }

            var list_coupon_iter = list_coupon.GetEnumerator();
            while (list_coupon_iter.MoveNext())
            {
                this.pool_coupon.Recycle(list_coupon_iter.Current);
            }
            
            list_coin.Clear();
            list_rmb.Clear();
            list_coupon.Clear();
        }

        /// <summary>
        /// True while any award type still has a tracked piece, whatever its flight state.
        /// </summary>
        public bool SysnMoney()
        {
            if (list_coin.Count > 0 || list_rmb.Count > 0 || list_coupon.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// min_count doubles as the result; gold is money/5000 clamped to 10 to 50, RMB money/10
        /// and coupons money/3000 clamped to 5 to 50, and any other type returns 5.
        /// </summary>
        private int CoinNum(AwardType type, int money)
        {
            int min_count = 5;
            int max_count = 10;
            int max_count_50 = 50;
            int min_rmb_count = 5;
            int max_rmb_count = 50;

            int num = 0;
            // Integer division, so for example 120000 gold gives 24 pieces; zero or negative
            // amounts fall to the lower bound, so the coroutines never divide by zero.
            if(type == AwardType.Money)
            {
                num = money / 5000;
                if(num <= max_count)
                {
                    min_count = max_count;
                }
                else if(num >= max_count_50)
                {
                    min_count = max_count_50;
                }
                else
                {
                    min_count = num;
                }
            }
            else if (type == AwardType.RMB)
            {
                num = money / 10;
                if (num <= min_rmb_count)
                {
                    min_count = min_rmb_count;
                }
                else if (num >= max_rmb_count)
                {
                    min_count = max_rmb_count;
                }
                else
                {
                    min_count = num;
                }
            }
            else if (type == AwardType.Coupon)
            {
                num = money / 3000;
                if (num <= min_rmb_count)
                {
                    min_count = min_rmb_count;
                }
                else if (num >= max_rmb_count)
                {
                    min_count = max_rmb_count;
                }
                else
                {
                    min_count = num;
                }
            }

            return min_count;
        }

        /// <summary>
        /// Start-point types the debug buttons pass to CreateCoin, one per award type.
        /// </summary>
        [SerializeField]
        private StartPointType test_coin;
        [SerializeField]
        private StartPointType test_rmb;
        [SerializeField]
        private StartPointType test_coupon;

        /// <summary>
        /// Draws three 200 by 30 buttons stacked up from the bottom-right corner, each sending 9981
        /// of its award type with sound off and a Menu.instance method as the callback.
        /// </summary>
        void OnGUI()
        {
            if (showGUI)
            {
                if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 30, 200, 30), "playeffectcoin"))
                {
                    CreateCoin(Menu.instance.AddMoney, 9981, false, test_coin, AwardType.Money);
                }
                if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 60, 200, 30), "playeffectRmb"))
                {
                    CreateCoin(Menu.instance.AddRmb, 9981, false, test_rmb, AwardType.RMB);
                }
                if (GUI.Button(new Rect(Screen.width - 200, Screen.height - 90, 200, 30), "playeffectcoupon"))
                {
                    CreateCoin(Menu.instance.AddCoupon, 9981, false, test_coupon, AwardType.Coupon);
                }
            }
        }

    }

}
