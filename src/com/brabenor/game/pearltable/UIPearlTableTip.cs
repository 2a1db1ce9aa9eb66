/*
 * Shows a speech tip that follows the large fish during the pearl-table round. PearlTableGame
 * calls Init, then FirstShow when the fish spawn, then UpdateTips every Game frame with the
 * seconds left and the fish position, and finally ShowOrHide(false) when the round ends. The tip
 * alternates between ten seconds shown and five seconds hidden, and the text is chosen from the
 * remaining time.
 */
using UnityEngine;
using com.brabenor.ui;
namespace com.brabenor.game.pearltable
{
    public class UIPearlTableTip : MonoBehaviour
    {
        [SerializeField]
        private UILabel tip_label;
        [SerializeField]
        private GameObject tip_go;

        private float show_timing;
        private float hide_timing;
        private bool show;
        private int tip_normal_count;

        string tip_at_00 = "人类太弱小了！算了，我们要闪人了！我们还会回来的！";
        string tip_at_30 = "时间快到了,准备撤退！哈哈，人类什么都别想得到！";
        string[] tips_at_normal = new string[]{"你们这些人类，不用技能，休想打到我！",
                                               "小心别被干掉了！要不，珍珠就被人类抢走了！"};

        float show_time = 10;
        float hide_time = 5;
        public void Init()
        {
            this.tip_label.text = string.Empty;
            if (tip_go)
            {
                tip_go.SetActive(false);
            }
            show_timing = show_time;
            hide_timing = hide_time;
        }

        internal void SetTimeLabel(string str)
        {
            this.tip_label.text = str;
        }

        internal void ShowOrHide(bool show)
        {
            if (tip_go)
            {
                tip_go.SetActive(show);
            }
            this.show = show;
            show_timing = show_time;
            hide_timing = hide_time;
        }

        internal void FirstShow()
        {
            // Uses the first normal tip and advances the index, so the first timed reopening above
            // 30 seconds shows the second one.
            SetTimeLabel(tips_at_normal[tip_normal_count]);
            this.tip_normal_count++;
            ShowOrHide(true);
        }

        internal void UpdateTips(float Time, Vector2 pos, float step)
        {
            // While shown, show_timing runs down and then hides the tip; while hidden, hide_timing
            // runs down and reopens it. Above 30 seconds left it reopens with the next normal tip,
            // cycling back after the last one; otherwise it uses tip_at_30. Under 5 seconds
            // tip_at_00 is forced on every frame, which also resets both timers, and at zero or
            // less the tip is hidden. The position is converted to UI space, shifted by -640 and
            // -360, then raised 150.
            if (show)
            {
                show_timing -= step;
                if (show_timing <= 0)
                {
                    ShowOrHide(false);
                }
            }
            else
            {
                hide_timing -= step;
                if (hide_timing <= 0)
                {
                    if (Time > 30)
                    {
                        SetTimeLabel(tips_at_normal[tip_normal_count]);
                        tip_normal_count++;
                        if (tip_normal_count == tips_at_normal.Length)
                        {
                            tip_normal_count = 0;
                        }
                    }
                    else
                    {
                        SetTimeLabel(tip_at_30);
                    }
                    ShowOrHide(true);
                }
            }

            if (Time < 5)
            {
                SetTimeLabel(tip_at_00);
                ShowOrHide(true);
            }

            if (Time <= 0)
            {
                ShowOrHide(false);
            }
            Vector3 pos2 = MyMath.ConvertToUI(pos);
            gameObject.transform.localPosition = new Vector3(pos2.x-640, pos2.y-360+150, pos2.z);
        }
    }
}
