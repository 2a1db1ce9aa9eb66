/*
 * Base dialog view that checks the back key every frame and calls OnDismiss, which hides the view
 * unless a subclass overrides it.
 */
using UnityEngine;

namespace com.brabenor.ui
{
    public class BaseDialogUIView : UIViewM
    {
        public BaseDialogUIView() { }

        void Start() { }

        public virtual void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                Debug.Log(this.GetType().Name + ": IsBackKeyDown(),");
                OnDismiss();
            }
        }

        public virtual void OnDismiss()
        {
            Hide();
        }
    }
}
