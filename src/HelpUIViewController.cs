/*
 * Registers HelpState with its view on construction, so actions from the view come here and become
 * manager calls that show or close help.
 */
using com.brabenor.ui;

using UnityEngine;

public class HelpUIViewController : UIController<HelpUIView, GlobalUIManger>
{
    public HelpUIViewController(HelpUIView view, GlobalUIManger manager)
        : base(view,manager)
    {
        view.Regist(HelpState);
    }

    private void OnCloseClick(GameObject go)
    {
        GetManager().CloseHelp();
    }

    /// <summary>
    /// OPEN and CLOSE map to ShowHelp and CloseHelp on the manager; any other action value is
    /// ignored.
    /// </summary>
    public void HelpState(HelpAction action)
    {
        switch (action)
        {
            case HelpAction.OPEN:
                GetManager().ShowHelp(null);
                break;
            case HelpAction.CLOSE:
                GetManager().CloseHelp();
                break;
        }
    }
}
