/*
 * Drives one pooled fish object on screen. Init resets leftover state, loads the config's
 * multiplier, bounds and sprite frames, then adds a ring or badge for the item type. Each frame,
 * OnUpdate steps the movement action and the timers, and Render copies the action's position and
 * angle onto the transform and picks a sprite flip. Bullet, tap and final-fire hit tests compare
 * squared distances against a row of circles laid along the heading, plus extra config circles.
 * Awake must run before Init, because the reset stops the timers it creates; CatchFish sets DEAD,
 * and OnUpdate turns DEAD or a finished path into DESTROY.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.cmd_fish;
using com.brabenor.tool.timer;
using com.brabenor.fish.ui;
using com.brabenor.ui;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// A reused game object: every Init clears what the previous fish left behind, so any new
    /// per-fish field needs a reset in ResetInitFishData or Init.
    /// </summary>
    public class Fish:MonoBehaviour
    {
        /// <summary>
        /// Badge for the letter item types a to v; SetItemData draws it one depth above the fish
        /// sprite.
        /// </summary>
        [SerializeField]
        private UISprite item_coupon_;
        /// <summary>
        /// Spinning ring for item types "0", "1" and the CBT codes; it is drawn one depth below the
        /// fish, and its TweenRotation duration sets the spin period.
        /// </summary>
        [SerializeField]
        private UISprite item_circle_;
		/// <summary>
		/// Shown only when a FISH_24 or FISH_30 is caught; hidden again on the next reset.
		/// </summary>
		[SerializeField]
		private UISprite boss_dead_effect;
        /// <summary>
        /// Frame animation that gets its frame names and fps from SetFishSprite; it plays on Init
        /// and pauses on CatchFish.
        /// </summary>
        [SerializeField]
        private UISpriteAnimationExtend fish_Swimming;
        [SerializeField]
        private UISprite fish_sprite_;
        /// <summary>
        /// Plays "fish_dead" or "item_fish_dead" after a catch; OnUpdate holds DEAD until it stops
        /// playing, then moves to DESTROY.
        /// </summary>
        [SerializeField]
        private Animation dead_;
        /// <summary>
        /// Scratch transform that SecondaryHitTest moves to each extra circle's centre so it can
        /// read that centre's world position.
        /// </summary>
        [SerializeField]
        private Transform hittest_pos;
        [SerializeField]
        private UISprite miss;
        [SerializeField]
        private UISprite seckill;
		/// <summary>
		/// Tint that ColorChangeEnd restores on the sprite and the item parts.
		/// </summary>
		[SerializeField]
		private Color col_FFFFFFFF;
		/// <summary>
		/// Hit tint set by PlayRedAnim until color_timer calls ColorChangeEnd.
		/// </summary>
		[SerializeField]
		private Color col_FF5050FF;
        /// <summary>
        /// Gets the same tint and, for the item kinds, the same flip as the main sprite.
        /// </summary>
        public ItemFishData Itemfish_data;

        protected int mulriple_;//鱼倍率
        protected FishKind select_fish_kind_;//当前的鱼种
        protected FishKind fish_kind_;//鱼的类型
        /// <summary>
        /// BulletHitTest compares this string with a bullet's lock id, so a locked bullet can only
        /// hit the fish whose id matches.
        /// </summary>
        protected string fish_id_;//ID是一个32位唯一数据
        /// <summary>
        /// Cached hash of the id string; both init paths hash the string form, so equal ids give
        /// equal hashes.
        /// </summary>
        protected int fish_id_hash_;
        protected int tag_;
        /// <summary>
        /// Radius and count of the main chain of hit circles; ring item types replace both with the
        /// FISH_27 practise config values.
        /// </summary>
        protected float bounding_radius_;
        protected int bounding_count_;
        /// <summary>
        /// Source of position and heading: Render, the position and angle getters and every HitTest
        /// call read it, so it must be set before the first OnUpdate.
        /// </summary>
        protected MyActionInterval action_fish_;
        /// <summary>
        /// Extra hit circles with centres local to hittest_pos's parent; Init assigns the config's
        /// list here.
        /// </summary>
        protected List<com.brabenor.config.BoundingData> bounding_datas;
        /// <summary>
        /// Goes MOVE or CHAIN_LOCK, then DEAD, then DESTROY; hit tests only pass in MOVE.
        /// </summary>
        protected Status status_ = Status.MOVE;
        /// <summary>
        /// Stops the action stepping in MOVE; CHAIN_LOCK ignores it.
        /// </summary>
        protected bool pause_=false;

        private int conpon_;
        /// <summary>
        /// Room type from the config; PlayBossSound compares it with GameInfo.Mode values to pick
        /// the FISH_24 sound.
        /// </summary>
        private int mode_ = 0;
        /// <summary>
        /// Empty when the fish carries no item; it is set only when the matching sprite exists and,
        /// for a to i, the exchange switch is on.
        /// </summary>
        private string item_type_ = string.Empty;
        /// <summary>
        /// Set in Awake only if item_circle_ carries a TweenRotation; both stay at their defaults
        /// otherwise.
        /// </summary>
        private TweenRotation item_circle_anim;
        /// <summary>
        /// Default spin period, taken in Awake from the tween's own duration; CatchFish changes the
        /// duration to 2, and SetItemData restores this value on reuse.
        /// </summary>
        private float clrcl_default_speed = 5;

        private MyTimer color_timer;
        private MyTimer miss_timer;
        private MyTimer seckill_timer;
        /// <summary>
        /// Both boss timers call PlayBossSound: the 10 one is started by Init for boss kinds, and
        /// the 30 one is re-armed on every PlayBossSound call.
        /// </summary>
        private MyTimer boss_soundstart_timer;
        private MyTimer boss_shound_timer;
        /// <summary>
        /// Cached in Awake so that Render and HideArrowGuide don't fetch the transform each call.
        /// </summary>
        private Transform trans;

        [System.NonSerialized]
        public float probability = 0;

        private int dead_unattack_num = 0;//死亡不攻击数量（有些鱼死亡之后给一定时间不能被打，做为一个状态）
        private int curr_unattck_num = 0;
        [System.NonSerialized]
        public bool normal_fish;// 是否普通鱼 鱼阵
        [System.NonSerialized]
        public GuideType guide_fish = GuideType.None;
        /// <summary>
        /// Set by GuideCallBack; Render passes it the fish position raised 50 units with false, and
        /// HideArrowGuide passes true.
        /// </summary>
        public MovePositionCallBack move_callback;

        /// <summary>
        /// Runs once per object, before any Init, so the timers exist when ResetInitFishData stops
        /// them.
        /// </summary>
        private void Awake()
        {
            trans = this.transform;
            bounding_datas = new List<com.brabenor.config.BoundingData>();
            if (item_circle_)
            {
                // The spin period is captured here, before SetItemData or CatchFish change the
                // tween's duration.
                item_circle_anim = item_circle_.GetComponent<TweenRotation>();
                if (item_circle_anim)
                {
                    clrcl_default_speed = item_circle_anim.duration;
                }
            }

            color_timer = new MyTimer(ColorChangeEnd, 0.4f, MyTimer.TimerType.Normal);
            miss_timer = new MyTimer(MissAnimEnd, 0.4f);
            seckill_timer = new MyTimer(SeckillAnimEnd, 0.4f);
            boss_soundstart_timer = new MyTimer(PlayBossSound, 10);
            boss_shound_timer = new MyTimer(PlayBossSound, 30);
        }

        /// <summary>
        /// The six-argument Init of FishBoss and FishSuperBomb: the values Init takes from a config are given here.
        /// </summary>
        protected void InitWithoutConfig(FishKind fish_kind, int fish_id, int tag, float bounding_radius, int bounding_count, MyActionInterval action)
        {
            // Takes radius and count as arguments where Init reads them from a config.
            fish_kind_ = fish_kind;
            select_fish_kind_ = fish_kind;
            fish_id_ = fish_id.ToString();
            fish_id_hash_ = fish_id_.GetHashCode();
            tag_ = tag;
            bounding_radius_ = bounding_radius;
            bounding_count_ = bounding_count;
            action_fish_ = action;
            // Leaves probability, multiplier, extra circles, mode, pause and item decorations as
            // they were, so those keep their prior values.
            status_ = Status.MOVE;
        }

        /// <summary>
        /// Object pooling means the order matters: reset first, then copy the config, then set the
        /// sprite, item, hotspot and badges.
        /// </summary>
        public virtual void Init(FishKind fish_kind
                                 , string fish_id
                                 , int tag
                                 , MyActionInterval action
                                 , string item_type
                                 , com.brabenor.config.FishConfig fish_config
                                 , int depth
                                 , List<string> sprite_names
        )
        {

            // Clears the last fish's item ring, badges and boss timers, puts the object at (1800,
            // 1800) and restores the tint before the new values go in.
            ResetInitFishData();
            if (fish_Swimming)
            {
                fish_Swimming.Play();
            }

            probability = fish_config.probability;
            mulriple_ = fish_config.mulriple;
            fish_kind_ = fish_kind;
            fish_id_ = fish_id;
            fish_id_hash_ = fish_id.GetHashCode();
            tag_ = tag;
            bounding_radius_ = fish_config.bounding_radius;
            bounding_count_ = fish_config.bounding_count;
            bounding_datas = fish_config.bounding_datas;
            mode_ = fish_config.mode;
            action_fish_ = action;
            status_ = Status.MOVE;
            pause_ = false;
            select_fish_kind_ = fish_kind_;
            // Resets scale, since a reused object may have been scaled.
            this.transform.localScale = Vector3.one;
            // Only FISH_15 up to FISH_25 are renamed: with an item type the object takes the kind
            // name, and without one it takes its own hash as text.
            if (fish_kind >= FishKind.FISH_15 && fish_kind < FishKind.FISH_26)
            {
                if (!string.IsNullOrEmpty(item_type))
                {
                    this.gameObject.name = fish_kind.ToString();
                }
                else
                {
                    this.gameObject.name = this.gameObject.GetHashCode().ToString();
                }
            }

            // The sprite is set before SetItemData, which derives the ring and badge depths from
            // the same depth and may replace the config bounds just copied.
            SetFishSprite(fish_kind, fish_config, depth, sprite_names);
            SetItemData(item_type, fish_config, depth);
            SetHotSpot(fish_config);
            SetMissActive(false);
            SetSeckillActive(false);
            PlayActiveSound();
            // Only the two boss kinds start the 10 timer; its first call to PlayBossSound hands
            // over to the 30 timer.
            if (fish_kind == FishKind.FISH_24 || fish_kind == FishKind.FISH_30)
            {
                boss_soundstart_timer.TimerEnabled = true;
            }
        }

        /// <summary>
        /// Null or empty sprite_names leaves the previous sprite and animation frames as they were.
        /// </summary>
        private void SetFishSprite(FishKind fish_kind, com.brabenor.config.FishConfig fish_config, int depth, List<string> sprite_names)
        {
            fish_sprite_.gameObject.name = fish_kind.ToString();
            // FISH_27, 28, 29 and 33 keep the depth their prefab gives them.
            if (fish_kind != FishKind.FISH_27 && fish_kind != FishKind.FISH_28 && fish_kind != FishKind.FISH_29 && fish_kind != FishKind.FISH_33)
            {
                fish_sprite_.depth = depth;
            }

            if (sprite_names != null && sprite_names.Count > 0)
            {
                fish_sprite_.spriteName = sprite_names[0];
                // Resizes the sprite to the frame's own size; FISH_34 then gets 80% of the config
                // size, so 300 by 200 becomes 240 by 160.
                fish_sprite_.MakePixelPerfect();
                if (fish_kind == FishKind.FISH_34)
                {
                    fish_sprite_.width = (int)(fish_config.width * 0.8f);
                    fish_sprite_.height = (int)(fish_config.height * 0.8f);
                }

                if (fish_Swimming)
                {
                    fish_Swimming.framesPerSecond = fish_config.fps;
                    fish_Swimming.mSpriteNames = sprite_names;
                }
            }
        }

        /// <summary>
        /// These helpers do nothing when the serialized reference is not set.
        /// </summary>
        private void SetFishSpriteActive(bool active)
        {
            if (fish_sprite_)
            {
                fish_sprite_.gameObject.SetActive(active);
            }
        }

        private void SetItemCircleActive(bool active)
        {
            if (item_circle_)
            {
                item_circle_.gameObject.SetActive(active);
            }
        }
        private void SetItemCouponActive(bool active)
        {
            if (item_coupon_)
            {
                item_coupon_.gameObject.SetActive(active);
            }
        }

		private void SetBossEffectActive(bool active){
			if(boss_dead_effect){
				boss_dead_effect.gameObject.SetActive(active);
			}
		}

        private void SetMissActive(bool active)
        {
            if (miss)
            {
                miss.gameObject.SetActive(active);
            }
        }

        private void SetSeckillActive(bool active)
        {
            if (seckill)
            {
                seckill.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Unknown or empty codes match no case, so item_type_ stays empty from the reset and the
        /// fish counts as a plain fish.
        /// </summary>
        private void SetItemData(string item_type, com.brabenor.config.FishConfig fish_config, int depth)
        {
            com.brabenor.config.FishConfig temp_config = null;
            switch (item_type)
            {
                case "0":
                    // With no ring sprite, the code is not recorded and the bounds are kept, so
                    // the fish behaves as plain.
                    if (item_circle_)
                    {
                        item_type_ = item_type;
                        // Ring fish take the FISH_27 practise bounds whatever their own kind, so
                        // they are hit as if that size.
                        temp_config = com.brabenor.config.GameConfig.GetFishfig(FishKind.FISH_27, GameInfo.Mode.ROOM_TYPE_PRACTISE);
                        bounding_radius_ = temp_config.bounding_radius;
                        bounding_count_ = temp_config.bounding_count;
                        SetItemCircleActive(true);
                        SetItemCircle("yxjm-27");
                        item_circle_.depth = depth - 1;
                        if (item_circle_anim)
                        {
                            // Restores the spin period, because CatchFish may have left this tween
                            // at 2 on a previous use.
                            item_circle_anim.duration = clrcl_default_speed;
                        }
                    }
                    break;
                case "1":
                    if (item_circle_)
                    {
                        item_type_ = item_type;
                        temp_config = com.brabenor.config.GameConfig.GetFishfig(FishKind.FISH_27, GameInfo.Mode.ROOM_TYPE_PRACTISE);
                        bounding_radius_ = temp_config.bounding_radius;
                        bounding_count_ = temp_config.bounding_count;
                        SetItemCircleActive(true);
                        SetItemCircle("yxjm-34");
                        item_circle_.depth = depth - 1;
                        if (item_circle_anim)
                        {
                            item_circle_anim.duration = clrcl_default_speed;
                        }
                    }
                    break;
                case "a":
                case "b":
                case "c":
                case "d":
                case "e":
                case "f":
                case "g":
                case "h":
                case "i":
                    // Coupon badges need the exchange switch; with it off, "a" leaves item_type_
                    // empty, so IsCouponFish is false and no guide arrow shows.
                    if (item_coupon_ && GlobalObject.g_switch.exchange_switch)
                    {
                        item_type_ = item_type;
                        SetItemCouponActive(true);
                        item_coupon_.depth = depth + 1;
                        SetCoupon(item_type);
                    }
                    break;
                case "j":
                case "k":
                case "l":
                case "m":
                case "n":
                case "o":
                case "p":
                case "q":
                case "r":
                case "s":
                case "t":
                case "u":
                case "v":
                    // Festival badges need only the badge sprite to exist.
                    if (item_coupon_)
                    {
                        item_type_ = item_type;
                        SetItemCouponActive(true);
                        item_coupon_.depth = depth + 1;
                        SetFestival(item_type);
                    }
                    break;
                case "CBTj":
                case "CBTm":
                case "CBTs":
                case "CBTh":
                case "CBTt":
                    if (item_circle_)
                    {
                        item_type_ = item_type;
                        temp_config = com.brabenor.config.GameConfig.GetFishfig(FishKind.FISH_27, GameInfo.Mode.ROOM_TYPE_PRACTISE);
                        bounding_radius_ = temp_config.bounding_radius;
                        bounding_count_ = temp_config.bounding_count;
                        // CBTj keeps this default name; the other CBT codes pick their own.
                        string sprite_name = "zdjm_55";
                        if (item_type_.Equals("CBTm"))
                        {
                            sprite_name = "zdjm_53";
                        }
                        else if (item_type_.Equals("CBTs"))
                        {
                            sprite_name = "zdjm_56";
                        }
                        else if (item_type_.Equals("CBTh"))
                        {
                            sprite_name = "zdjm_54";
                        }
                        else if (item_type_.Equals("CBTt"))
                        {
                            sprite_name = "zdjm_52";
                        }
                        SetItemCircleActive(true);
                        SetItemCircle(sprite_name);
                        item_circle_.depth = depth - 1;
                        if (item_circle_anim)
                        {
                            item_circle_anim.duration = clrcl_default_speed;
                        }
                    }
                    break;
            }
        }

        // 箭头 改为 下标阵时为单引导方式 下标阵调用该接口实现
        public void GuideCallBack()
        {
            // Binds the arrow only when it is hidden, so the first coupon fish to call takes it
            // and later ones keep move_callback null while it shows.
            if (IsCouponFish())
            {
                ArrowGuide guide = GameScene.Instance.game_ui_.view_guide.GetGuide(ArrowGuideType.JiangJunYu);
                if (guide && guide.gameObject && !guide.gameObject.activeSelf)
                {
                    GameScene.Instance.game_ui_.view_guide.ShowGuide(ArrowGuideType.JiangJunYu);
                    move_callback = new MovePositionCallBack(guide.MoveCallBack);
                }
            }
        }

        // 箭头改为 下标阵时为单引导方式
        void HideArrowGuide(bool dead) 
        {
            // Only the fish holding the callback acts; the path's end passes dead false and
            // CatchFish passes true, which also records the guide flag.
            if (IsCouponFish() && move_callback != null)
            {
                if (GameGuideManager.Instance != null)
                {
                    GameGuideManager.Instance.TipActive(false);
                }
                
                move_callback(trans.localPosition, true);
                if (dead)
                {
                    GlobalUI.instance.SaveArrowGuidHasFlag(ArrowGuideType.JiangJunYu);
                }
            }
        }

        private bool IsCouponFish()
        {
            // Only a, b and c count, not d to i, though all nine show a coupon badge.
            switch (item_type_)
            {
                case "a":
                case "b":
                case "c":
                    return true;
            }
            return false;
        }

        private void SetItemCircle(string spritename)
        {
            // Skips the work when the ring already shows this sprite, which avoids setting the
            // name and resizing again.
            if (item_circle_ && !item_circle_.spriteName.Equals(spritename))
            {
                item_circle_.spriteName = spritename;
                item_circle_.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Offsets the sprite inside the fish root; the hit tests use the sprite's world position,
        /// so this offset also moves the hit circles.
        /// </summary>
        private void SetHotSpot(com.brabenor.config.FishConfig fish_config)
        {
            if (fish_config == null)
            {
                return;
            }
            Vector3 pos = Vector3.zero;
            pos.x = fish_config.hotspot.x;
            pos.y = fish_config.hotspot.y;
            fish_sprite_.transform.localPosition = pos;
        }

        private void ResetInitFishData()
        {
            item_type_ = string.Empty;
            // Stays at this point until the first Render writes the path position.
            this.transform.localPosition = new Vector3(1800, 1800, 0);
            this.transform.localEulerAngles = Vector3.zero;
            SetItemCircleActive(false);
			SetBossEffectActive(false);
            SetItemCouponActive(false);
			ColorChangeEnd();
            boss_soundstart_timer.StopTimer();
            boss_shound_timer.StopTimer();
            curr_unattck_num = 0;
            dead_unattack_num = 0;
            normal_fish = true;
            guide_fish = GuideType.None;
            move_callback = null;
        }

        /// <summary>
        /// Also the color_timer callback, so each hit tint returns to normal once that timer fires.
        /// </summary>
        private void ColorChangeEnd()
        {
            fish_sprite_.color = col_FFFFFFFF;
            Itemfish_data.SetItemFishsColor(col_FFFFFFFF);
        }

        private void MissAnimEnd()
        {
            // Turns the timer off so that MissEnabled, which checks this flag, can show the badge
            // again.
            miss_timer.TimerEnabled = false;
            SetMissActive(false);
        }

        private void SeckillAnimEnd()
        {
            seckill_timer.TimerEnabled = false;
            SetSeckillActive(false);
        }

        /// <summary>
        /// A code not listed leaves the badge's previous sprite.
        /// </summary>
        private void SetCoupon(string item_type)
        {
            switch (item_type)
            {
                case "a":
                    item_coupon_.spriteName = "yxjm-45";
                    break;
                case "b":
                    item_coupon_.spriteName = "yxjm-51";
                    break;
                case "c":
                    item_coupon_.spriteName = "yxjm-52";
                    break;
                case "d":
                    item_coupon_.spriteName = "yxjm-130";
                    break;
                case "e":
                    item_coupon_.spriteName = "yxjm-48";
                    break;
                case "f":
                    item_coupon_.spriteName = "yxjm-47";
                    break;
                case "g":
                    item_coupon_.spriteName = "yxjm-49";
                    break;
                case "h":
                    item_coupon_.spriteName = "yxjm-50";
                    break;
                case "i":
                    item_coupon_.spriteName = "yxjm-46";
                    break;
            }
        }
        private void SetFestival(string item_type)
        {
            switch (item_type)
            {
                case "j":
                    item_coupon_.spriteName = "yxjm-78";
                    break;
                case "k":
                    item_coupon_.spriteName = "yxjm-77";
                    break;
                case "l":
                    item_coupon_.spriteName = "yxjm-79";
                    break;
                case "m":
                    item_coupon_.spriteName = "yxjm-80";
                    break;
                case "n":
                    item_coupon_.spriteName = "yxjm-81";
                    break;
                case "o":
                    item_coupon_.spriteName = "yxjm-82";
                    break;
                case "p":
                    item_coupon_.spriteName = "yxjm-80";
                    break;
                case "q":
                    item_coupon_.spriteName = "yxjm-72";
                    break;
                case "r":
                    item_coupon_.spriteName = "yxjm-73";
                    break;
                case "s":
                    item_coupon_.spriteName = "yxjm-74";
                    break;
                case "t":
                    item_coupon_.spriteName = "yxjm-75";
                    break;
                case "u":
                    item_coupon_.spriteName = "yxjm-76";
                    break;
                case "v":
                    item_coupon_.spriteName = "yxjm-101";
                    break;
            }
        }

        /// <summary>
        /// Steps the movement first, then ticks the timers, so badges and tint run out even for
        /// fish with normal_fish false or already DEAD.
        /// </summary>
        public virtual void OnUpdate(float delta_time)
        {
            if (normal_fish)
            {
                if (status_ == Status.MOVE || status_ == Status.CHAIN_LOCK)
                {
                    // A chain-locked fish keeps moving while paused.
                    if (!pause_ || status_ == Status.CHAIN_LOCK)
                    {
                        action_fish_.Step(delta_time);
                    }
                    // Only MOVE ends when the path is done; a CHAIN_LOCK fish stays even after its
                    // action finishes.
                    if (action_fish_.IsDone() && status_ == Status.MOVE)
                    {
                        status_ = Status.DESTROY;
                        HideArrowGuide(false);
                    }
                }
                else if (status_ == Status.DEAD && !dead_.isPlaying)
                {
                    status_ = Status.DESTROY;
                }
            }
            if (color_timer != null)
            {
                color_timer.OnUpdate();
            }
            if (miss_timer != null)
            {
                miss_timer.OnUpdate();
            }
            if (seckill_timer != null)
            {
                seckill_timer.OnUpdate();
            }
            if (boss_soundstart_timer != null)
            {
                boss_soundstart_timer.OnUpdate();
            }
            if (boss_shound_timer != null)
            {
                boss_shound_timer.OnUpdate();
            }
        }

        /// <summary>
        /// Writes the fish's pose only in MOVE or CHAIN_LOCK, so a DEAD fish stays where it was
        /// caught while its animation plays.
        /// </summary>
        public virtual void Render()
        {
            if (normal_fish)
            {
                Vector2 pos = action_fish_.position();
                if (status_ == Status.MOVE || status_ == Status.CHAIN_LOCK)
                {
                    trans.localPosition = MyMath.ConvertToUI(pos);
                    // The action angle is fixed-point; FixToUnity converts it to Unity degrees.
                    float angle = MathFix.FixToUnity(action_fish_.angle());
                    trans.localEulerAngles = new Vector3(0, 0, angle);
                    if (fish_sprite_)
                    {
                        if (!SpecialFlip)
                        {
                            // Maps negative angles to 0 to 360, so -30 becomes 330.
                            float real_angle = 0;
                            if (angle < 0)
                            {
                                real_angle = 360 + angle;
                            }
                            else
                            {
                                real_angle = angle;
                            }
                            UIBasicSprite.Flip flip = UIBasicSprite.Flip.Nothing;
                            // Headings strictly between 90 and 270 would show the sprite upside
                            // down, so it flips vertically: 180 flips, 90 and 270 do not.
                            if (real_angle > 90 && real_angle < 270)
                            {
                                flip = UIBasicSprite.Flip.Vertically;
                                // Kinds 27, 28, 29 and 31 and up send the flip to Itemfish_data;
                                // in this branch only other kinds flip the main sprite.
                                if (fish_kind_ == FishKind.FISH_27
                                    || fish_kind_ == FishKind.FISH_28
                                    || fish_kind_ == FishKind.FISH_29
                                    || fish_kind_ >= FishKind.FISH_31)
                                {
                                    Itemfish_data.SetFlip(flip);
                                }
                                else if (fish_sprite_.flip != UIBasicSprite.Flip.Vertically)
                                {
                                    fish_sprite_.flip = flip;
                                }
                            }
                            else
                            {
                                if (fish_kind_ == FishKind.FISH_27
                                    || fish_kind_ == FishKind.FISH_28
                                    || fish_kind_ == FishKind.FISH_29
                                    || fish_kind_ >= FishKind.FISH_31)
                                {
                                    Itemfish_data.SetFlip(flip);
                                }
                                // Outside that range the main sprite goes back to no flip, and
                                // changes only when it differs.
                                if (fish_sprite_.flip != flip)
                                {
                                    fish_sprite_.flip = flip;
                                }
                            }
                        }
                    }
                    // 箭头改为 下标阵时为单引导方式
                    if (IsCouponFish())
                    {
                        if (move_callback != null)
                        {
                            Vector3 _pos = trans.localPosition;
                            // The guide arrow sits 50 units above the fish.
                            _pos.y += 50;
                            move_callback(_pos, false);
                        }
                    }
                }
            }
        }

        #region 特殊翻工处理
        private bool specialflip = false;
        /// <summary>
        /// When true, Render leaves the flip alone and SetFishFlipHorizontally decides it.
        /// </summary>
        public bool SpecialFlip
        {
            get
            {
                return specialflip;
            }
            set
            {
                specialflip = value;
            }
        }

        public void SetFishFlipHorizontally(bool horizontally)
        {
            // Ignored unless SpecialFlip is on, so it can't fight Render's flip.
            if (fish_sprite_ && SpecialFlip)
            {
                if (horizontally)
                {
                    fish_sprite_.flip = UIBasicSprite.Flip.Horizontally;
                }
                else
                {
                    fish_sprite_.flip = UIBasicSprite.Flip.Nothing;
                }
            }
        }
        #endregion

        public string item_type
        {
            get
            {
                return item_type_;
            }
        }

        public int mulriple
        {
            get
            {
                return mulriple_;
            }
        }
        public FishKind fish_kind
        {
            get
            {
                return fish_kind_;
            }
        }

        public string fish_id
        {
            get
            {
                return fish_id_;
            }
        }

        public int fish_id_hash
        {
            get
            {
                return fish_id_hash_;
            }
        }

        public int tag()
        {
            return tag_;
        }

        /// <summary>
        /// Read live from the action, so it is wrong until set_action_fish or Init supplies one.
        /// </summary>
        public Vector2 position
        {
            get
            {
                return action_fish_.position();
            }
        }

        public MyActionInterval action_fish()
        {
            return action_fish_;
        }

        public Status status
        {
            get
            {
                return status_;
            }
        }

        public void set_pause(bool pause)
        {
            pause_ = pause;
        }
        
        //总炸弹检测是否碰撞到鱼
        public bool FinalFireHitTest(powergauge.PowerData power_data)
        {
            // A fish hit only in MOVE, so dead or chain-locked fish are skipped.
            if (status_ != Status.MOVE)
            {
                return false;
            }

            float temp_bouding_radius = 0;
            if (power_data.bounding_count > 1)
            {
                // Lays power_data's circles along its angle, centred on final_pos: with count 3
                // and radius 20 the offsets are 40, 0 and -40, so the circles touch.
                temp_bouding_radius = (power_data.bounding_count - 1) * power_data.bounding_radius;
            }

            // The sprite's world position, in the parent's space, then converted to the UI space
            // that bullet and blast positions use.
            Vector2 fish_pos = MyMath.ConvertToUI(base.transform.parent.InverseTransformPoint(fish_sprite_.transform.position));
            Vector2 final_fire_pos = power_data.final_pos;
            float cental_distance = bounding_radius_ + power_data.bounding_radius;
            for (int i = 0; i < power_data.bounding_count; i++)
            {
                final_fire_pos.x = power_data.final_pos.x + temp_bouding_radius * MathFix.Cos(power_data.angle);
                final_fire_pos.y = power_data.final_pos.y + temp_bouding_radius * MathFix.Sin(power_data.angle);
                // Circles off screen are skipped, so an off-screen part of the blast hits nothing.
                if (MyMath.InsideScreen(final_fire_pos, 0))
                {
                    // The first circle to hit the main chain or an extra circle tints the fish and
                    // ends the test.
                    if (HitTest(fish_pos.x, fish_pos.y, final_fire_pos.x, final_fire_pos.y, cental_distance, bounding_count_, bounding_radius_)
                        || SecondaryHitTest(final_fire_pos, power_data.bounding_radius))
                    {
                        if (fish_sprite_)
                        {
                            PlayRedAnim();
                            return true;
                        }
                    }
                }
                temp_bouding_radius -= (power_data.bounding_radius + power_data.bounding_radius);
            }
            return false;
        }

        public void PlayRedAnim()
        {
            // Kinds 27 to 29 keep their main sprite color; only their item parts get the tint.
            if (fish_kind != FishKind.FISH_27 && fish_kind != FishKind.FISH_28 && fish_kind != FishKind.FISH_29) 
			{
				fish_sprite_.color = col_FF5050FF;
			}
			Itemfish_data.SetItemFishsColor(col_FF5050FF);
			// Restarts the timer whose callback, ColorChangeEnd, restores the tint.
			color_timer.ResumeTimerEnabled ();
        }

        public void MissEnabled()
        {
            // A miss while the badge shows does not restart its timer.
            if (miss_timer.TimerEnabled)
            {
                return;
            }
            SetMissActive(true);
            miss_timer.ResumeTimerEnabled();
        }

        public void SeckillEnabled()
        {
            if (seckill_timer.TimerEnabled)
            {
                return;
            }
            SetSeckillActive(true);
            seckill_timer.ResumeTimerEnabled();
        }
        public virtual bool BulletHitTest(Bullet bullet)
        {
            // An empty lock id hits any fish; any other id hits only the fish with that id.
            if (status_ != Status.MOVE || (bullet.lock_fish_id() != string.Empty && bullet.lock_fish_id() != fish_id_))
            {
                return false;
            }

            Vector2 bullet_pos = bullet.position();
            Vector2 fish_pos = MyMath.ConvertToUI(base.transform.parent.InverseTransformPoint(fish_sprite_.transform.position));
            // The fish circle and bullet circle overlap when the centres are closer than their
            // radii summed.
            float cental_distance = bounding_radius_ + bullet.bouding_radius();
            if (HitTest(fish_pos.x, fish_pos.y, bullet_pos.x, bullet_pos.y, cental_distance, bounding_count_, bounding_radius_))
            {
                return true;
            }

            return SecondaryHitTest(bullet_pos, bullet.bouding_radius());
        }

        public virtual bool MouseHitTest(float mx, float my)
        {
            if (status_ != Status.MOVE)
            {
                return false;
            }

            Vector2 mouse_pos = new Vector2(mx, my);
            Vector2 fish_pos = MyMath.ConvertToUI(base.transform.parent.InverseTransformPoint(fish_sprite_.transform.position));
            // A tap is a point, so only the fish's own radius counts, and SecondaryHitTest gets
            // radius 0.
            float cental_distance = bounding_radius_;

            if (HitTest(fish_pos.x, fish_pos.y, mouse_pos.x, mouse_pos.y, cental_distance, bounding_count_, bounding_radius_))
            {
                return true;
            }

            return SecondaryHitTest(mouse_pos, 0);
        }

        /// <summary>
        /// Moves hittest_pos as it goes, so that transform ends at the last circle it tested; no
        /// extra circles or no hittest_pos means no hit.
        /// </summary>
        private bool SecondaryHitTest(Vector2 bullet_pos, float bullet_bouding_radius)
        {
            if (hittest_pos)
            {
                foreach (var item in bounding_datas)
                {
                    hittest_pos.localPosition = new Vector3(item.center.x, item.center.y, 0);
                    Vector2 fish_pos = MyMath.ConvertToUI(base.transform.parent.InverseTransformPoint(hittest_pos.position));
                    float cental_distance = item.bounding_radius + bullet_bouding_radius;
                    if (HitTest(fish_pos.x, fish_pos.y, bullet_pos.x, bullet_pos.y, cental_distance, item.bounding_count, item.bounding_radius))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares squared distances to skip a square root; count 3, radius 30 and bullet radius
        /// 10 put centres at +60, 0 and -60 along the heading, and any within 40 hits.
        /// </summary>
        private bool HitTest(float px, float py, float bx, float by, float center_distance, int bounding_count, float bounding_radius)
        {
            float distance;
            float temp_bouding_radius = 0f;
            if (bounding_count > 1)
            {
                temp_bouding_radius = (bounding_count - 1) * bounding_radius;
            }
            float x, y;
            // Every chain, extra circles included, lines up with the fish's own heading from its
            // action.
            int angle = action_fish_.angle();
            float real_center_distance = center_distance * center_distance;
            // A count of 0 or less checks nothing and returns false; a count of 1 checks the fish
            // position alone.
            for (int i = 0; i < bounding_count; i++)
            {
                x = px + temp_bouding_radius * MathFix.Cos(angle);
                y = py + temp_bouding_radius * MathFix.Sin(angle);
                distance = MyMath.CalcDistanceSquare(bx, by, x, y);
                if (distance <= real_center_distance)
                {
                    return true;
                }
                temp_bouding_radius -= (bounding_radius + bounding_radius);
            }
            return false;
        }

        public virtual void CatchFish()
        {
            // DEAD first, so later hit tests fail at once and OnUpdate starts waiting for the
            // death animation.
            status_ = Status.DEAD;
            SetItemCouponActive(false);
            if (fish_Swimming)
            {
                fish_Swimming.Pause();
            }
            // Nothing here plays a death animation for non-normal fish, and OnUpdate never moves
            // them past DEAD; the FishStatus setter can.
            if (normal_fish)
            {
                if (item_type_ == "0" || item_type_ == "1" || item_type_ == "CBTj" || item_type_ == "CBTm" || item_type_ == "CBTs" || item_type_ == "CBTh" || item_type_ == "CBTt")
                {
                    if (item_circle_anim)
                    {
                        // Ring item fish spin with period 2 while their death animation plays.
                        item_circle_anim.duration = 2;
                    }
                    dead_.CrossFade("item_fish_dead");
                }
                else
                {
                    dead_.CrossFade("fish_dead");
                }
            }
			if (fish_kind_ == FishKind.FISH_24 || fish_kind_ == FishKind.FISH_30) {
				SetBossEffectActive(true);
			}
			PlayDeadSound ();
            HideArrowGuide(true);
        }

        public Status FishStatus
        {
            // Sets the status directly, without the checks OnUpdate and CatchFish make.
            set
            {
                status_ = value;
            }
        }

        public void ChainLock()
        {
            // Keeps the fish stepping while paused; a finished path does not destroy it.
            status_ = Status.CHAIN_LOCK;
        }

        public void SetColor(Color _color)
        {
            fish_sprite_.color = _color;
        }

        public void set_action_fish(MyActionInterval action)
        {
            action_fish_ = action;
        }

        public float fish_width
        {
            get
            {
                return fish_sprite_.width;
            }
        }

        public float fish_height
        {
            get
            {
                return fish_sprite_.height;
            }
        }

        /// <summary>
        /// Returns the action's raw fixed-point angle, not the Unity degrees Render works out.
        /// </summary>
        public float angle
        {
            get
            {
                return action_fish_.angle();
            }
        }

        public void set_tag(int tag)
        {
            tag_ = tag;
        }

        private void PlayActiveSound()
        {
            // A failed sound is logged, so it can't abort Init.
            try
            {
                switch (fish_kind)
                {
                    case FishKind.FISH_24:
						GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,  20);
                        break;
                    case FishKind.FISH_30:
						GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,  21);
                        break;
                }
            }
            catch (System.Exception e)
            {
                com.brabenor.tool.TestTool.Log("tag_fishManager", e.ToString());
            }
        }
        private void PlayBossSound()
        {
            try
            {
                switch (fish_kind)
                {
                    case FishKind.FISH_24:
                        // FISH_24 picks its sound by room type; any other mode plays nothing, but
                        // the timers still change.
                        if (mode_ == (int)GameInfo.Mode.ROOM_TYPE_PRACTISE)
                        {
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,  26);
                        }
                        else if (mode_ == (int)GameInfo.Mode.ROOM_TYPE_LOW)
                        {
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,  25);
                        }
                        else if (mode_ == (int)GameInfo.Mode.ROOM_TYPE_MIDDLE)
                        {
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,  24);
                        }
                        else if (mode_ == (int)GameInfo.Mode.ROOM_TYPE_HIGH)
                        {
                            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,  23);
                        }
                        break;
                    case FishKind.FISH_30:
						GlobalObject.instance.PlaySound(SoundGroupType. V2_Normal,  22);
                        break;
                }
                // Once the first call stops the 10 timer, each call re-arms the 30 timer, so the
                // boss sound keeps repeating until StopTimer.
                if (boss_soundstart_timer != null)
                {
                    boss_soundstart_timer.TimerEnabled = false;
                }

                if (boss_shound_timer != null)
                {
                    boss_shound_timer.ResumeTimerEnabled();
                }
            }
            catch (System.Exception e)
            {
                com.brabenor.tool.TestTool.Log("tag_fishManager", e.ToString());
            }
        }
        private void PlayDeadSound()
        {
            try
            {
                // Item "0" and "1" sounds take priority over the fish kind; CBT items fall through
                // to the kind switch.
                if (item_type_ == "0")
                {
					GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 11);
                }
                else if (item_type_ == "1")
                {
					GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 11);
                }
                else
                {
                    switch (fish_kind)
                    {
                        case FishKind.FISH_19:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 12);
                            break;
                        case FishKind.FISH_20:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 13);
                            break;
                        case FishKind.FISH_21:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 14);
                            break;
                        case FishKind.FISH_22:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 15);
                            break;
                        case FishKind.FISH_23:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 16);
                            break;
                        case FishKind.FISH_26:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 10);
                            break;
                        case FishKind.FISH_27:
                        case FishKind.FISH_28:
                        case FishKind.FISH_29:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 11);
                            break;
                        case FishKind.FISH_25:
							GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 9);
                            break;
			
                        case FishKind.FISH_24:
                        case FishKind.FISH_30:
                            {
                                // Stopping both timers ends the repeating boss sound when the boss
                                // dies.
                                boss_soundstart_timer.StopTimer();
                                boss_shound_timer.StopTimer();
								GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 17);
								GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 18);
                            }
                            break;
                    }
                }
            }
            catch (System.Exception e)
            {
                com.brabenor.tool.TestTool.Log("tag_fishManager", e.ToString());
            }
           
        }

        //不可攻击  ====公共的接口
        public void SetDeadUnAttackNum(int min,int max)
        {
            // Unity's integer Range excludes max, so (2, 5) gives 2, 3 or 4.
            dead_unattack_num = UnityEngine.Random.Range(min, max);
        }
        /// <summary>
        /// 不可攻击鱼增加个数
        /// </summary>
        /// <returns>返回是否可被攻击</returns>
        public bool AddUnAttackNum()
        {
            // Counts first, then compares: with 3, the calls return false, false, then true; with
            // the reset value 0 the first call returns true.
            curr_unattck_num++;
            if(curr_unattck_num >= dead_unattack_num)
                return true;
            return false;
        }
       
        public enum Status
        {
            MOVE = 0,
            CHAIN_LOCK,
            DEAD,
            DESTROY,
            /// <summary>
            /// ACTIVE and ALIVE are names for MOVE's value 0, so they compare equal to it.
            /// </summary>
            ACTIVE = MOVE, ALIVE = MOVE,
        }
    }
}
