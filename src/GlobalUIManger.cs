/*
 * Runs the help menu and the panels it opens: fish-type help, the feedback QR panel, the options
 * panel and a pirate tip. InitData hides these views and registers HelpTypeAtion as the help
 * menu's click handler, so each help button arrives there as a HelpType and is routed to the
 * matching panel. ShowHelp stores the caller's show_fun, and CloseHelp later reports false through
 * it. isBoxShown and closeBox let a caller find and close one open panel at a time, checking
 * options first, then fish help, then the help menu.
 */
using System;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.fish.ui;
using com.brabenor.tool;
using com.brabenor.ui;
using LitJson;
using UnityEngine;
using com.brabenor.socket;

public class GlobalUIManger : UIManager
{
    /// <summary>
    /// 帮助界面
    /// </summary>
    [SerializeField]
    private HelpUIViewM view_helpM;

    /// <summary>
    /// 鱼类帮助界面
    /// </summary>
    [SerializeField]
    private HelpFishTypeUIView view_fish_help;

    /// <summary>
    /// 反馈界面
    /// </summary>
    [SerializeField]
    private FeedbackQRCodeUIViewM view_item_qrcode;

    /// <summary>
    /// 设置界面
    /// </summary>
    [SerializeField]
    private OptionUIView view_option;

    [SerializeField]
    private UIPirateTipView view_pirate;

    [SerializeField]
    private GameObject btn_close_fish_help;

    /// <summary>
    /// Callback stored by ShowHelp and invoked with false by CloseHelp; it stays null until
    /// ShowHelp has run.
    /// </summary>
    private Action<bool> show_fun;

    protected override void OnStart()
    {

    }

    protected override void OnAwake()
    {

    }

    protected override void OnUpdateS1()
    {

    }

    /// <summary>
    /// Only the options, fish-help and help-menu views are checked; the QR and pirate views do not
    /// count as an open box here.
    /// </summary>
    public bool isBoxShown()
    {
        if (view_option.activeSelf)
            return true;
        if (view_fish_help.activeSelf )
            return true;
        if (view_helpM.activeSelf)
            return true;
        return false;
    }

    
    /// <summary>
    /// Closes at most one panel per call, in the same order as isBoxShown. If fish help is open
    /// over the help menu, the first call closes fish help and leaves the menu open.
    /// </summary>
    public void closeBox()
    {
        if (view_option.activeSelf)
        {
            view_option.closeBox();
        }
        else if (view_fish_help.activeSelf)
        {
            view_fish_help.Close();
        }
        else if (view_helpM.activeSelf)
        {
            view_helpM.closeBox();
        }
    }


    //帮助类



    public void InitData()
    {
        // Must run before the help menu is used, because it wires the click handler.
        // GlobalUI.Start calls it.
        view_helpM.Hide();
        view_helpM.RigistClickFun(HelpTypeAtion);
        UITool.RegistClickFun(btn_close_fish_help, CloseFishHelp);
        FishHelpActive(false);
        view_pirate.Hide();
        view_pirate.Init();
    }

    /// <summary>
    /// The show_fun parameter comes from the help menu with each click and shadows the field. Only
    /// the FishType and Announce branches use it, and ItemType does nothing.
    /// </summary>
    private void HelpTypeAtion(HelpType type, Action<bool> show_fun)
    {
        switch (type)
        {
            //鱼种类信息
            case HelpType.FishType:
                FishHelpActive(true, show_fun);
                break;
            //道具信息
            case HelpType.ItemType:
                break;
            //反馈
            case HelpType.FeedBack:
                    view_item_qrcode.Show();
                view_fish_help.lastFocusGameObject = view_helpM.getButtonFeedback();
                break;
            //公告
            case HelpType.Announce:
                // The announcement opens only when payload_gameinfo is set, and only then is true
                // reported through show_fun. Otherwise the Announce_Prompt text is shown and the
                // callback is not called.
                if (GlobalObject.g_switch.payload_gameinfo)
                {
                    GlobalUI.instance.com.ShowAnnoucement();
                    if (show_fun != null)
                    {
                        show_fun(true);                            
                    }
                }
                else
                {
                    GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Announce_Prompt"));
                }
                break;
            //设置信息
            case HelpType.Setting:
               view_option.PlayAnim();
                view_option.lastFocusGameObject = view_helpM.getButtonSet();
                break;
            case HelpType.Close:
                CloseHelp();
                break;
        }
    }

    internal void ShowHelp(Action<bool> show_fun)
    {
        this.show_fun = show_fun;
        view_helpM.PlayAnim(show_fun);
        view_helpM.Reposition();
    }

    /// <summary>
    /// Reports false through the stored callback before hiding. It also closes fish help and the
    /// pirate tip, so no sub-panel stays up once the menu is hidden.
    /// </summary>
    internal void CloseHelp()
    {
        if (show_fun != null)
        {
            show_fun(false);
        }
        view_helpM.Hide();
        FishHelpActive(false);
        view_pirate.Hide();
    }

    internal void ShowPirateTip()
    {
        if (view_pirate)
        {
            view_pirate.PlayAnim();
        }
    }

    internal void AnnouceActive(bool active)
    {
        if (view_helpM)
        {
            view_helpM.AnnouceActive(active);
        }
    }



    private void CloseFishHelp(GameObject go)
    {
        FishHelpActive(false);
    }

    /// <summary>
    /// Unity's object check skips all work when the fish-help view is missing or destroyed. When
    /// opening, the help menu's type button is stored as the view's last focus.
    /// </summary>
    private void FishHelpActive(bool active,Action<bool> show_fun=null)
    {
        if (view_fish_help)
        {
            if (active)
            {
                view_fish_help.PlayAnim(show_fun);
                view_fish_help.lastFocusGameObject = view_helpM.getButtonType();
            }
            else
            {
                view_fish_help.Close();
            }
        }
    }

    private void PirateTipActive(bool active,Action<bool> show_fun = null)
    {
    }
}
