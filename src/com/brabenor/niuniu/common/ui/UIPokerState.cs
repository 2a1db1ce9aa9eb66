/*
 * State objects that drive a UIPokerGroup frame by frame. The group calls Update each frame, and
 * on each switch it calls OnLeave on the old state, then OnEnter on the new one. Idle and Select
 * do nothing. The deal state moves the listed cards from a shared deal point to their slot targets
 * along one eased tween, staggering them, then switches the group back to idle. Its OnLeave passes
 * the seat index to the deal-over callback.
 */
using com.brabenor.tool;
using System;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public abstract class UIPokerState
    {
        protected UIPokerGroup ui;

        public abstract void Update(float step);

        public abstract void OnEnter();

        public abstract void OnLeave();

        public UIPokerState(UIPokerGroup ui) : base()
        {
            this.ui = ui;
        }

     
    }

    public class UIPokerStateIdle : UIPokerState
    {
        public UIPokerStateIdle(UIPokerGroup ui) : base(ui)
        {
        }

        public override void Update(float step)
        {

        }


        public override void OnEnter()
        {
        }

        public override void OnLeave()
        {
        }

    }

    public class UIPokerStateDeal : UIPokerState
    {
        private ITweenFunction tween;

        private UIPokerState idle;

        private Transform deal_postion;

        private Transform[] targets;

        private UISprite[] pokers;

        private float scale_start;

        private float scale_end;

        private int[] arr;

        private Action<int> over;

        private int index;

        private int[] pokerDepth;
		
        public UIPokerStateDeal(int index, UIPokerStateIdle idle, UIPokerGroup ui, Transform deal_postion, Transform[] targets, UISprite[] pokers, float scale_start, float scale_end) : base(ui)
        {
            this.index = index;
            this.idle = idle;
            this.deal_postion = deal_postion;
            this.targets = targets;
            this.pokers = pokers;
            tween = new ITweenFunction();

            this.scale_start = scale_start;
            this.scale_end = scale_end;
        }

        public override void Update(float step)
        {
            // When the tween finishes, switching to idle runs OnLeave and so the over callback,
            // and the dealt cards get their slot depths back. The rest of this call still runs,
            // placing the cards once more.
            if (tween.IsOver())
            {
                ui.SetState(idle);
                for (int i = 0; i < this.arr.Length; i++)
                {
                    // pokerDepth is indexed by slot, not by position in arr.
                    this.pokers[this.arr[i]].depth = this.pokerDepth[this.arr[i]];
                }
            }

            float value = tween.Update(step);

            for (int i = 0; i < this.arr.Length; i++)
            {
                // Each card starts 0.1 later along the tween. With five cards the tween runs from
                // 0 to 1.4, so card 0 lands at 1.0 and card 4 at exactly 1.4. Clamp01 also caps at
                // the target any overshoot the easing produces.
                float speed = Mathf.Clamp01((value - 0.1f * i));
                pokers[arr[i]].transform.position = Vector3.Lerp(deal_postion.position, targets[arr[i]].position, speed);
                float scale = Mathf.Lerp(scale_start, scale_end, speed);
                pokers[arr[i]].transform.localScale = new Vector3(scale, scale, 1);
            }
        }

        public void SetDealArr(int[] arr, int[] pokerDepth)
        {
            this.pokerDepth = pokerDepth;
            this.arr = arr;
            for (int i = 0; i < this.arr.Length; i++)
            {
                this.pokers[this.arr[i]].gameObject.SetActive(true);
                this.pokers[this.arr[i]].gameObject.transform.position = deal_postion.position;
            }

            // The end value of 0.9 plus 0.1 per card gives the last card's staggered progress just
            // enough room to reach 1.
            tween.SetParam(0, 0.9F + arr.Length * 0.1F, ITweenFunction.EaseType.easeOutBack, 0.5F);
        }

        public override void OnEnter()
        {
        }

        public override void OnLeave()
        {
            if(over != null)
            over(index);
        }

        internal void SetOver(Action<int> over)
        {
            this.over = over;
        }

        internal void Clear()
        {
            for (int i = 0; i < this.pokers.Length; i++)
            {
                this.pokers[i].gameObject.SetActive(false);
            }
        }
    }
    public class UIPokerStateSelect : UIPokerState
    {
        public UIPokerStateSelect(UIPokerGroup ui) : base(ui)
        {
        }

        public override void OnEnter()
        {
        }

        public override void OnLeave()
        {
        }

        public override void Update(float step)
        {
        }
    }
}
