/*
 * Shows sweep results by wrapping a UITreasureResult instance. Awake creates it from the prefab
 * under this view at local origin and unit scale, registers a callback that hides the view, and
 * starts hidden. UpdateKnapsackItemList shows the view, sets the title and plays the result
 * animation with the money, peal and goods values.
 */
using com.brabenor.commonality.inter;
using com.brabenor.game.treasure;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 用来扫荡背包物品
    /// </summary>
    public class KnapsackSweepUIView : UIViewM
    {
        /// <summary>
        /// 宝藏结果UI预设件
        /// </summary>
        [SerializeField]
        private UITreasureResult prefab_ui_result;
        /// <summary>
        /// 宝藏结果UI
        /// </summary>
        private UITreasureResult ui_result;

        void Awake()
        {
            ui_result = Instantiate(prefab_ui_result);
            ui_result.Init();
            ui_result.transform.parent = transform;
            ui_result.transform.localPosition = Vector3.zero;
            ui_result.transform.localScale = Vector3.one;
            ui_result.RegistCallBack(OnCallback);
            ui_result.gameObject.layer = gameObject.layer;
            // The true argument includes inactive children, so every part of the result UI takes
            // this view's layer and is drawn by the same camera.
            Transform[] tmp_all_trans = ui_result.GetComponentsInChildren<Transform>(true);

            foreach (Transform transform in tmp_all_trans)
            {
                transform.gameObject.layer = gameObject.layer;
            }
            Hide();
        }

        private void OnCallback()
        {
            Hide();
        }

        void Update()
        {

        }

        /// <summary>
        /// 显示扫荡结果
        /// </summary>
        /// <param name="money"></param>
        /// <param name="peal"></param>
        /// <param name="goods"></param>
        internal void UpdateKnapsackItemList(int money, string peal, string goods)
        {
            Show();
            ui_result.SetTitle("knapsack_Sweep_Title");
            ui_result.PlayResultAnim(money, peal, goods);
        }

    }
}
