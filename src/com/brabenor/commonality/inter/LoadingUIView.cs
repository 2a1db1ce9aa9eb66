/*
 * Loading overlay. It takes a caller-supplied object as its child at zero local position and unit
 * scale, and destroys that object when hidden.
 */
using System;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class LoadingUIView : com.brabenor.ui.UIViewM
    {
        private GameObject obj;

        public LoadingUIView()
        {

        }

        public void ShowLoading(GameObject obj)
        {
            Show();
            // Only one object is tracked; a second ShowLoading replaces the reference, so
            // HideLoading destroys only the latest one.
            this.obj = obj;
            if (obj != null)
            {
                obj.transform.parent = gameObject.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
        }

        public void HideLoading()
        {
            Hide();
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
                obj = null;
            }
        }
    }

}
