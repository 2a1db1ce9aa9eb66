/*
 * Serializable UI view for upgrading turret skills: it fills a grid with skill entries cloned from
 * a prefab, updates each entry by index, and turns user actions into events. InitSize must run
 * before UpdateSkillInfo or PlayLevelUp, because both index into the array it creates. OnLevelUp
 * raises Skill_Up with the entry's index, and the close button raises Close.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.inter;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class TurretSkillUpUIView : UIViewM
    {
        public enum Event
        {
            Skill_Up,
            Close,
        }

        [SerializeField]
        private UIGrid grid_skill;

        [SerializeField]
        private TurretSkillInfo prefab_skill_info;

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UIPlayAnimation anim_ctl;

        /// <summary>
        /// Null until InitSize runs; valid indexes run from 0 to the size given there minus one.
        /// </summary>
        private TurretSkillInfo[] turret_skills;

        public void Awake()
        {

        }

        public void Start()
        {
            UITool.RegistClickFun(btn_close, OnCloseClick);
        }

        private void OnCloseClick(GameObject go)
        {
            CallEvent<Event>(Event.Close, new object[0]);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }

        internal void OnLevelUp(int index)
        {
            // The index is the only event argument, so listeners read it at position 0.
            CallEvent<Event>(Event.Skill_Up, new object[] { index });
        }

        internal void ShowSkillUp()
        {
            Show();
            anim_ctl.Play(true, false);
        }

        internal void InitSize(int p)
        {
            turret_skills = new TurretSkillInfo[p];
            for (int i = 0; i < p; i++)
            {
                TurretSkillInfo item = GameObject.Instantiate<TurretSkillInfo>(prefab_skill_info);
                grid_skill.AddChild(item.transform);
                item.transform.localScale = prefab_skill_info.transform.localScale;
                // Each entry gets a reference to this view.
                item.Init(this);
                turret_skills[i] = item;
            }
            // Lays out the grid once after every entry is added; for example, p = 3 gives entries
            // at indexes 0 to 2.
            grid_skill.Reposition();
        }

        internal void UpdateSkillInfo(int index, int level, string spname_skill, string skill_name, string skill_desc, string price_info, string turret_info)
        {
            turret_skills[index].SetSkill(index, spname_skill, level, skill_name, skill_desc, price_info, turret_info);
        }

        internal void PlayLevelUp(int index)
        {
            turret_skills[index].PlayLevelUp();
        }
    }
}
