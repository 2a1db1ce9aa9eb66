/*
 * Drives the turret panel. Init creates one Turret for each anchor except the last, plus one
 * TurretSkill card for each anchor in the grid. Clicks and the Turret and skill callbacks become
 * Event values passed to CallEvent for a listener to handle. Slot 6 is the secret turret: it has
 * its own select, equip and unequip buttons instead of a Turret object. Update waits for the
 * opening animation to stop before raising ShowActivity once. It then tweens the rank label toward
 * target_rank and pulses the power arrow until both settle. At that point the looping rank sound
 * is swapped for a closing sound.
 */
using UnityEngine;

using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class TurretManagerUIView : UIViewM
    {
        [SerializeField]
        Turret prefab_turret;
        /// <summary>
        /// One anchor per turret slot. The last anchor gets no Turret instance, but the anchor
        /// count still sizes the skill list and the skill-up view.
        /// </summary>
        [SerializeField]
        Transform[] postion_turrets;

        [SerializeField]
        UIGrid grid_skill;
        [SerializeField]
        TurretSkill prefab_skill;
        [SerializeField]
        UILabel label_rank;
        [SerializeField]
        UISprite[] go_activity;
        [SerializeField]
        UISprite[] go_activity2;
        [SerializeField]
        UISprite[] go_equip;
        [SerializeField]
        string spname_active;
        [SerializeField]
        string spname_equip;

        [SerializeField]
        GameObject btn_skillup;
        [SerializeField]
        GameObject btn_close;

        [SerializeField]
        public TurretSkillUpUIView view_skill;
        [SerializeField]
        public TurretInfoUIView view_info;

        [SerializeField]
        public UIPlayAnimationController anim_ctl;

        [SerializeField]
        UISprite btn_secret;
        [SerializeField]
        GameObject btn_equip_secret;
        [SerializeField]
        GameObject btn_unequip_secret;
        /// <summary>
        /// Index 0 is the button sprite for an unlocked secret turret and index 1 is the sprite for
        /// a locked one, as chosen in UpdateTurret.
        /// </summary>
        [SerializeField]
        string[] spname_secret;
        [SerializeField]
        UISprite sprite_secret_name;

        [SerializeField]
        UISprite sprite_power_focus_up;
        [SerializeField]
        UISprite sprite_power_Arrow_up;
        [SerializeField]
        UserDiamondInfo ui_info;

        [SerializeField]
        GameObject go_secret_effect;
        /// <summary>
        /// Ticked every frame at the end of Update and switched on or off per slot by ShowActivity.
        /// </summary>
        public TurretBubbleEffect effect_bubble;

        Turret[] turrets;
        TurretSkill[] turret_skills;

        /// <summary>
        /// Interpolates the displayed rank from curr_rank to target_rank. UpdateRank configures it
        /// and Update steps it by the frame time.
        /// </summary>
        ITweenFunction tween_rank;
        /// <summary>
        /// True from ShowTurret until the opening animation stops, so Update raises ShowActivity
        /// exactly once per opening.
        /// </summary>
        bool is_start;
        float time_power_up;
        /// <summary>
        /// Seconds of power-arrow pulse. It is reset in UpdateRank and advanced only while end is
        /// false.
        /// </summary>
        float clock_power_up;
        /// <summary>
        /// Set once the rank tween and the arrow pulse have both finished, or when UpdateRank
        /// finishes at once. While set, the pulse clock stops advancing.
        /// </summary>
        bool end;
        int curr_rank;
        int target_rank;
        /// <summary>
        /// Clip name of the looping rank sound. Update, UpdateRank and StopSound use it to stop
        /// that sound by name.
        /// </summary>
        string audio_name;

        public void Awake()
        {
            // Created in Awake so the tween already exists when UpdateRank or the first Update
            // uses it.
            tween_rank = new ITweenFunction();
        }
        public void Start()
        {
            // Handlers are attached in Start, so every serialized button, including btn_secret,
            // must be assigned by then.
            com.brabenor.ui.UITool.RegistClickFun(btn_skillup, OnSkillClick);
            com.brabenor.ui.UITool.RegistClickFun(btn_close, OnCloseClick);
            com.brabenor.ui.UITool.RegistClickFun(btn_secret.gameObject, OnSecret);
            com.brabenor.ui.UITool.RegistClickFun(btn_equip_secret, OnEquipSecret);
            com.brabenor.ui.UITool.RegistClickFun(btn_unequip_secret, OnUnequipSecret);
        }

        private void OnUnequipSecret(GameObject go)
        {
            // The secret turret always uses slot 6, so its three buttons raise their events with
            // that fixed index.
            CallEvent(Event.Unequip, 6);
        }

        private void OnEquipSecret(GameObject go)
        {
            CallEvent(Event.Equip, 6);
        }

        private void OnSecret(GameObject go)
        {
            CallEvent(Event.Select, 6);
        }

        public enum Event
        {
            /// <summary>
            /// 购买一个炮塔
            /// </summary>
            Buy,
            /// <summary>
            /// 装备一个炮塔
            /// </summary>
            Equip,
            /// <summary>
            /// 查看一个炮塔
            /// </summary>
            Select,
            /// <summary>
            /// 技能升级信息
            /// </summary>
            Skill_Up_Info,
            /// <summary>
            /// 关闭
            /// </summary>
            Close,
            /// <summary>
            /// 播放活动动画
            /// </summary>
            ShowActivity,
            /// <summary>
            /// 卸载当前Turret
            /// </summary>
            Unequip,
            /// <summary>
            /// 进入Store界面
            /// </summary>
            Diamond,
        }

        /// <summary>
        /// Shape of a listener receiving an Event with its arguments; for Select, Equip, Unequip
        /// and Buy the first argument is the slot index.
        /// </summary>
        public delegate void OnUIEvent(Event evt, params object[] objs);

        public void Init()
        {
            // With 7 anchors, this makes 6 Turret objects for slots 0 to 5 and 7 skill cards for
            // slots 0 to 6. Slot 6 is shown through btn_secret instead.
            turrets = new Turret[postion_turrets.Length - 1];
            turret_skills = new TurretSkill[postion_turrets.Length];

            for (int i = 0; i < turrets.Length; i++)
            {
                Turret temp = Object.Instantiate(prefab_turret) as Turret;
                temp.transform.parent = postion_turrets[i];
                temp.transform.localPosition = Vector3.zero;
                // Assigning transform.parent keeps the world transform, so the prefab's local
                // scale is restored after reparenting.
                temp.transform.localScale = prefab_turret.transform.localScale;
                temp.Init(i, this);
                turrets[i] = temp;
            }
            for (int i = 0; i < turret_skills.Length; i++)
            {
                TurretSkill temp = Object.Instantiate(prefab_skill) as TurretSkill;
                grid_skill.AddChild(temp.transform);
                temp.transform.localScale = prefab_skill.transform.localScale;
                turret_skills[i] = temp;
            }
            // Lays out the cards once, after every card has been added to the grid.
            grid_skill.Reposition();

            // The skill-up view is sized by the anchor count, so it includes the secret slot.
            view_skill.InitSize(postion_turrets.Length);
        }

        private void OnCloseClick(GameObject go)
        {
            CallEvent(Event.Close);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }

        private void OnSkillClick(GameObject go)
        {
            CallEvent(Event.Skill_Up_Info);
        }

        /// <summary>
        /// Opens the panel with the rank reset to zero and every activity marker hidden. The
        /// markers return through the ShowActivity event that Update raises after the animation.
        /// </summary>
        internal void ShowTurret()
        {
            Show();
            anim_ctl.Play(true, false);
            is_start = true;

            curr_rank = 0;
            label_rank.text = curr_rank.ToString();
            for (int i = 0; i < go_activity.Length; i++)
            {
                ShowActivity(i, false);
            }
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 6);
        }

        void Update()
        {
            if (is_start)
            {
                if (anim_ctl.Playing())
                    return;
                else
                {
                    is_start = false;
                    CallEvent(Event.ShowActivity);
                }
            }

            // While the tween runs, curr_rank follows the truncated tween value, so 1234.7 is
            // shown as 1234. When the tween is over, the label snaps to target_rank exactly.
            if (target_rank != curr_rank)
            {
                float temp_rank = tween_rank.Update(Time.deltaTime);
                if (tween_rank.IsOver())
                {

                    label_rank.text = target_rank.ToString();
                    curr_rank = target_rank;
                }
                else
                {
                    curr_rank = (int)temp_rank;
                    label_rank.text = ((int)temp_rank).ToString();
                }
            }

            // The order of the checks matters. The pulse clock advances only while end is false,
            // and the finish fires only when a pulse step reaches full and the rank tween has
            // caught up.
            if (!end && UpdateFocusRate() && curr_rank == target_rank)
            {
                end = true;

                sprite_power_Arrow_up.fillAmount = 1;
                sprite_power_focus_up.gameObject.SetActive(true);

                GlobalObject.instance.sound.StopSound(SoundGroupType.V2_Normal, audio_name);
                GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 28, false);
            }

            effect_bubble.OnUpdate(Time.deltaTime);
        }

        /// <summary>
        /// The arrow fill moves in thirds at 8 units per second and wraps every 3 units. At 0.3 s,
        /// v2 is 2.4, which rounds to 2 and fills 0.666. At 0.32 s, v2 is 2.56, which rounds to 3,
        /// fills about 1 and returns true. The focus sprite shows during odd sixths of a second,
        /// for example at 0.3 s, where v3 is 1.
        /// </summary>
        private bool UpdateFocusRate()
        {
            clock_power_up += Time.deltaTime;

            float value = clock_power_up;
            float v2 = value * 8;
            int v3 = (int)(value * 6);

            int v4 = Mathf.RoundToInt(Mathf.Repeat(v2, 3));
            sprite_power_Arrow_up.fillAmount = v4 * 0.333f;
            sprite_power_focus_up.gameObject.SetActive((v3 & 1) == 1);
            return v4 == 3;
        }

        internal void OnSelect(int index)
        {
            CallEvent(Event.Select, index);
        }

        internal void OnEquip(int index, bool equip)
        {
            if (equip)
                CallEvent(Event.Equip, index);
            else
                CallEvent(Event.Unequip, index);
        }

        public void UpdateTurret(int index, bool is_active, bool is_equip, int level,
            string skill_name, string spname_turret, string spname_skill, int price,
            bool rich, string spname_title, bool buy_limited)
        {
            // For slot 6, only the secret buttons change. Equip shows when the turret is unlocked
            // and not equipped, and unequip shows when it is unlocked and equipped. Every slot,
            // including 6, then refreshes its skill card.
            if (index == 6)
            {
                btn_secret.spriteName = is_active ? spname_secret[0] : spname_secret[1];
                btn_equip_secret.SetActive(is_active && !is_equip);
                btn_unequip_secret.SetActive(is_active && is_equip);
                sprite_secret_name.gameObject.SetActive(false);
            }
            else
            {
                turrets[index].SetTurret(spname_turret, spname_title, is_active, is_equip, price, rich, buy_limited);
                // The equip marker needs the turret to be both owned and equipped.
                go_equip[index].gameObject.SetActive(is_equip && is_active);
            }
            turret_skills[index].SetSkill(skill_name, spname_skill, level, this);
        }

        /// <summary>
        /// A rank equal to the shown one, or a rank of zero, finishes at once: the loop sound stops
        /// and the arrow and focus sprites are shown full. Otherwise a looping sound starts and the
        /// label tweens from curr_rank toward the new rank.
        /// </summary>
        internal void UpdateRank(int rank)
        {
            if (curr_rank == rank || rank == 0)
            {
                this.end = true;
                GlobalObject.instance.sound.StopSound(SoundGroupType.V2_Normal, audio_name);

                sprite_power_Arrow_up.gameObject.SetActive(true);
                sprite_power_focus_up.gameObject.SetActive(true);
                sprite_power_focus_up.fillAmount = 1;
                return;
            }

            target_rank = rank;
            if (target_rank == 0)
            {
                GlobalObject.instance.sound.StopSound(SoundGroupType.V2_Normal, audio_name);
                this.end = true;
                sprite_power_Arrow_up.gameObject.SetActive(true);
                sprite_power_focus_up.fillAmount = 1;
                label_rank.text = target_rank.ToString();
            }
            else
            {
                AudioSource source = GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 27, true);
                audio_name = source.clip.name;

                // Maps the rank gap onto 100..9999 and clamps it to 0..1, so a gap of 100 gives 0
                // and a gap of 9999 gives 1. Both Lerp ends are 0.5, so the tween lasts 0.5
                // seconds.
                float v_rank = Mathf.InverseLerp(100, 9999, target_rank - curr_rank);
                v_rank = Mathf.Clamp(v_rank, 0, 1);

                float v_time = Mathf.Lerp(0.5f, 0.5f, v_rank);
                this.tween_rank.SetParam(curr_rank, target_rank, ITweenFunction.EaseType.InOutSine, v_time);

                label_rank.text = curr_rank.ToString();

                sprite_power_Arrow_up.gameObject.SetActive(true);
                sprite_power_focus_up.fillAmount = 1;
                // Restarts the pulse and clears end, so Update animates until both the rank and
                // the pulse settle.
                clock_power_up = 0;
                time_power_up = v_rank;
                end = false;
            }
        }

        internal void OnBuy(int index)
        {
            CallEvent(Event.Buy, index);
        }

        internal void ShowActivity(int index, bool is_active)
        {
            // Only the six regular slots have activity markers and bubble timers. Index 6 and
            // above are ignored.
            if (index < 6)
            {
                go_activity[index].gameObject.SetActive(is_active);
                go_activity2[index].gameObject.SetActive(is_active);
                effect_bubble.ActiveBubbleTimer(index, is_active);
            }
        }

        public void UpdateUserInfo(string icon, int vip, bool rich)
        {
            // OnDiamondClick is handed to the info widget, so a click on it becomes a Diamond
            // event.
            ui_info.UpdateUserInfo(icon, vip, rich, OnDiamondClick);
        }

        public void UpdateUserDiamond(int diamond)
        {
            ui_info.UpdateUserDiamond(diamond);
        }

        private void OnDiamondClick()
        {
            CallEvent(Event.Diamond);
        }

        internal void ShowDiamondInfo(bool p)
        {
            ui_info.gameObject.SetActive(p);
        }

        public void ShowSecret(bool b)
        {
            go_secret_effect.SetActive(b);
        }

        internal void StopSound()
        {
            GlobalObject.instance.sound.StopSound(SoundGroupType.V2_Normal, audio_name);
        }

        /// <summary>
        /// With both values at zero, Update sees no pending rank tween.
        /// </summary>
        internal void ClearTurret()
        {
            target_rank = 0;
            curr_rank = 0;
        }

    }
}
