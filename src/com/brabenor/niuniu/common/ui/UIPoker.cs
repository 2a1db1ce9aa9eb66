/*
 * One clickable card that knows its slot index. Init stores the index and hooks the animation
 * event callback, while RegistClick and RegistFlop store handlers. Each click or flop animation
 * event is passed on with that index added. The handlers are called without a null check, so
 * register them before a click or a Flop can fire.
 */
using System;
using com.brabenor.niuniu.common;
using com.brabenor.tool;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.niuniu.common.ui
{
    public class UIPoker : MonoBehaviour
    {
        [SerializeField]
        private Animation anim;

        [SerializeField]
        private AnimEventCallback anim_callback;

        private int index;

        private Action<int> click_fun;

        private Action<int, int> flop_fun;

        public void Init(int index)
        {
            this.index = index;
            if(anim_callback)
            anim_callback.Regist(OnFlopOver);
        }
        
        private void OnFlopOver(int obj)
        {
            flop_fun(index,obj);
        }
        
        public void RegistFlop(Action<int, int> flop)
        {
            this.flop_fun = flop;
        }
        
        public void RegistClick(Action<int> action)
        {
            click_fun = action;
            UITool.RegistClickFun(this.gameObject, OnPokerSelect);
        }
        
        public void OnPokerSelect(GameObject go)
        {
            click_fun(index);
        }
        
        public void Flop()
        {
            anim.Play("Flop");
        }
    }
}
