/*
 * Reveals a set of borrowed KnapsackItem cells one by one in a centred grid, as the identify
 * result. UpdateKnapsackItemList takes the items and a recycle callback, parents each cell under
 * trans_center and hides it, and builds an IdentifyObject that puts the cell at its grid slot with
 * zero scale. Update then pops the next item every Duration seconds with a sound and grows each
 * popped item with an easeOutBack tween; the close button appears only after the last pop. Closing
 * hides the view, hands the items back through recycle and restores the NGUI hover object.
 */
using com.brabenor.ui;
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 背包鉴定UI
    /// </summary>
    public class KnapsackIdentifyUIView : UIViewM
    {
        /// <summary>
        /// Seconds between two reveals; clock counts down from it.
        /// </summary>
        private const float Duration = 0.2f;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private Transform pos_start;

        [SerializeField]
        private Transform trans_center;

        /// <summary>
        /// 鉴定中心
        /// </summary>
        private KnapsackItem[] items;

        /// <summary>
        /// Receives the items back on close; this view only holds them until then.
        /// </summary>
        private KnapsackUIView.RecycleDelegate recycle;

        /// <summary>
        /// 上一次鼠标点击UI
        /// </summary>
        public GameObject lastFocusGameObject;

        /// <summary>
        /// Count of items revealed so far, which is also the index of the next one to pop.
        /// </summary>
        private int index;

        private IdentifyObject[] identify_objs;

        private float start_angle = 120;

        private float sub_angle = -5;

        private float radius = 600;

        /// <summary>
        /// Horizontal and vertical spacing between grid slots, in trans_center local units.
        /// </summary>
        private float offset_x = 160;

        private float offset_y = 160;

        private float clock = Duration;

        // Use this for initialization
        private void Start()
        {
            UITool.RegistClickFun(btn_close, OnCloseClick);
        }

        /// <summary>
        /// 弹
        /// </summary>
        /// <param name="p"></param>
        private void PopItems(int p)
        {
            items[p].gameObject.SetActive(true);
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,33);
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        /// <param name="go"></param>
        private void OnCloseClick(GameObject go)
        {
            Hide();
            // recycle must be called before items is nulled, or it would receive null.
            recycle(items);
            items = null;
            recycle = null;
            identify_objs = null;
            if (lastFocusGameObject!=null)
            {
                UICamera.hoveredObject = lastFocusGameObject;
                lastFocusGameObject = null;
            }
        }
        
        /// <summary>
        /// 关闭背包
        /// </summary>
        public void closeBox()
        {
            OnCloseClick(btn_close);
        }
        private void Update()
        {
            // Only popped items are animated, so each tween starts on the frame its item appears.
            for (int i = 0; i < index; i++)
            {
                identify_objs[i].Update(Time.deltaTime);
            }

            if (index < items.Length)
            {
                clock -= Time.deltaTime;
                if (clock < 0)
                {
                    clock = Duration;
                    PopItems(index++);
                    if (index >= items.Length)
                    {
                        btn_close.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 更新鉴定列表
        /// </summary>
        /// <param name="items"></param>
        /// <param name="recycle"></param>
        internal void UpdateKnapsackItemList(KnapsackItem[] items, KnapsackUIView.RecycleDelegate recycle)
        {
            this.recycle = recycle;
            this.items = items;
            index = 0;
            btn_close.gameObject.SetActive(false);
            Vector3 tmp_pos_start = trans_center.InverseTransformPoint(pos_start.transform.position);
            identify_objs = new IdentifyObject[items.Length];

            int columns = items.Length > 5 ? 5 : items.Length;
            int rows = (items.Length - 1) / 5 + 1;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.parent = trans_center;
                items[i].gameObject.SetActive(false);
                items[i].name = "item_" + i;
                int tmp_x = i % 5;
                int tmp_y = i / 5;
                // Centres the columns around zero with an arithmetic shift: with 5 columns, i%5 of
                // 0..4 gives -2,-1,0,1,2; with 4 columns it gives -2,-1,0,1. columns comes from
                // the total count, so with 7 items the second row's two items take x -2 and -1.
                tmp_x = (tmp_x * 2 + 1 - columns) >> 1;
                Vector3 vec = new Vector3(offset_x * tmp_x, -tmp_y * offset_y, 0);
                identify_objs[i] = new IdentifyObject(items[i].transform, tmp_pos_start, vec, 0);
            }

            // Zero makes the first item pop on the next Update.
            clock = 0;
        }

        /// <summary>
        /// 鉴定物品
        /// </summary>
        private class IdentifyObject
        {
            private Transform transform;

            private Vector3 start;

            private Vector3 end;

            private float euler_z;

            private ITweenFunction tween;

            public IdentifyObject(Transform transform, Vector3 start, Vector3 end, float euler_z)
            {
                this.transform = transform;
                this.start = start;
                this.end = end;
                this.euler_z = euler_z;

                tween = new ITweenFunction();
                transform.localPosition = end;
                transform.localScale = Vector3.zero;
                tween.SetParam(0, 1, ITweenFunction.EaseType.easeOutBack, 0.3f);
            }

            public void Update(float step)
            {
                if (tween.IsOver()) return;
                float tmp = tween.Update(step);
                // Mathf.Lerp clamps its factor to 0..1, so an easeOutBack overshoot above 1 ends
                // up as scale 1.
                float tmp_val = Mathf.Lerp(0, 1, tmp);
                transform.localScale = new Vector3(tmp_val, tmp_val, tmp_val);
            }
        }
    }
}
