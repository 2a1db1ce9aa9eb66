/*
 * Controller that pairs MainUIView with FishRunningUIManager. It only passes both to the
 * UIControllerM base constructor.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.FishRunning2.config;

namespace com.brabenor.FishRunning2.ui
{
    /// <summary>
    /// 主界面的控制器
    /// </summary>
    public class MainUIController : UIControllerM<MainUIView, FishRunningUIManager>
    {
        public MainUIController(MainUIView view, FishRunningUIManager ui_menu)
            : base(view, ui_menu)
        {
        }
    }
}
