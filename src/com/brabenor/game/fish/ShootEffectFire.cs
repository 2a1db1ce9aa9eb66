using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Muzzle flash: sits at the muzzle of the current turret kind and shows for 0.1 s per shot.
    /// </summary>
    public class ShootEffectFire : MonoBehaviour
    {
        [SerializeField]
        private GameObject fire;
        private float show_time;

        public void Init()
        {
            show_time = 0f;
            if (fire != null)
            {
                fire.SetActive(false);
            }
        }

        public void OnUpdate(float deltaTime)
        {
            if (show_time > 0f)
            {
                show_time -= deltaTime;
                if (show_time <= 0f && fire != null)
                {
                    fire.SetActive(false);
                }
            }
        }

        public void PlayFireAnim(TurretSkin.TurretType type)
        {
            show_time = 0.1f;
            if (fire != null)
            {
                fire.SetActive(true);
            }
        }

        /// <summary>
        /// Same muzzle heights as the turret's fire position: DaBaojian 100, Normal 50, others 60.
        /// </summary>
        public void SetShootFirePosition(TurretSkin.TurretType type)
        {
            float y = type == TurretSkin.TurretType.DaBaojian ? 100f : type == TurretSkin.TurretType.Normal ? 50f : 60f;
            transform.localPosition = new Vector3(0f, y, 0f);
        }
    }
}
