/*
 * Stores a callback through Regist and wires the close button so that a click reports
 * HelpAction.CLOSE through that callback.
 */
using com.brabenor.ui;

using System;
using UnityEngine;

[Serializable]
public class HelpUIView : UIView
{
    [SerializeField]
    private GameObject btn_close;

    private Action<HelpAction> help_fun;

    public void Regist(Action<HelpAction> fun)
    {
        this.help_fun = fun;

        UITool.RegistClickFun(btn_close, OnCloseHelp); 
    }

    internal void OnCloseHelp(GameObject go)
    {
        this.help_fun(HelpAction.CLOSE);
    }
}
