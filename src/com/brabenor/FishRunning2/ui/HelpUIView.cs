/*
 * Help panel that fills up to five labels with localized texts in Start and hides itself when its
 * close button is clicked. A label left unassigned is skipped, so the panel works with any subset
 * of them.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.FishRunning2.ui
{
    /// <summary>
    /// 帮助界面
    /// </summary>
    public class HelpUIView : UIViewM
    {
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private UILabel label_step1;
        [SerializeField]
        private UILabel label_step2;
        [SerializeField]
        private UILabel label_step3;
        [SerializeField]
        private UILabel label_4;
        [SerializeField]
        private UILabel label_5;

        // Use this for initialization
        void Start()
        {
            // The click handler receives the clicked GameObject, and Close ignores it.
            UITool.RegistClickFun(btn_close, Close);
            if(label_step1)
            {
                label_step1.text = GlobalUI.instance.GetText("FishRun_Help_Text1");
            }
            if(label_step2)
            {
                label_step2.text = GlobalUI.instance.GetText("FishRun_Help_Text2");
            }
            if(label_step3)
            {
                label_step3.text = GlobalUI.instance.GetText("FishRun_Help_Text3");
            }
            if(label_4)
            {
                label_4.text = GlobalUI.instance.GetText("FishRun_Help_Text4");
            }
            if(label_5)
            {
                label_5.text = GlobalUI.instance.GetText("FishRun_Help_Text5");
            }
        }

        private void Close(GameObject go)
        {
            Hide();
        }
    }
}
