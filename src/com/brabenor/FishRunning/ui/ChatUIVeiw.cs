/*
 * A view whose close button runs a callback given through Regist and then plays a sound; Regist
 * must run before the button can be clicked.
 */
using System;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.FishRunning.ui
{
    public class ChatUIVeiw : UIViewM
    {
        [SerializeField]
        private GameObject btn_close;

        private Action fun;

        internal void Regist(Action fun)
        {
            this.fun = fun;
             UITool.RegistClickFun(btn_close, Close);
        }

        private void Close(GameObject go)
        {
            fun();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }
    }
}
