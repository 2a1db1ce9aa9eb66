/*
 * Help panel that starts hidden and closes from its close button or its background. When it
 * closes, the hover goes back to the object saved in lastFocusView.
 */
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.game.slot.ui
{
    public class HelpUIView : UIViewM
    {
        [SerializeField]
        GameObject btn_close_bg;
        [SerializeField]
        GameObject btn_close;

        public static GameObject lastFocusView = null;
        void Start()
        {
            Hide();
            UITool.RegistClickFun(btn_close, Close);
            UITool.RegistClickFun(btn_close_bg, Close);
        }

        void Close(GameObject go)
        {

            Hide();
            if(lastFocusView != null)
            {
                UICamera.hoveredObject = lastFocusView;
                // Cleared after use so a later close does not move focus to a stale object.
                lastFocusView = null;
            }
           
        }


        public void onDismiss()
        {
            Close(btn_close);
        }


    }
}
