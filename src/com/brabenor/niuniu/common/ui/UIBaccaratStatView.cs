/*
 * Shows the history dialog as a grid of 10 columns by 4 rows of flags, placed evenly between two
 * corner transforms and filled right-aligned from history data. Closing is refused while the open
 * animation plays, and dismissing hands hover focus back to the object given to setBackObj.
 */
using com.brabenor.ui;
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    /// <summary>
    /// 百家乐历史界面 
    /// </summary>
    [Serializable]
    public class UIBaccaratStatView : BaseDialogUIView
    {
        [SerializeField]
        private UIPlayAnimationController anim_ctl;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private StatFlag flag_prefab;
        [SerializeField]
        private Transform flag_root;
        [SerializeField]
        private Transform postion_lt;
        [SerializeField]
        private Transform postion_rb;

        private StatFlag[][] flags;

        private int count_row = 4;
        private int count_col = 10;
        private GameObject backFocusObj; 
        /// <summary>
        /// Each flag is placed by lerping between the corners. Column i uses i/9, so column 0 sits
        /// at the left corner, column 9 at the right, and column 3 one third across. Rows use j/3
        /// in the same way. Both counts must stay above 1 to avoid dividing by zero.
        /// </summary>
        public void Init()
        {
            flags = new StatFlag[count_col][];
            for (int i = 0; i < count_col; i++)
            {
                flags[i] = new StatFlag[count_row];
                for (int j = 0; j < count_row; j++)
                {
                    StatFlag flag = UnityEngine.Object.Instantiate<StatFlag>(flag_prefab);
                    flag.transform.parent = flag_root;
                    flag.transform.localScale = Vector3.one;
                    float x = Mathf.Lerp(postion_lt.position.x, postion_rb.position.x, (float)i / (count_col - 1));
                    float y = Mathf.Lerp(postion_lt.position.y, postion_rb.position.y, (float)j / (count_row - 1));
                    flag.transform.position = new Vector3(x, y, 0);
                    flags[i][j] = flag;
                }
            }

            UITool.RegistClickFun(btn_close, OnCloseClick);
            if (btn_close.activeSelf)
            {
                UICamera.hoveredObject = btn_close.gameObject;
            }
        }

        /// <summary>
        /// 设置按钮返回对象
        /// </summary>
        public void setBackObj(GameObject gameObJ)
        {
            backFocusObj = gameObJ;
        }
        public override void OnDismiss()
        {
            base.OnDismiss();
            UICamera.hoveredObject = backFocusObj;
        }
        private void OnCloseClick(GameObject go)
        {
            // A click while the animation is playing is ignored, not queued.
            if (!anim_ctl.Playing())
            {
                AnimEnd();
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

        /// <summary>
        /// History is right-aligned. With 6 columns, index is 4, so data fills columns 4 to 9 and
        /// columns 0 to 3 are cleared. Rows past each column's length are cleared too. fs may hold
        /// at most count_col columns, each at most count_row long.
        /// </summary>
        public void SetStat(StateHis[][] fs)
        {
            int index = count_col - fs.Length;
            for (int i = 0; i < fs.Length; i++)
            {
                for (int j = 0; j < fs[i].Length; j++)
                {
                    flags[index + i][j].SetStat(fs[i][j].win, fs[i][j].str);
                }
                for (int j = fs[i].Length; j < count_row; j++)
                {
                    flags[index + i][j].SetNostat();
                }
            }
            for (int i = 0; i < index; i++)
            {
                for (int j = 0; j < count_row; j++)
                {
                    flags[i][j].SetNostat();
                }
            }
        }
    }
}
