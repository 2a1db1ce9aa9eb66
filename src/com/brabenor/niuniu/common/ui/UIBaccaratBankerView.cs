/*
 * Banker queue panel with a coin slider, a pooled list of queued bankers, and buttons to join,
 * leave, step down or change. Clicks are reported through one integer action callback and slider
 * moves through a float callback, both set by RegistFun, which must run before the events wired in
 * Init fire. State setters such as SetUserInQueue, TuichuOrXiazhuang and SliderState toggle button
 * groups and then call HoveredChange, which rebuilds keyboard focus links from whatever is visible
 * at that moment.
 */
using System;
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable()]
    public class UIBaccaratBankerView : UIViewM
    {
        [SerializeField]
        private UIPlayAnimationController anim_ctl;
        [SerializeField]
        private BaccaratBanker banker_prefab;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private GameObject thumb;
        [SerializeField]
        private UISlider slider_coin;
        [SerializeField]
        private UILabel label_dairu;
        [SerializeField]
        private UILabel label_queue_count;
        [SerializeField]
        private Transform root_unused;
        [SerializeField]
        private UIGrid grid;
        [SerializeField]
        private GameObject go_in_queue;
        [SerializeField]
        private GameObject go_out_queue;

        [SerializeField]
        private GameObject btn_banker_on;
        [SerializeField]
        private GameObject btn_banker_tuichudengdai;
        [SerializeField]
        private GameObject btn_banker_xiazhuang_Enable;
        [SerializeField]
        private GameObject btn_banker_xiazhuang_Disable;
        [SerializeField]
        private GameObject btn_banker_change_Enable;
        [SerializeField]
        private GameObject btn_banker_change_Disable;
        [SerializeField]
        private UILabel label_hint;

        /// <summary>
        /// Recycled banker rows are reparented under root_unused, so the grid lays out only the
        /// rows currently in use.
        /// </summary>
        private ObjectPool<BaccaratBanker> pool;
        private Action<float> on_slider;
        private const float duration_hint = 1;
        private float clock_hint;
        private GameObject sliderThumb;
        /// <summary>
        /// Set by SliderState; it decides whether the join button sends action 0 or 3, and whether
        /// the change button reports at all.
        /// </summary>
        private bool enable_on = true;
        /// <summary>
        /// Action codes sent: 0 for join while enabled, 3 for join while disabled, 1 for change,
        /// and 2 for leaving the queue or stepping down.
        /// </summary>
        private Action<int> on_action;

        public void Init()
        {
            slider_coin.onChange.Add(new EventDelegate(OnSliderCoin));
            pool = new ObjectPool<BaccaratBanker>(5, 10, OnCreate, OnActive, OnDeactive, OnDestroyBanker);
            UITool.RegistClickFun(btn_banker_on, OnBankerOnClick);
            UITool.RegistClickFun(btn_banker_tuichudengdai, OnBankerOffClick);
            UITool.RegistClickFun(btn_banker_xiazhuang_Enable, OnBankerOffClick);
            UITool.RegistClickFun(btn_banker_change_Enable, OnBankerChangeClick);
            UITool.RegistClickFun(btn_close, OnClose);
            if (label_hint)
            {
                label_hint.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // Arrow keys nudge the slider by 0.1 only while the thumb holds keyboard hover, and
            // the new value is passed straight to on_slider.
            if (thumb != null && UICamera.hoveredObject == thumb)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    slider_coin.value += 0.1f;
                    float val = slider_coin.value;
                    on_slider(val);
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    slider_coin.value += -0.1f;
                    float val = slider_coin.value;
                    on_slider(val);
                }
            }
        }

        private void OnDestroyBanker(BaccaratBanker t)
        {
            GameObject.Destroy(t.gameObject);
        }

        #region pooelcallback
        private void OnDeactive(BaccaratBanker t)
        {
            // Removing the row from the grid before reparenting keeps the grid's child list in
            // step with the rows it positions.
            grid.RemoveChild(t.transform);
            t.transform.parent = root_unused;
        }
        private void OnActive(BaccaratBanker t)
        {

        }
        private BaccaratBanker OnCreate()
        {
            var go = GameObject.Instantiate(banker_prefab);
            // Zero local position and unit scale undo any offset or scale the prefab instance
            // picked up from reparenting.
            go.transform.parent = root_unused;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }
        #endregion

        private void OnSliderCoin()
        {
            float val = slider_coin.value;
            on_slider(val);
        }

        public void SetSliderValue(float value)
        {
            // A value set in code is echoed to on_slider as well, so the receiver sees resets such
            // as the controller's reset to 0.
            slider_coin.value = value;
            on_slider(slider_coin.value);
        }

        private void OnBankerOffClick(GameObject go)
        {
            on_action(2);
        }

        private void OnBankerOnClick(GameObject go)
        {
            if (enable_on)
            {
                on_action(0);
            }
            else
            {
                on_action(3);
            }
        }

        private void OnBankerChangeClick(GameObject go)
        {
            if (enable_on)
            {
                on_action(1);
            }
        }

        private void SetBtnXiazhuangEnable(bool isEnable)
        {
            btn_banker_xiazhuang_Enable.SetActive(isEnable);
            btn_banker_xiazhuang_Disable.SetActive(!isEnable);
        }

        private void SetBtnChangeEnable(bool isEnable)
        {
            btn_banker_change_Enable.SetActive(isEnable);
            btn_banker_change_Disable.SetActive(!isEnable);
        }

        private void OnClose(GameObject go)
        {
            OnDismiss();
        }

        /// <summary>
        /// Hover target to restore when the panel closes; OnDismiss clears it afterwards, so it is
        /// restored only once.
        /// </summary>
        public static GameObject lastFocusGameObject;

        public void OnDismiss()
        {
            Hide();
            if (lastFocusGameObject != null)
            {
                UICamera.hoveredObject = lastFocusGameObject;
                lastFocusGameObject = null;
            }
        }

        private void AnimEnd()
        {
            OnDismiss();
        }

        public void PlayAnim()
        {
            anim_ctl.Play(true, false);
        }

        public void RegistFun(Action<float> on_slider, Action<int> on_action)
        {
            this.on_slider = on_slider;
            this.on_action = on_action;
        }

        public void SetBankers(DataNameCoinAvatar[] queue)
        {
            // Every row goes back to the pool first. Then one row is spawned per queue entry, with
            // its position as the index, e.g. a 3-entry queue yields rows 0, 1 and 2.
            pool.RecycleAll();
            label_queue_count.text = string.Format(DatasetText.GetText("Baccarat_Banker_Queue"), queue.Length);
            for (int i = 0; i < queue.Length; i++)
            {
                var t = pool.Spawn();
                t.SetBanker(queue[i].name, i, queue[i].coin);
                grid.AddChild(t.transform);
            }
            // Flagging the grid to reposition lays the new rows out, and focus is then
            // re-evaluated against the current buttons.
            grid.repositionNow = true;
            HoveredChange(UICamera.hoveredObject);
        }

        /// <summary>
        /// Skipped while the panel is inactive or a message box is up, so focus is not taken from
        /// either.
        /// </summary>
        private void HoveredChange(GameObject go)
        {
            if (!this.gameObject.activeSelf)
            {
                return;
            }
            if (GlobalUI.instance.com.isMessageBoxShown())
            {
                return;
            }
            // Outside the queue, focus stays on the thumb if it is there and otherwise moves to
            // the join button; down from the thumb leads to join.
            if (go_out_queue.activeSelf)
            {
                if (go == thumb.gameObject)
                {
                    UICamera.hoveredObject = thumb;
                }
                else
                {
                    UICamera.hoveredObject = btn_banker_on;
                }
                FocusableKeyNavigation fkn = thumb.GetComponent<FocusableKeyNavigation>();
                fkn.onDown = btn_banker_on;
            }
            else if (go_in_queue.activeSelf)
            {
                FocusableKeyNavigation fkn = thumb.GetComponent<FocusableKeyNavigation>();
                fkn.onDown = btn_banker_change_Enable;
                // Banker with step-down enabled: left from change reaches step-down, and hover on
                // step-down or on the thumb is kept.
                if (btn_banker_xiazhuang_Enable.transform.parent.gameObject.activeSelf && btn_banker_xiazhuang_Enable.activeSelf)
                {
                    FocusableKeyNavigation fkn2 = btn_banker_change_Enable.GetComponent<FocusableKeyNavigation>();
                    fkn2.onLeft = btn_banker_xiazhuang_Enable;
                    if (go == btn_banker_xiazhuang_Enable)
                    {
                        UICamera.hoveredObject = btn_banker_xiazhuang_Enable;
                    }
                    else if (go == thumb.gameObject)
                    {
                        UICamera.hoveredObject = thumb.gameObject;
                    }
                    else
                    {
                        UICamera.hoveredObject = btn_banker_change_Enable;
                    }
                }
                else if (btn_banker_xiazhuang_Enable.transform.parent.gameObject.activeSelf && btn_banker_xiazhuang_Disable)
                {
                    FocusableKeyNavigation fkn2 = btn_banker_change_Enable.GetComponent<FocusableKeyNavigation>();
                    fkn2.onLeft = btn_banker_change_Enable;
                    if (go == thumb.gameObject)
                    {
                        UICamera.hoveredObject = thumb.gameObject;
                    }
                    else
                    {
                        UICamera.hoveredObject = btn_banker_change_Enable;
                    }
                }
                else if (btn_banker_tuichudengdai.activeSelf)
                {
                    FocusableKeyNavigation fkn2 = btn_banker_change_Enable.GetComponent<FocusableKeyNavigation>();
                    fkn2.onLeft = btn_banker_tuichudengdai;
                    if (go == thumb.gameObject)
                    {
                        UICamera.hoveredObject = thumb.gameObject;
                    }
                    else if (go == btn_banker_tuichudengdai)
                    {
                        UICamera.hoveredObject = btn_banker_tuichudengdai;
                    }
                    else
                    {
                        UICamera.hoveredObject = btn_banker_change_Enable;
                    }
                }
            }
        }

        internal void TuichuOrXiazhuang(bool isbanker, bool canoff, bool canslide)
        {
            // Ignored while the panel is inactive, so state sent at that time is not applied.
            if (!gameObject.activeSelf)
            {
                return;
            }
            // Bankers get the step-down group and others get the leave-queue button. Focus is
            // recomputed after these toggles but before the change button and slider are enabled
            // or disabled.
            btn_banker_tuichudengdai.gameObject.SetActive(!isbanker);
            btn_banker_xiazhuang_Enable.transform.parent.gameObject.SetActive(isbanker);
            SetBtnXiazhuangEnable(canoff);
            HoveredChange(UICamera.hoveredObject);
            SetBtnChangeEnable(canslide);
            SetSliderEnable(canslide);
        }

        private void SetSliderEnable(bool isEnable)
        {
            // Disabling every BoxCollider2D under the slider stops it from taking pointer input.
            var cols = slider_coin.GetComponentsInChildren<BoxCollider2D>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = isEnable;
            }
        }

        internal void SetUserInQueue(bool p)
        {
            if (p)
            {
                go_in_queue.SetActive(true);
                go_out_queue.SetActive(false);
                HoveredChange(UICamera.hoveredObject);
            }
            else
            {
                go_out_queue.SetActive(true);
                go_in_queue.SetActive(false);
                HoveredChange(UICamera.hoveredObject);
                FocusableKeyNavigation fkn = btn_banker_on.GetComponent<FocusableKeyNavigation>();
                // Up from the join button is pointed back at itself.
                fkn.onUp = btn_banker_on;
            }
        }

        internal void SliderState(bool p1, String p2)
        {
            // The FocusBg child is optional; when present, it shows only while sliding is allowed.
            Transform gb_bg = slider_coin.transform.FindChild("FocusBg");
            if (gb_bg != null)
            {
                gb_bg.gameObject.SetActive(p1);
            }
            HoveredChange(UICamera.hoveredObject);//p1为是否滑动
            SetSliderEnable(p1);
            label_dairu.text = p2;
            // enable_on follows p1, so a locked slider also turns join clicks into action 3 and
            // silences the change button.
            enable_on = p1;
        }

        internal void SetBankerDairu(String p)
        {
            label_dairu.text = p;
        }

        internal void BaccaratBankerHint(string p)
        {
            // The hint label is optional; the clock is reset even without it.
            if (label_hint)
            {
                label_hint.gameObject.SetActive(true);
                label_hint.text = p;
            }
            clock_hint = duration_hint;
        }
    }
}
