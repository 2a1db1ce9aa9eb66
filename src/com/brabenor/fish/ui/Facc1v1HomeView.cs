/*
 * Room entry dialog with create, find and close buttons. RigistClickFun stores one callback and
 * wires the buttons to it. Create calls the callback with null and find calls it with the trimmed
 * room number, so the callback tells the two requests apart by null.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class Facc1v1HomeView : UIViewM
    {
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private GameObject btn_create;
        [SerializeField]
        private GameObject btn_find;
        [SerializeField]
        private UILabel label;
        [SerializeField]
        private UIInput input;


        private Action<String> fun;
        /// <summary>
        /// Must run before any button is clicked, since CreateHome and FindHome call fun directly.
        /// </summary>
        public void RigistClickFun(System.Action<String> fun)
        {
            this.fun = fun;
            UITool.RegistClickFun(btn_create, CreateHome);
            UITool.RegistClickFun(btn_find, FindHome);
            UITool.RegistClickFun(btn_close, Close);
            if (label)
            {
                label.text = GlobalUI.instance.GetText("Input_Room_Number");
            }
        }

        private void CreateHome(GameObject go)
        {
            fun(null);
        }
        /// <summary>
        /// Blank or whitespace-only input shows a localized error and never reaches the callback.
        /// </summary>
        private void FindHome(GameObject go)
        {
            String str = input.value.Trim();
            if (String.IsNullOrEmpty(str))
            {
                GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Room_Fail_Number_Null"));
                return;
            }
            fun(str);
        }
        private void Close(GameObject go)
        {
            Hide();
        }
    }
}
