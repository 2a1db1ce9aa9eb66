/*
 * Moves a batch of coin flow objects along one shared linear tween. Start switches to Flow, adds
 * the coins and places them at progress 0, and each Update advances the tween and hands the
 * progress to every coin's UpdatePostion. When the tween ends, the state becomes Over. If an over
 * callback was given, the coins are passed to fun when isHide is set, the list is cleared and the
 * callback runs.
 */
using com.brabenor.tool;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class UITweenFlow
    {
        private ITweenFunction tween;

        private Callback over;

        private State state;

        private List<CoinFlowObject> list_tween;

        private bool isHide;

        private Action<CoinFlowObject> fun;

        public UITweenFlow()
        {
            list_tween = new List<CoinFlowObject>();
            tween = new ITweenFunction();
            state = State.Idle;
        }

        public void Update(float step)
        {

            switch (state)
            {
                case State.Idle:

                    break;
                case State.Flow:
                    if (tween.IsOver())
                    {
                        state = State.Over;
                        if (over != null)
                        {
                            if (isHide)
                            {
                                for (int i = 0; i < list_tween.Count; i++)
                                {
                                    fun(list_tween[i]);
                                }
                            }

                            // The list is cleared only when over is set; without a callback, the
                            // coins stay in it.
                            list_tween.Clear();

                            over.Call();
                        }
                    }
                    else
                    {
                        UpdateTween(tween.Update(step));
                    }

                    break;
                case State.Over:
                    break;
                default:
                    break;
            }
        }

        public bool IsTweenOver()
        {
            return state == State.Over;
        }

        private void UpdateTween(float p)
        {
            for (int i = 0; i < list_tween.Count; i++)
            {
                list_tween[i].UpdatePostion(p);
            }
        }

        public void Start(float t_max, float time, List<CoinFlowObject> list, Callback over, bool isHide, Action<CoinFlowObject> fun)
        {
            state = State.Flow;
            tween.SetParam(0, t_max, ITweenFunction.EaseType.linear, time);
            this.over = over;
            // Coins are appended, so any still in the list from an earlier run move with this
            // batch.
            list_tween.AddRange(list);
            UpdateTween(0);
            this.fun = fun;
            this.isHide = isHide;
        }

        private enum State
        {
            Idle, Flow, Over
        }
    }
}
