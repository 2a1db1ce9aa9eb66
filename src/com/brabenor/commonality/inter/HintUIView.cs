/*
 * Timed hint popup. ShowHint shows the label text and starts a 3-second clock. Update counts the
 * clock down by frame time and hides the view when it runs out. On hiding, it gives NGUI hover
 * back to the static lastFocusGameObject, skipping that object if it is inactive or its UIButton
 * is disabled, and then clears it.
 */
using UnityEngine;

/**
 *  有时间消失的提示界面
 */
namespace com.brabenor.commonality.inter
{
    public class HintUIView : com.brabenor.ui.UIViewM
    {
        //隐藏时间
        private const float Duration_Hint = 3;

        [SerializeField]
        private UILabel label;

        //当前选中的物体；
        public static GameObject lastFocusGameObject;

        public HintUIView() { }

        private void Start()
        {

        }

        //提示倒计时消失
        private float clock;
        void Update()
        {

            
            // While idle the clock is 0 or below, so nothing runs until ShowHint sets it; calling
            // ShowHint again restarts the full 3 seconds.
            if (clock > 0)
            {
                clock -= Time.deltaTime;
                if (clock <= 0)
                { 
                   
                    this.Hide();
                   
                    if (lastFocusGameObject != null)
                    {
                        //搜索物体是否隐藏
                        if (lastFocusGameObject.activeSelf)
                        {
                            // An object without a UIButton gets hover back unconditionally; only a
                            // disabled button is skipped.
                            UIButton bs = lastFocusGameObject.GetComponent<UIButton>();
                            if (bs != null)
                            {
                                //还原选中状态
                                if (bs.enabled)
                                {
                                    UICamera.hoveredObject = lastFocusGameObject;
                                }
                            }
                            else
                            {
                                UICamera.hoveredObject = lastFocusGameObject;
                            }
                        }

                        // Cleared even when focus was not restored, so a stale object is never
                        // reapplied by a later hint.
                        lastFocusGameObject = null;
                    }
                }
            }
        }

        public void ShowHint(string text)
        {
            this.Show();
            label.text = text;
            clock = Duration_Hint;
        }
    }

}
