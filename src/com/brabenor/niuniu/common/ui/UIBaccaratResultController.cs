/*
 * Forwards round results and the sweep banner to UIBaccaratResultView, and can interpolate a level
 * and experience display between a before snapshot and an after snapshot.
 */
using com.brabenor.niuniu.common.bullstate;
using com.brabenor.tool;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class UIBaccaratResultController : com.brabenor.ui.UIControllerM<UIBaccaratResultView, com.brabenor.ui.UIManager>
    {
        private ITweenFunction tween;
        private DataLevelExp exp_before;
        private DataLevelExp exp_after;

        public UIBaccaratResultController(UIBaccaratResultView view, com.brabenor.ui.UIManager ui)
            : base(view, ui)
        {
            view.Init();
        }
        #region 公用方法 baccarat
        //特殊胜利 通杀 or 通赔
        internal void BaccaratResultSpecial(bool p)
        {
            GetView().BaccaratResultSpecial(p);
        }
        #endregion

        internal void SetResult(DataNameCoinAvatar win, DataNameCoinAvatar win_banker, DataNameCoinAvatar[] most)
        {
            GetView().SetResult(win, win_banker, most);
        }

        public override void Update(float step)
        {
            base.Update(step);
        }

        /// <summary>
        /// Interpolates the experience shown at time t, from 0 to 1. When levels differ, each level
        /// gained adds 1 to the target progress, and the loop then turns whole units back into
        /// levels. For example, going from level 3 at 0.8 to level 5 at 0.2 gives count 2 and a
        /// target of 2.2. At t 0.5 that is 1.5, shown as level 4 at 0.5. exp_get is truncated to an
        /// int.
        /// </summary>
        private DataLevelExp GetLerp(float t)
        {
            if (exp_after.level == exp_before.level)
            {
                float exp_progress = Mathf.Lerp(exp_before.exp_progress, exp_after.exp_progress, t);
                int exp_get = (int)Mathf.Lerp(exp_before.exp_get, exp_after.exp_get, t);
                return new DataLevelExp(exp_after.level, exp_get, exp_progress);
            }
            else
            {
                int count = exp_after.level - exp_before.level;
                float exp_progress = Mathf.Lerp(exp_before.exp_progress, exp_after.exp_progress + count, t);
                int exp_get = (int)Mathf.Lerp(exp_before.exp_get, exp_after.exp_get, t);
                int level = exp_before.level;
                while (exp_progress >= 1)
                {
                    level += 1;
                    exp_progress -= 1;
                }
                return new DataLevelExp(level, exp_get, exp_progress);
            }
        }


      
    }
}
