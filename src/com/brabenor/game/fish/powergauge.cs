/*
 * Drives a power bar and the laser shot it unlocks. SetPower fills the bar; on reaching full it
 * calls finalfull(0), shows the foreground sprite and allows firing after 1.5 s. If no shot has
 * started 18 s after full, the bar drains in steps. BeginFire turns on the laser in FinalPao mode,
 * hands power_data to fun at once and then every 0.5 s through timer, and empties the bar over the
 * given time. Both draining and firing end in ResetPower and fun_release.
 */
using System;
using System.Collections;
using com.brabenor.tool.timer;
using UnityEngine;
namespace com.brabenor.game.fish
{

    public class powergauge : MonoBehaviour
    {
        public enum AnimState
        {
            Open,
            Playing,
            Close
        }
        public AnimState anim_state;
        [SerializeField]
        private UISprite powerSprite;
        [SerializeField]
        private UISprite powerSprite_fg;
        [SerializeField]
        private GameObject powergauge_manager;
        [SerializeField]
        private MagicLight laser_go;
        private bool PowerFull;
        /// <summary>
        /// Fill values from 0 to 1 are mapped into this range of the sprite, so an empty bar still
        /// shows 0.13.
        /// </summary>
        private float fillAmount_min = 0.13f;//最小
        private float fillAmount_max = 0.88f;//最大
        private Action<PowerData> fun;
        private PowerData power_data;
        private Action<int> finalfull;
        private bool isFinialFire;
        private bool is_releasepower;
        private MyTimer release_timer;
        private Action fun_release;
        private Coroutine release_coroutine;
        public void Init(PlayerManager player_manager, Action fun_release, Action<PowerData> fun, Action<int> finalfull)
        {
            this.fun_release = fun_release;
            this.laser_go.Init(player_manager);
            this.power_data = new PowerData();
            this.fun = fun;
            this.finalfull = finalfull;
            // Both timers must exist before ResetPower runs, because it disables release_timer.
            timer = new MyTimer(FinalHitTest, 0.5f, MyTimer.TimerType.Normal);
            release_timer = new MyTimer(ReleasePowerAnim, 0.01f, MyTimer.TimerType.Normal);
            ResetPower();
        }
        public Vector3 GetHitPos()
        {
            return this.laser_go.GetHitPos();
        }
        public void SetPower(int power, int power_tatol)
        {
            // Example: a power of 50 out of 100 gives 0.5 and a fill of 0.13 + 0.75 * 0.5 = 0.505.
            // The full-bar actions run only once, until ResetPower clears PowerFull.
            float f = (float)power / power_tatol;
            SetPowerFillAmount(f);
            if (f >= 1 && !PowerFull)
            {
                finalfull(0);
                PowerFull = true;
                powerSprite_fg.gameObject.SetActive(true);
                StartCoroutine(PlayFinalFire());
                release_coroutine = StartCoroutine(ReleasePower());
            }
        }
        /// <summary>
        /// 设置power数据
        /// </summary>
        /// <param name="power_data"></param>
        public void SetPowerData(PowerData power_data)
        {
            this.power_data.player_id = power_data.player_id;
            this.power_data.final_pos = MyMath.ConvertToUI(this.laser_go.GetHitPos());
            this.power_data.angle = power_data.angle;
            // These bounds are fixed here. Only player_id and angle come from the argument;
            // chair_id and guide_fish keep their old values.
            this.power_data.bounding_count = 12;
            this.power_data.bounding_radius = 40;
        }
        /// <summary>
        /// 设置fillAmount
        /// </summary>
        /// <param name="t"></param>
        private void SetPowerFillAmount(float t)
        {
            // Negative ratios leave the fill unchanged, and values above about 1.16 are capped at
            // 1.
            if (t < 0)
            {
                return;
            }
            float fillAmount = fillAmount_min + (fillAmount_max - fillAmount_min) * t;
            powerSprite.fillAmount = ((fillAmount >= 1) ? 1 : fillAmount);
        }
        public bool GetPowerFull()
        {
            return PowerFull;
        }
        public void ResetPower()
        {
            // Calls finalfull(1) to tell the owner that a shot or drain has ended, before the
            // flags are cleared.
            if (is_releasepower || is_fire)
            {
                finalfull(1);
            }
            isFinialFire = false;
            SetLaserState(false);
            this.PowerFull = false;
            is_fire = false;
            is_releasepower = false;
            powerSprite.fillAmount = fillAmount_min;
            powerSprite_fg.gameObject.SetActive(false);
            release_timer.TimerEnabled = false;
            if (release_coroutine != null)
            {
                StopCoroutine(release_coroutine);
                release_coroutine = null;
            }
        }
        public void BeginFire(float t, bool atonce_play)//时间，是否立刻播放特效
        {
            // Requests during the drain are ignored; otherwise firing needs either atonce_play or
            // the 1.5 s after full to have passed.
            if (is_releasepower)
            {
                return;
            }
            if (atonce_play || isFinialFire)
            {
                StopAnim();
                SetLaserState(true);
                is_fire = true;
                fire_time = t;
                clock = t;
                // Runs the hit callback at once; FinalHitTest then re-arms timer for the next hit
                // 0.5 s later.
                FinalHitTest();
            }
        }
        private IEnumerator PlayFinalFire()
        {
            yield return new WaitForSeconds(1.5f);
            isFinialFire = true;
        }

        private IEnumerator ReleasePower()
        {
            yield return new WaitForSeconds(18);
            // A shot begun within the 18 s cancels the drain; ResetPower also stops this
            // coroutine.
            if (!is_fire)
            {
                StopAnim();
                is_releasepower = true;
                release_timer.ResumeTimerEnabled();
            }
        }
        bool is_fire;
        float fire_time;
        float clock;
        MyTimer timer;
        public bool GetIsFire()
        {
            return is_fire;
        }
        void Update()
        {
            if (is_fire)
            {
                if (timer != null)
                {
                    timer.OnUpdate();
                }
                clock -= Time.deltaTime;
                // The ratio falls from 1 toward 0, and the shot ends when it reaches 0.13, so a 10
                // s shot stops after about 8.7 s.
                float f = clock / fire_time;
                SetPowerFillAmount(f);
                if (f <= fillAmount_min)//打完了
                {
                    ResetPower();
                    if (fun_release != null)
                    {
                        fun_release.Invoke();
                    }
                }
            }
            else if (is_releasepower)
            {
                if (release_timer != null)
                {
                    release_timer.OnUpdate();
                }
            }
        }
        private void SetLaserState(bool isActive)
        {
            if (isActive)
            {
                laser_go.SetParticleSystem(MagicLight.MagicMode.FinalPao);
            }
            laser_go.gameObject.SetActive(isActive);
        }
        private void StopAnim()
        {
            powerSprite_fg.gameObject.SetActive(false);
        }
        public void SetPowerGaugeState(bool isActive)
        {
            powergauge_manager.SetActive(isActive);
        }

        public class PowerData
        {
            public int chair_id;
            public string player_id;
            public Vector2 final_pos;
            public int bounding_count;
            public int bounding_radius;
            public int angle;
            [NonSerialized]
            public GuideType guide_fish;
        }

        /// <summary>
        /// Every hit receives the same shared power_data instance.
        /// </summary>
        private void FinalHitTest()
        {
            if (is_fire)
            {
                if (timer != null)
                {
                    timer.ResumeTimerEnabled();
                }
                if (fun != null)
                    fun(power_data);
            }
        }

        private void ReleasePowerAnim()
        {
            float f = powerSprite.fillAmount;
            // Each tick removes 0.05, so a bar at 0.88 needs 15 ticks to reach 0.13; ResetPower
            // then runs and the fill is set back to the minimum.
            f -= 0.05f;
            if (f <= fillAmount_min)//打完了
            {
                f = fillAmount_min;
                ResetPower();
                if (fun_release != null)
                {
                    fun_release.Invoke();
                }
            }
            else
            {
                release_timer.ResumeTimerEnabled();
            }
            // Cleared on every step, so if SetPower reaches full again during the drain, the
            // full-bar actions run again.
            this.PowerFull = false;
            powerSprite.fillAmount = f;
        }
    }
}
