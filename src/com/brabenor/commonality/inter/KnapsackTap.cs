/*
 * One tab of the knapsack tab bar. SetIndex stores the tab index and click callback and shows the
 * unselected sprite. A click sends the index back through the callback, SetButtonState swaps
 * between the selected and unselected look, and ShowHint toggles a hint marker that starts hidden.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 背包标签
    /// </summary>
    public class KnapsackTap : MonoBehaviour
    {
        [SerializeField] private GameObject btn_tap;

        [SerializeField] private UISprite sprite_tap;
        [SerializeField] private UISprite tapBg;

        /// <summary>
        /// 提示
        /// </summary>
        [SerializeField] private GameObject sprite_hint;

        /// <summary>
        /// 背包标签
        /// </summary>
        [SerializeField] private string[] spname_taps;

        private int index_tap;

        private Action<int> on_tap;

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_tap, OnTapClick);
            sprite_hint.SetActive(false);
        }

        /// <summary>
        /// 点击标签
        /// </summary>
        /// <param name="go"></param>
        private void OnTapClick(GameObject go)
        {
            // on_tap is set only by SetIndex, which must run before the first click.
            on_tap(index_tap);
        }

        public void SetIndex(int index_tap, Action<int> on_tap)
        {
            this.index_tap = index_tap;
            this.on_tap = on_tap;
            // spname_taps holds two names per tab: tab 2 uses entry 4 unselected and entry 5
            // selected, so the array needs twice as many entries as there are tabs.
            sprite_tap.spriteName = spname_taps[index_tap << 1];
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void ShowHint(bool b)
        {
            sprite_hint.SetActive(b);
        }

        internal void SetButtonState(bool seleceted)
        {

            if (seleceted)
            {
                sprite_tap.spriteName = spname_taps[(index_tap << 1) + 1];
                tapBg.GetComponent<Transform>().localPosition = new Vector3(-0.5f, 0, 0);
                tapBg.width = 140;
            }
            else
            {
                sprite_tap.spriteName = spname_taps[index_tap << 1];
                tapBg.GetComponent<Transform>().localPosition = new Vector3(8f, 0, 0);
                tapBg.width = 120;
            }
            // Resizes the sprite to the chosen atlas sprite, since the two names may differ in
            // size.
            sprite_tap.MakePixelPerfect();
        }
    }
}
