/*
 * Switches a laser effect between two looks by moving, resizing and tinting its child particle
 * systems, and reports where the beam hits relative to the owning player. Init stores the player
 * manager and applies DianCiPao; powergauge switches to FinalPao when firing. Settings are applied
 * only on a real mode change, so repeated calls with the same mode do nothing.
 */
using UnityEngine;
namespace com.brabenor.game.fish
{
    /// <summary>
    /// 魔法光特效管理
    /// </summary>
    public class MagicLight : MonoBehaviour
    {
        public enum MagicMode
        {
            FinalPao,
            DianCiPao
        }
        /// <summary>
        /// Neither mode touches this system; it keeps its inspector settings.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// 基座上引导白模
        /// </summary>
        private ParticleSystem particle;
        [SerializeField]
        /// <summary>
        /// 光束效果 parent::MagicLight	
        /// </summary>
        private ParticleSystem beam_trail;
        [SerializeField]
        /// <summary>
        /// 发射大范围光
        /// </summary>
        private ParticleSystem glows;

        [SerializeField]
        /// <summary>
        /// maintip 撞击效果
        /// </summary>
        private ParticleSystem impact_core;
        [SerializeField]
        /// <summary>
        /// 发射散发光束	
        /// </summary>
        private ParticleSystem beam;

        [SerializeField]
        /// <summary>
        /// 发射散发光
        /// </summary>
        private ParticleSystem seq;


        /// <summary>
        /// 碰撞检查点
        /// </summary>
        [SerializeField]
        private Transform hittest_pos;
        PlayerManager player_manager_;
        [SerializeField]
        private Color col_FFFFFF95;
        [SerializeField]
        private Color col_FF7B25FF;
        [SerializeField]
        private Color col_FF6A00C9;
        [SerializeField]
        private Color col_FF790095;
        /// <summary>
        /// Must run before GetHitPos, and it forces the DianCiPao look whatever the prefab's own
        /// setup.
        /// </summary>
        public void Init(PlayerManager player_manager_)
        {
            this.player_manager_ = player_manager_;
            SetParticleSystem(MagicMode.DianCiPao);
        }
        /// <summary>
        /// 获取相对的碰撞点
        /// </summary>
        /// <returns></returns>
        public Vector3 GetHitPos()
        {
            // Needs Init first, because the player manager's transform does the conversion;
            // without a hit-test marker the effect's own position is used.
            return hittest_pos ? player_manager_.transform.InverseTransformPoint(hittest_pos.position) : player_manager_.transform.InverseTransformPoint(this.transform.position);
        }

        /// <summary>
        /// Starts at the enum default FinalPao, so a FinalPao request before any other mode is
        /// skipped; because Init switches to DianCiPao first, a later FinalPao request takes
        /// effect.
        /// </summary>
        MagicMode curr_mode;
        public void SetParticleSystem(MagicMode mode)
        {
            if (curr_mode != mode)
            {
                curr_mode = mode;
                // These working values are reused for each child, so whatever was set last carries
                // into the next call unless it is reassigned.
                float maxParticleSize = 1;
                float localposition_y = 0;
                switch (mode)
                {
                    case MagicMode.DianCiPao:
                        //光束效果 parent::MagicLight
                        maxParticleSize = 0.05f;
                        SetParticleSystem(beam_trail, localposition_y, maxParticleSize, col_FFFFFF95);
                        //发射大范围光
                        //(parent::MagicLight/Halo_Beam_PNT)
                        maxParticleSize = 0.02f;
                        localposition_y = -36.9f;
                        SetParticleSystem(glows, localposition_y, maxParticleSize, col_FFFFFF95);
                        //炮弹碰撞效果
                        ParticleSystemActive(impact_core, false);
                        //发射散发光束	
                        maxParticleSize = 0.04f;
                        localposition_y = 0;
                        SetParticleSystem(beam, localposition_y, maxParticleSize, col_FFFFFF95);
                        //发射散发光
                        //(parent::MagicLight/FishSeq)
                        maxParticleSize = 0.02f;
                        localposition_y = -13.6f;
                        SetParticleSystem(seq, localposition_y, maxParticleSize, col_FFFFFF95);
                        break;
                    // Every FinalPao child sits at local y 0, since localposition_y never changes
                    // in this branch; this undoes the DianCiPao offsets of -36.9 and -13.6.
                    case MagicMode.FinalPao:
                        //光束效果 parent::MagicLight/beamtrail
                        maxParticleSize = 1;
                        SetParticleSystem(beam_trail, localposition_y, maxParticleSize, col_FF7B25FF);
                        //发射大范围光
                        maxParticleSize = 0.5f;
                        SetParticleSystem(glows, localposition_y, maxParticleSize, col_FF6A00C9);
                        //炮弹碰撞效果
                        maxParticleSize = 1f;
                        ParticleSystemActive(impact_core, true);
                        SetParticleSystem(impact_core, localposition_y, maxParticleSize, col_FF790095);
                        //发射散发光束
                        maxParticleSize = 1f;
                        SetParticleSystem(beam, localposition_y, maxParticleSize, col_FF7B25FF);
                        //发射散发光
                        maxParticleSize = 0.5f;
                        SetParticleSystem(seq, localposition_y, maxParticleSize, col_FF790095);
                        break;
                }
            }
        }
        /// <summary>
        /// Missing systems, renderers or materials are skipped silently. The tint is applied only
        /// when the material's shader exposes _TintColor, so other shaders keep their colour while
        /// size and position still change.
        /// </summary>
        private void SetParticleSystem(ParticleSystem system, float localposition_y, float maxParticleSize, Color new_color)
        {
            if (system)
            {
				system.transform.localPosition = new Vector3(0, localposition_y, 0);
                ParticleSystemRenderer render = system.GetComponent<ParticleSystemRenderer>();
                if (render != null)
				{
                    render.maxParticleSize = maxParticleSize;
                    if (render.material && render.material.HasProperty("_TintColor"))
                    {
					    render.material.SetColor("_TintColor", new_color);
                    }
                }
            }
        }
        /// <summary>
        /// Null-checked like the setter, so effects left unassigned do not throw.
        /// </summary>
        private void ParticleSystemActive(ParticleSystem system, bool active)
        {
            if (system)
            {
                system.gameObject.SetActive(active);
            }
        }        
    }
}
