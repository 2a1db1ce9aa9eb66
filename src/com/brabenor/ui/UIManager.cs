/*
 * Base component for interface screens that runs registered per-frame callbacks, each given
 * Time.deltaTime, then calls the subclass's OnUpdateS1 hook. Awake builds the callback list before
 * the subclass's OnAwake runs, so Add and Remove work from OnAwake onward. It also converts points
 * through the serialized camera's transform and shows or hides its GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.ui
{
    /// <summary>
    /// 界面更新管理器
    /// </summary>
    [Serializable]
    abstract public class UIManager : MonoBehaviour
    {
        [SerializeField]
        private Camera cam;

        protected abstract void OnAwake();
        protected abstract void OnStart();

        private List<Action<float>> list_update;

        private void Awake()
        {
            list_update = new List<Action<float>>();

            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        /// <summary>
        /// Adding the same delegate again is ignored, so each callback runs at most once per frame.
        /// </summary>
        public void Add(Action<float> fun)
        {
            if (!list_update.Contains(fun))
            {
                list_update.Add(fun);
            }
        }

        public void Remove(Action<float> fun)
        {
            if (list_update.Contains(fun))
            {
                list_update.Remove(fun);
            }
        }

        private void Update()
        {
            if (list_update == null)
                list_update = new List<Action<float>>();

            // Walking backward lets a callback remove itself during the loop without skipping the
            // callbacks still to run.
            for (var i = list_update.Count - 1; i >= 0; i--)
            {
                list_update[i](Time.deltaTime);
            }
            OnUpdateS1();
            onUpdateS();
        }

        abstract protected void OnUpdateS1();

        public void onUpdateS()
        {

        }

        /// <summary>
        /// Treats the point as local to the camera and returns it in world space; cam must be
        /// assigned in the Inspector.
        /// </summary>
        public Vector3 TransformPostion(Vector3 postion)
        {
            return cam.transform.TransformPoint(postion);
        }

        public Vector3 InverseTransformPostion(Vector3 postion)
        {
            return cam.transform.InverseTransformPoint(postion);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
