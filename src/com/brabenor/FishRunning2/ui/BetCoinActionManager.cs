/*
 * Animates bet coins flying from a source to a bet area, using a pool of FishCoin objects created
 * as children of this transform. Awake sets the static Instance and builds the pool with callbacks
 * for create, activate, deactivate and destroy; OnDestroy tears the pool down. CreateCoin starts a
 * coroutine that spawns the coins one per step. When FishCoin.onComplete runs, a coin goes back to
 * the pool only if the area was already at its shown maximum when the coin spawned; otherwise it
 * stays until RecycleAllCoin.
 */
using UnityEngine;
using System.Collections;
using com.brabenor.tool;
using com.brabenor.ui;
using com.brabenor.FishRunning2.ui;
using com.brabenor.tool;

namespace com.brabenor.FishRunning2.ui
{
    public class BetCoinActionManager : UIViewM
    {
        #region Static Variables


        /// <summary>
        /// Set in Awake; if several instances exist, the last one to wake replaces it.
        /// </summary>
        public static BetCoinActionManager Instance;

        #endregion

        #region Fields

        [SerializeField]
        private FishCoin cointPre;

        private UIRoot root;

        public ObjectPool<FishCoin> coin_pool;

        #endregion

        #region Properties

        #endregion

        #region Unity Methods

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            BetCoinActionManager.Instance = this;
            this.coin_pool = new ObjectPool<FishCoin>(0, 100, this.CoinOnCreate, this.CoinOnActive, this.CoinOnDeactive, this.CoinOnDestroy);
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        public void OnDestroy()
        {
            this.coin_pool.DestroyPool();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the on create.
        /// </summary>
        /// <returns>The on create.</returns>
        private FishCoin CoinOnCreate()
        {
            // Each new coin is parented here with zero position and unit scale, so the from and to
            // positions, computed in this transform's local space, line up with it.
            var temp = GameObject.Instantiate(this.cointPre.gameObject) as GameObject;
            temp.transform.parent = this.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Vector3.one;

            return temp.GetComponent<FishCoin>();
        }

        /// <summary>
        /// Syncs the on active.
        /// </summary>
        private void CoinOnActive(FishCoin coin)
        {
            coin.gameObject.SetActive(true);
        }

        // Syncs the on deactive.
        private void CoinOnDeactive(FishCoin priceItem)
        {
            // Null is ignored, so deactivating a coin that is already destroyed does not throw
            // here.
            if (priceItem != null)
            {
                priceItem.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Syncs the on destroy.
        /// </summary>
        private void CoinOnDestroy(FishCoin priceItem)
        {
            if (priceItem != null)
            {
                GameObject.Destroy(priceItem.gameObject);
            }
        }

        #endregion

        #region Public Methods


        public void RecycleCoin(FishCoin coin)
        {
            coin_pool.Recycle(coin);
        }

        public void RecycleAllCoin()
        {
            this.coin_pool.RecycleAll();
        }

        public void CreateCoin(Transform from,MainUIView.AmountGroupButton amount_btn, int coin_num,bool sound)
        {
            // Nothing happens when either argument is null. The source's world position is
            // converted into this transform's local space once, before the coroutine starts.
            if (from != null && amount_btn!=null)
            {
                StartCoroutine(StartCreateCoin(transform.InverseTransformPoint(from.position), amount_btn, coin_num,sound));
            }
        }

        private IEnumerator StartCreateCoin(Vector3 from, MainUIView.AmountGroupButton amount_btn, int coin_num,bool sound)
        {
            for (int i = 0; i < coin_num; i++)
            {
                FishCoin coin = coin_pool.Spawn();
                // The coin's bounds size is passed, with this transform, to GetAreaLocalPosition
                // to pick its landing point.
                Bounds bound = NGUIMath.CalculateAbsoluteWidgetBounds(coin.transform);

                // This check runs before AddShowFishCoinNum counts the current coin.
                if (amount_btn.FishCoinShowMaxed())
                {
                    coin.RigistRecycleCoin(RecycleCoin);
                }
                else
                {
                    coin.RigistRecycleCoin(null);
                }
                coin.transform.localPosition = from;
                amount_btn.AddShowFishCoinNum();
                coin.Move(from, amount_btn.GetAreaLocalPosition(transform,bound.size),sound);
				TestTool.Log("tag_fishrunning2",i  + "------createCoin------catchfish---view_chair_id= " +coin_num);
                // WaitForSeconds(0) still yields, so the coins spawn one per frame rather than all
                // at once.
                yield return new WaitForSeconds(0);
            }
        }

        #endregion

    }
}
