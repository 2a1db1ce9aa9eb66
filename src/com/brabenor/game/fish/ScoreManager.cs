/*
 * Shows floating score numbers by spawning pooled copies of a template DigitalSprite and tracking
 * them while they animate. ShowScore spawns and starts one; Update advances all tracked sprites,
 * recycles those whose update reports them finished, and draws the rest through Render.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.tool;
namespace com.brabenor.game.fish
{
    public class ScoreManager : MonoBehaviour
    {
        [SerializeField]
        private DigitalSprite score_;      
        /// <summary>
        /// Holds only the sprites currently on screen; ShowScore adds them and Update removes them
        /// before recycling.
        /// </summary>
        private List<DigitalSprite> score_vector_ = new List<DigitalSprite>();        
        public ObjectPool<DigitalSprite> score_pool;
        public static ScoreManager Instance;
        void Awake()
        {
            Instance = this;            
            // The pool's callbacks create children of this object, toggle them active on spawn and
            // recycle, and destroy them when the pool is torn down.
            score_pool = new ObjectPool<DigitalSprite>(10, 20, new ObjectPool<DigitalSprite>.OnCreate(OnCreate),
                new ObjectPool<DigitalSprite>.OnActive(OnActive), new ObjectPool<DigitalSprite>.OnDeactive(OnDeactive), new ObjectPool<DigitalSprite>.OnDestroy(ScoreDestroy));
        }
        /// <summary>
        /// 创建方法
        /// </summary>
        /// <returns>返回值</returns>
        private DigitalSprite OnCreate()
        {
            // Clones the template under this transform with zero local position and rotation and
            // unit scale.
            GameObject new_go = GameObject.Instantiate(score_.gameObject) as GameObject;
            new_go.transform.parent = this.transform;
            new_go.transform.localPosition = Vector3.zero;
            new_go.transform.localEulerAngles = Vector3.zero;
            new_go.transform.localScale = Vector3.one;
            DigitalSprite ds_ = new_go.GetComponent<DigitalSprite>();
            return ds_;
        }
        /// <summary>
        /// 激活时调用
        /// </summary>
        /// <param name="digital"></param>
        private void OnActive(DigitalSprite digital)
        {
            if (digital != null)
            {
                digital.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 回收时调用
        /// </summary>
        /// <param name="digital"></param>
        private void OnDeactive(DigitalSprite digital)
        {
            if (digital != null)
            {
                digital.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Unity does not call a method by this name by itself, so the owner must call it to clear
        /// the tracked list and destroy the pooled objects.
        /// </summary>
        public void OnDestory()
        {
            score_vector_.Clear();            
            score_pool.DestroyPool();
        }
        private void ScoreDestroy(DigitalSprite digital)
        {
            if (digital != null)
            {
                GameObject.Destroy(digital.gameObject);
            }
        }
        public void ShowScore(Vector2 pos, int view_chair_id, int score)
        {
            // Without a template nothing is spawned and the score is dropped.
            if (!score_)
                return;
            Vector2 end_pos = new Vector2(pos.x, pos.y);
            Vector3 start_pos = new Vector3(pos.x, pos.y, 0);
            DigitalSprite digital = score_pool.Spawn();
            digital.transform.localPosition = start_pos;
            digital.transform.localEulerAngles = Vector3.zero;
            digital.transform.localScale = Vector3.one;
            // The sprite is given the same point as both start and end.
            digital.Init(end_pos, view_chair_id, score, 0.2f, false, UIWidget.Pivot.Center, 1f);
            score_vector_.Add(digital);
        }
        public void Render()
        {
            List<DigitalSprite>.Enumerator iter = score_vector_.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current)
                {
                    iter.Current.Render();
                }
            }
        }
        void Update()
        {
            List<DigitalSprite>.Enumerator iter = score_vector_.GetEnumerator();
            // Finished sprites are collected first and removed afterwards, because removing from a
            // List while its enumerator is running throws.
            List<DigitalSprite> dead_vector_ = new List<DigitalSprite>();
            while (iter.MoveNext())
            {               
                if (iter.Current.OnUpdate(Time.deltaTime))
                    dead_vector_.Add(iter.Current);
            }
            foreach (var dead in dead_vector_)
            {
                score_vector_.Remove(dead);
                score_pool.Recycle(dead);
            }
            Render();
        }

    }   
}
