/*
 * Runs a dialog in which five cards are dealt out from the change button, one card is picked and
 * turned into a reward, and rewards gather in a strip of icons. A ten-reward variant deals ten
 * rewards onto a grid and then moves them into the strip one at a time. Update runs a state
 * machine: the deal, collect, get and ten-reward states advance per-frame tweens, while
 * animation-event callbacks and outside calls switch the state. The view raises Event values
 * through CallEvent and is driven back through its public and internal methods, such as InitBouns,
 * OnGetSecret, ShowGetCard and OnGetSecretTen. Re-dealing, changing mode and the ten-reward deal
 * each begin with a collect phase, and OnCollectOver picks what follows from the collect state.
 */
using UnityEngine;
using System.Collections;
using com.brabenor.ui;
using System.Collections.Generic;
using com.brabenor.tool;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class MiracleCardUIView : BaseDialogUIView
    {
        /// <summary>
        /// Seconds between starting one card or reward and starting the next, during both dealing
        /// and collecting. deal_clock counts down from this value.
        /// </summary>
        const float deal_duration = 0.1f;
        /// <summary>
        /// Length of one card's or reward's fly-in or fly-out tween. Because it is longer than the
        /// 0.1 s spacing, several tweens run at once.
        /// </summary>
        const float deal_card_time = 0.3f;
        /// <summary>
        /// Length of each reward's move into the strip in the ten-reward flow. The single-reward
        /// move uses a fixed 0.5 s instead.
        /// </summary>
        const float get_ten_duration = 0.3f;
        /// <summary>
        /// Pause after the tenth reward has landed on the grid and before the rewards start moving
        /// into the strip.
        /// </summary>
        const float get_ten_wait_duration = 3f;

        [SerializeField]
        private MiracleCard prefab_card;
        [SerializeField]
        private MiracleCard prefab_card_f;
        [SerializeField]
        private Transform[] postion_cards;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private Animation anim;
        [SerializeField]
        private AnimEventCallback ae;
        [SerializeField]
        private AnimationClip ac_turn_all;

        [SerializeField]
        private Animation anim_get;
        [SerializeField]
        private AnimEventCallback ae_get;
        [SerializeField]
        private AnimationClip ac_get;

        [SerializeField]
        private GameObject go_overley;
        [SerializeField]
        private Transform transform_card_get;

        [SerializeField]
        private AnimationClip ac_card_turn;
        [SerializeField]
        private AnimationClip ac_card_disapear;
        /// <summary>
        /// Frame sprite names. The face frame comes from the gold or normal pair, and rarity S or R
        /// replaces it with the legend or rare frame while the colour stays gold or normal.
        /// </summary>
        [SerializeField]
        private string spritename_gold_back;
        [SerializeField]
        private string spritename_gold_forward;
        [SerializeField]
        private string spritename_normal_back;
        [SerializeField]
        private string spritename_normal_forward;
        [SerializeField]
        private string spritename_bouns_rare;
        [SerializeField]
        private string spritename_bouns_lengend;


        /// <summary>
        /// Its world position, stored in vec_deal, is the point that cards and rewards are dealt
        /// from and collected back to.
        /// </summary>
        [SerializeField]
        private GameObject btn_change;
        /// <summary>
        /// Shows the mode the button switches to. SetCardGold puts spname_normal here, and
        /// SetCardNormal puts spname_gold here.
        /// </summary>
        [SerializeField]
        private UISprite sprite_change;
        [SerializeField]
        private string spname_gold;
        [SerializeField]
        private string spname_normal;

        [SerializeField]
        private MiracleBouns prefab_bouns;
        [SerializeField]
        private Transform grid;
        /// <summary>
        /// Spacing between strip slots in the grid's local space. Slot n sits at grid_offset * n,
        /// and slot 0 holds the newest reward.
        /// </summary>
        [SerializeField]
        private Vector3 grid_offset;
        [SerializeField]
        private UIPlayAnimation anim_ctl;

        [SerializeField]
        private UILabel label_cost;
        [SerializeField]
        private UISprite sprite_cost;
        [SerializeField]
        private UILabel label_curr;

        [SerializeField]
        private GameObject[] go_golden;
        [SerializeField]
        private GameObject[] go_normal;

        [SerializeField]
        private AnimEventCallback ae_charactor;
        [SerializeField]
        private Animation anim_charactor;
        [SerializeField]
        private AnimationClip ac_charactor_move_in;
        [SerializeField]
        private AnimationClip ac_charactor_move_out;

        [SerializeField]
        private GameObject btn_ten;
        [SerializeField]
        private GameObject flow_of_light;
        /// <summary>
        /// The two corner points of the ten-reward layout, read by GetDealTenPostion.
        /// </summary>
        [SerializeField]
        private Transform[] postion_tens;
        /// <summary>
        /// Scale a reward takes once it sits in the strip.
        /// </summary>
        [SerializeField]
        private Vector3 vec_scale_get = new Vector3(0.42f,0.42f,1);

        [SerializeField]
        private UISprite sprite_hint;

        [SerializeField]
        private Color color_bouns_normal;
        [SerializeField]
        private Color color_bouns_gold;
        [SerializeField]
        private UISprite spr_tenbg;


        /// <summary>
        /// Five dealt cards, indexed like postion_cards. Only their transforms and faces change,
        /// and they are never destroyed.
        /// </summary>
        private MiracleCard[] cards;

        /// <summary>
        /// Deal, Collect* and DealTen advance tween_deal; Get and GetTen advance tween_move. Select
        /// and Change wait for outside calls, and GetTen_Wait waits on deal_clock.
        /// </summary>
        enum State {
            Start,
            Deal,
            Change,
            Select,
            Get,
            DealTen,
            GetTen_Wait,
            GetTen,
            Collect,
            CollectChange,
            CollectGetTen,
        }

        State state;

        /// <summary>
        /// Rewards currently being shown or moved: one for a single get, one per entry for the
        /// ten-reward flow. It is null once they are all in the strip.
        /// </summary>
        private MiracleBouns[] bouns_get;
        /// <summary>
        /// Ten tweens, one per reward in the ten-reward flow. The first five are reused for the
        /// five cards while dealing and collecting.
        /// </summary>
        private ITweenFunction[] tween_deal;
        /// <summary>
        /// The strip's rewards, oldest first. The oldest sits farthest from slot 0, at grid_offset
        /// * (Count - 1).
        /// </summary>
        private Queue<MiracleBouns> queue;
        /// <summary>
        /// Shared by the single get and the ten-reward move. is_in_move tells whether it is being
        /// advanced.
        /// </summary>
        private ITweenFunction tween_move;
        /// <summary>
        /// While dealing, the number of items already started, which is also the next index to
        /// start. While collecting, the next card index to shrink, counting down; it is -1 or lower
        /// once nothing is left.
        /// </summary>
        private int deal_index;
        /// <summary>
        /// Countdown in seconds until the next deal or collect step, or until the end of the
        /// GetTen_Wait pause.
        /// </summary>
        private float deal_clock;
        /// <summary>
        /// Index in bouns_get of the ten-flow reward that is moving now.
        /// </summary>
        private int bouns_get_index;

        /// <summary>
        /// Values raised through CallEvent. Refresh, Change, TurnAll, ShowGetReward, GetOver and
        /// GetTenOver mark steps of the animation sequence being reached.
        /// </summary>
        public enum Event {
            Refresh,
            SelectCard,
            Close,
            Change,
            TurnAll,
            TurnCardStart,
            TurnCardFace,
            SelectCardDisapear,
            GetOver,
            SelectTen,
            GetTenOver,
            ShowGetReward
        }

        /// <summary>
        /// Hooks up the animation callbacks, builds the cards and tweens, and caches the slot and
        /// deal positions. Every later method depends on this having run.
        /// </summary>
        public void Awake()
        {
            ae.Regist(this.OnAnimEvent);
            ae_get.Regist(this.OnAnimGetEvent);
            ae_charactor.Regist(this.OnCharactorEvent);
            tween_move = new ITweenFunction ();
            cards = new MiracleCard[postion_cards.Length];
            tween_deal = new ITweenFunction[10];
            for (int i = 0; i < tween_deal.Length; i++) {
                tween_deal[i] = new ITweenFunction ();
            }
            vec_cards = new Vector3[postion_cards.Length];
            for (int i = 0; i < cards.Length; i++ )
            {
                // Slots 0–2 get prefab_card and the rest get prefab_card_f. Both take
                // prefab_card's scale below.
                cards[i] = Instantiate(i < 3 ? prefab_card : prefab_card_f) as MiracleCard;
                cards[i].transform.parent = postion_cards[i];
                cards[i].transform.localPosition = Vector3.zero;
                cards[i].transform.localScale = prefab_card.transform.localScale;
                cards[i].Init(i, ac_card_turn, ac_card_disapear, this);
                vec_cards[i] = postion_cards[i].position;
            }

            // The world position of the change button, captured once. Deal and collect tweens lerp
            // between this point and each slot.
            vec_deal = btn_change.transform.position;

            UITool.RegistClickFun(btn_close, OnCloseClick);
            UITool.RegistClickFun(btn_change, OnChangeClick);
            UITool.RegistClickFun(btn_ten, OnTenClick);

            queue = new Queue<MiracleBouns>();

            
        }

        /// <summary>
        /// Events from the get animation. 3 raises TurnAll, 4 raises ShowGetReward, and 5 starts
        /// the strip shift that the Get state in Update then animates.
        /// </summary>
        private void OnAnimGetEvent(int obj)
        {
            switch (obj) {
                case 3: {
                        this.CallEvent<Event>(Event.TurnAll);
                        break;
                    }
                case 4: {
                        CallEvent<Event>(Event.ShowGetReward);
                        break;
                    }
                case 5: {
                        StartMoveOtherBouns();
                        break;
                    }
            }
        }

        private void OnTenClick(GameObject go)
        {
            this.CallEvent<Event>(Event.SelectTen);
        }

        /// <summary>
        /// Event 1 starts dealing from card 0. Event 2 plays the move-in clip and raises Change,
        /// which is how a mode change reaches a new deal.
        /// </summary>
        private void OnCharactorEvent(int obj)
        {
            switch (obj) {
                case 1: {
                        state = State.Deal;
                        deal_clock = deal_duration;
                        OnDealStart(0);
                        break;
                    }
                case 2: {
                        anim_charactor.clip = ac_charactor_move_in;
                        anim_charactor.Play();
                        this.CallEvent<Event>(Event.Change);
                        break;
                    }
            }
        }

        
        /// <summary>
        /// Starts one card's fly-in. Scale zero hides the card until Update lerps it. For example,
        /// OnDealStart(0) sets deal_index to 1, so Update animates card 0, and 0.1 s later Update
        /// calls OnDealStart(1).
        /// </summary>
        private void OnDealStart(int index)
        {   
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 33, false);
            cards[index].gameObject.SetActive(true);
            cards[index].transform.localScale = Vector3.zero;
            deal_index = index + 1;
            tween_deal[index].SetParam(0, 1, ITweenFunction.EaseType.easeOutBack, deal_card_time);
        }

        /// <summary>
        /// Starts one card's fly-out, stepping over the selected card, which has already
        /// disappeared. For example, with select_index 2, OnCollectStart(2) shrinks card 1 and sets
        /// deal_index to 0. The next step shrinks card 0 and leaves deal_index at -1, which stops
        /// the scheduling in Update.
        /// </summary>
        private void OnCollectStart(int index)
        {
            if (index == select_index) {
                index = index - 1;
            }

            deal_index = index - 1;
            if (index >= 0) {
                GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 33, false);
                tween_deal[index].SetParam(1, 0, ITweenFunction.EaseType.easeOutBack, deal_card_time);
            }
        }


        private void DestroyMiracleBouns(MiracleBouns t)
        {
            Destroy(t.gameObject);
        }

        private void ActiveMiracleBouns(MiracleBouns t)
        {
            
        }

        /// <summary>
        /// Five columns by rows. Index 7 gives column 2, so tt is 0.5 and x lies halfway between
        /// the corners, and row 1, so y is p2.y. Mathf.Lerp clamps t, so any index from 10 up stays
        /// on p2.y.
        /// </summary>
        public Vector3 GetDealTenPostion(int index)
        {
            Vector3 p1 = postion_tens[0].position;
            Vector3 p2 = postion_tens[1].position;


            float tt = index % 5 * 0.25f;
            float tt2 = index / 5 * 1;
            return new Vector3(Mathf.Lerp(p1.x, p2.x, tt), Mathf.Lerp(p1.y, p2.y, tt2), 0);
        }

        /// <summary>
        /// Advances the tweens of the current state every frame, then checks the back key. The
        /// state changes themselves happen in the On* helpers called from here.
        /// </summary>
        public void Update()
        {

            switch (state) {
                // Rewards spin and grow from the deal point to their grid spots, the same way
                // cards are dealt, but with ten items and tween indices 0–9.
                case State.DealTen: {
                        for (int i = 0; i < deal_index; i++) {
                            if (!tween_deal[i].IsOver()) {
                                float t = tween_deal[i].Update(Time.deltaTime);
                                bouns_get[i].transform.position = Vector3.Lerp(vec_deal, GetDealTenPostion(i), t);
                                bouns_get[i].transform.localScale = new Vector3(t, t, t);
                                bouns_get[i].transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(360, 0, t));
                            }
                            else {
                                // Reward 9 is the last one started, so its finished tween ends the
                                // deal and starts the wait.
                                if (i == 9) {
                                    OnDealBounsOver();
                                }
                            }
                        }

                        if (deal_index < 10) {
                            deal_clock -= Time.deltaTime;
                            if (deal_clock < 0) {
                                deal_clock = deal_duration;

                                OnDealBounsStart(deal_index);
                            }
                        }
                        break;
                    }
                // Once the pause runs out, the first reward starts its move into the strip.
                case State.GetTen_Wait: {
                        deal_clock -= Time.deltaTime;
                        if (deal_clock < 0) {
                            OnScrectTenGet(0);

                            state = State.GetTen;
                            is_in_move = true;
                        }
                        break;
                    }
                // Moves the ten rewards into the strip one at a time. Each step shifts the strip
                // out by one slot while the current reward slides to slot 0 and shrinks to the
                // strip scale.
                case State.GetTen: {
                        if (is_in_move) {
                            if (tween_move.IsOver()) {
                                
                                // The reward is already parented to the grid and sitting at slot
                                // 0, so enqueuing it at the tail makes it the newest entry.
                                queue.Enqueue(bouns_get[bouns_get_index]);

                                if (bouns_get_index + 1 >= bouns_get.Length) {
                                    is_in_move = false;

                                    this.CallEvent<Event>(Event.GetTenOver);

                                    bouns_get = null;
                                }
                                else {
                                    OnScrectTenGet(bouns_get_index + 1);
                                }
                            }
                            else {
                                Vector3 vec_center = vec_scale_get;

                                float t = tween_move.Update(Time.deltaTime);


                                MiracleBouns[] bonus = queue.ToArray();
                                int length = bonus.Length;
                                int jia = 1;
                                for (int i = 0; i < length; i++) {
                                    // With jia at 1, each existing entry moves out by one slot.
                                    // With 3 in the queue, entry 0 goes from 2 to 3 offsets and
                                    // entry 2 goes from 0 to 1, which frees slot 0.
                                    Vector3 vec_offset_end = grid_offset * (length - i - 1 + jia);
                                    Vector3 vec_offset_begin = grid_offset * (length - i - 1);
                                    queue.ToArray()[i].transform.localPosition = Vector3.Lerp(vec_offset_begin, vec_offset_end, t);
                                }

                                Vector3 vec_offset = grid_offset * 0;

                                // The grid spot is a world position while the reward is a child of
                                // grid, so the point is converted to grid space before the lerp.
                                Vector3 vec_pos_get = grid.InverseTransformPoint(GetDealTenPostion(bouns_get_index));
                                bouns_get[bouns_get_index].transform.localPosition = Vector3.Lerp(vec_pos_get, vec_offset, t);
                                bouns_get[bouns_get_index].transform.localScale = Vector3.Lerp(Vector3.one, vec_center, t);
                            }
                        }
                        break;
                    }
                // Runs only once animation event 5 has set is_in_move. It shifts the strip out by
                // one slot and then drops the got reward into slot 0.
                case State.Get: {
                        if (is_in_move) {
                            // Reparenting from transform_card_get to grid at zero places the
                            // reward at slot 0, which the shift has just emptied.
                            if (tween_move.IsOver()) {
                                is_in_move = false;

                                MiracleBouns bouns = bouns_get[0];
                                queue.Enqueue(bouns);
                                bouns.transform.parent = grid;
                                bouns.transform.localPosition = Vector3.zero;
                                bouns_get = null;
                            }
                            else {
                                float t = tween_move.Update(Time.deltaTime);
                                MiracleBouns[] bonus = queue.ToArray();
                                int length = bonus.Length;
                                // Entry i goes from slot length - i - 1 to slot length - i, so the
                                // oldest entry ends farthest out.
                                for (int i = 0; i < length; i++) {
                                    Vector3 vec_offset_end = grid_offset * (length - i);
                                    Vector3 vec_offset_begin = grid_offset * (length - i - 1);
                                    queue.ToArray()[i].transform.localPosition = Vector3.Lerp(vec_offset_begin, vec_offset_end, t);
                                }
                            }
                        }
                        break;
                    }
                case State.Collect:
                case State.CollectChange:
                case State.CollectGetTen: {
                        // Only cards above the clamped deal_index have started collecting. The
                        // loop walks from 4 down to them. Collection counts as finished when the
                        // lowest unselected card's tween reports over.
                        for (int i = 4; i > Mathf.Clamp(deal_index,-1,4); i--) {
                            if (!tween_deal[i].IsOver()) {
                                float t = tween_deal[i].Update(Time.deltaTime);
                                cards[i].transform.position = Vector3.Lerp(vec_deal, vec_cards[i], t);
                                cards[i].transform.localScale = new Vector3(t, t, t);
                                cards[i].transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(360, 0, t));
                            }
                            else {
                                // The lowest unselected card is the last one collected, so its
                                // finished tween ends the collect phase. When card 0 was the
                                // selected card it was never tweened, so card 1 ends it instead.
                                if (i == (select_index == 0 ? 1 : 0)) {
                                    OnCollectOver();
                                }
                            }
                        }

                        // Starts the next card's fly-out every deal_duration, until OnCollectStart
                        // drops deal_index below zero.
                        if (deal_index >= 0) {
                            deal_clock -= Time.deltaTime;
                            if (deal_clock < 0) {
                                deal_clock = deal_duration;

                                OnCollectStart(deal_index);
                            }
                        }
                        break;
                    }
                // Cards spin and grow from the deal point to their slots. Only the first
                // deal_index cards have started.
                case State.Deal: {
                        for (int i = 0; i < deal_index; i++ ) {
                            if (!tween_deal[i].IsOver()) {
                                float t = tween_deal[i].Update(Time.deltaTime);
                                cards[i].transform.position = Vector3.Lerp(vec_deal, vec_cards[i], t);
                                cards[i].transform.localScale = new Vector3(t, t, t);
                                cards[i].transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(360, 0, t));
                            }
                            else {
                                // Card 4 is the last one dealt, so its finished tween ends the
                                // deal. OnDealOver leaves Deal, so it runs once.
                                if (i == 4) {
                                    OnDealOver();
                                }
                            }
                        }

                        if (deal_index < 5) {
                            deal_clock -= Time.deltaTime;
                            if (deal_clock < 0) {
                                deal_clock = deal_duration;

                                OnDealStart(deal_index);
                            }
                        }
                        break;
                    }
                case State.Change: {

                        break;
                    }
            }


            // The back key closes the dialog in every state.
            if (GamePadUtils.IsBackKeyDown()) {
                this.OnDismiss();
            }
        }

        /// <summary>
        /// Sets which ten-flow reward moves next and restarts the shared move tween for it.
        /// </summary>
        private void OnScrectTenGet(int p)
        {
            bouns_get_index = p;

            tween_move.SetParam(0, 1, ITweenFunction.EaseType.EaseOutExpo, get_ten_duration);
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 35, false);
        }

        /// <summary>
        /// The pause of get_ten_wait_duration seconds before the ten rewards move into the strip.
        /// </summary>
        private void OnDealBounsOver()
        {
            state = State.GetTen_Wait;
            deal_clock = get_ten_wait_duration;
        }

        /// <summary>
        /// Chooses what follows a collect phase: a plain collect re-deals after raising Refresh, a
        /// change plays the character move-out and waits in Change, and a ten-reward get starts
        /// dealing rewards.
        /// </summary>
        private void OnCollectOver()
        {
            if (state == State.Collect) {
                deal_clock = deal_duration;
                state = State.Deal;

                this.CallEvent<Event>(Event.Refresh);


                OnDealStart(0);
            }
            else if (state == State.CollectChange) {
                state = State.Change;

                anim_charactor.clip = ac_charactor_move_out;
                anim_charactor.Play();
            }
            else if (state == State.CollectGetTen) {
                state = State.DealTen;
                deal_clock = deal_duration;
                OnDealBounsStart(0);
            }
        }

        /// <summary>
        /// New reward under grid at world origin with the prefab's scale. Every caller repositions
        /// it afterwards.
        /// </summary>
        private MiracleBouns CreateMiracleBouns()
        {
            MiracleBouns t = Instantiate(prefab_bouns) as MiracleBouns;
            t.transform.parent = grid;
            t.transform.position = Vector3.zero;
            t.transform.localScale = prefab_bouns.transform.localScale;


            return t;
        }

        /// <summary>
        /// Sends the analytics event only when the button shows spname_gold, which SetCardNormal
        /// sets, so it fires on switches into gold mode.
        /// </summary>
        private void OnChangeClick(GameObject go)
        {
            if (sprite_change.spriteName.Equals(spname_gold)) {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Miraclecard_Gold);
            }
            ChangeStart();
        }

        /// <summary>
        /// Covers the board, then collects all cards starting from card 4. OnCollectOver then plays
        /// the character move-out.
        /// </summary>
        public void ChangeStart()
        {
            ShowOverlay(true);

            state = State.CollectChange;
            deal_clock = deal_duration;
            OnCollectStart(4);
        }

        void Start()
        {

        }
        private void OnCloseClick(GameObject go)
        {
            this.CallEvent<Event>(Event.Close);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }


        /// <summary>
        /// Card-board animation events: 1 raises TurnCardStart and 2 raises GetOver.
        /// </summary>
        private void OnAnimEvent(int obj)
        {
            switch (obj) {
                case 1: {
                        this.CallEvent<Event>(Event.TurnCardStart);
                        break;
                    }
                case 2: {
                        this.CallEvent<Event>(Event.GetOver);
                        break;
                    }
            }
        }

        /// <summary>
        /// True while tween_move is being advanced by the Get or GetTen state.
        /// </summary>
        bool is_in_move;
        /// <summary>
        /// Starts the 0.5 s strip shift for a single get, fired by animation event 5.
        /// </summary>
        private void StartMoveOtherBouns()
        {
            is_in_move = true;
            tween_move.SetParam(0, 1, ITweenFunction.EaseType.EaseOutExpo, 0.5f);

            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 35, false);
        }

        public void OnCardSelect(int select_index)
        {
            this.CallEvent<Event>(Event.SelectCard, select_index);
        }

        internal void OnDisappearOver()
        {
            this.CallEvent<Event>(Event.SelectCardDisapear);
        }

        /// <summary>
        /// Also clears the navigation pause flag, which ShowOverlay does not reset while the
        /// overlay is shown.
        /// </summary>
        public override void OnDismiss()
        {
            base.OnDismiss();
            FocusableKeyNavigation.isNeedPause = false;
        }

        /// <summary>
        /// Shows a single got reward in the pickup spot and plays its animation. The reward sits in
        /// bouns_get[0] until the Get state moves it into the strip.
        /// </summary>
        public void ShowGetCard(MiracleCardUIController.DataMiracle miracle, bool gold)
        {
            bouns_get = new MiracleBouns[1];
            string sp;
            Color color;
            if (gold) {
                sp = spritename_gold_forward;
                color = color_bouns_gold;
            }
            else {
                sp = spritename_normal_forward;
                color = color_bouns_normal;
            }
            // Rarity replaces only the frame sprite; the colour stays the gold or normal one.
            // Rarity S also plays an extra sound.
            if (miracle.raity == PayloadMiracleCardDeal.Raity.S) {
                sp = spritename_bouns_lengend;
                GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 36, false);
            }
            else if (miracle.raity == PayloadMiracleCardDeal.Raity.R){
                sp = spritename_bouns_rare;
            }

            // At 11 or more, the oldest strip entry is recycled instead of making a new one, which
            // keeps a strip of 11 from growing.
            if (queue.Count >= 11) {
                bouns_get[0] = queue.Dequeue();
            }
            else {
                bouns_get[0] = CreateMiracleBouns();
            }

            bouns_get[0].gameObject.SetActive(true);
            // Parented to the pickup spot for the animation. The Get state moves it back under
            // grid once the shift ends.
            bouns_get[0].transform.parent = transform_card_get;
            bouns_get[0].transform.localPosition = Vector3.zero;
            bouns_get[0].transform.localScale = Vector3.one;
            DataBouns bouns = miracle.bouns;
            if (!IsChipCard(bouns)) {
                bouns_get[0].TurnFace(GetShowKey(bouns), GetRealKey(bouns), bouns.GetNumber(), sp, bouns.GetShowType() != bouns.GetRealType(), color);
            }
            else {
                bouns_get[0].TurnFaceChip(GetChipIcon(bouns), GetChipRare(miracle.raity), bouns.GetNumber(), sp, color);
            }
            bouns_get[0].SetBouns(miracle);

            anim_get.clip = ac_get;
            anim_get.Play();
            
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 34, false);
        }

        /// <summary>
        /// Chip icons are named from the real type, so "p1" becomes "knapsack_icon_p1".
        /// </summary>
        private string GetChipIcon(DataBouns bouns)
        {
            string key = bouns.GetRealType();
            return "knapsack_icon_"+key;
        }
        /// <summary>
        /// Chip frame for each rarity. Any other value gives an empty sprite name.
        /// </summary>
        private string GetChipRare(PayloadMiracleCardDeal.Raity raity)
        {
            switch (raity) {
                case PayloadMiracleCardDeal.Raity.S: {
                        return "knapsack_chip_legend";
                    }
                case PayloadMiracleCardDeal.Raity.R: {
                        return "knapsack_chip_rare";
                    }
                case PayloadMiracleCardDeal.Raity.N : {
                        return "knapsack_chip_normal";
                    }
                default: {
                        return string.Empty;
                    }
            }
        }
        /// <summary>
        /// The result is only the count as text; p1 has no effect on it.
        /// </summary>
        private string GetBounsText(string p1, int p2)
        {
            return p2+"";
        }

        /// <summary>
        /// The Unity null check skips this when no change sprite is assigned.
        /// </summary>
        internal void CardChangeActive(bool active)
        {
            if (sprite_change) {
                sprite_change.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Switches the board to gold mode: gold card backs, gold-only objects shown, diamond cost.
        /// The change button shows the normal sprite because it offers the way back.
        /// </summary>
        internal void SetCardGold(int p, int cost)
        {

            sprite_change.spriteName = spname_normal;
            for (int i = 0; i < cards.Length; i++ ) {
                cards[i].ShowBackground(spritename_gold_back);
            }
            for (int i = 0; i < go_golden.Length; i++) {
                go_golden[i].SetActive(true);
            }

            for (int i = 0; i < go_normal.Length; i++) {
                go_normal[i].SetActive(false);
            }

            label_curr.text = p.ToString();
            label_cost.text = string.Format(GlobalUI.instance.GetText("Miracle_Cost_Diamond"),cost);
            AtlasDictionary.SetSprite(sprite_cost, "icon_diamond_miracle");


        }

        /// <summary>
        /// Mirror of SetCardGold for normal mode, with coupon cost and the gold sprite on the
        /// change button.
        /// </summary>
        internal void SetCardNormal(int p, int cost)
        {
            sprite_change.spriteName = spname_gold;
            for (int i = 0; i < cards.Length; i++) {
                cards[i].ShowBackground(spritename_normal_back);
            }

            for (int i = 0; i < go_golden.Length; i++) {
                go_golden[i].SetActive(false);
            }

            for (int i = 0; i < go_normal.Length; i++) {
                go_normal[i].SetActive(true);
            }

            label_curr.text = p.ToString();
            label_cost.text = string.Format(GlobalUI.instance.GetText("Miracle_Cost_Coupon"), cost);
            AtlasDictionary.SetSprite(sprite_cost, "icon_coupon_miracle");


        }

        /// <summary>
        /// Records the picked card and enters Get. The card's disappear animation runs, and
        /// select_index makes later collects step over that card.
        /// </summary>
        internal void OnGetSecret(int select_index)
        {
            this.select_index = select_index;
            state = State.Get;
            

            cards[select_index].TurnDisapear();
        }

        internal void TurnFaceStart(int turn_back_index)
        {   
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 33, false);
            cards[turn_back_index].TurnFaceStart();
        }

        /// <summary>
        /// Puts a reward face on a dealt card, with the frame chosen as in ShowGetCard. Chip
        /// rewards use the chip face instead.
        /// </summary>
        internal void TurnFace(int turn_back_index, DataBouns bouns, bool gold, PayloadMiracleCardDeal.Raity raity)
        {
            string sprite;
            Color color;
            if (gold) {
                sprite = spritename_gold_forward;
                color = color_bouns_gold;
            }
            else {
                sprite = spritename_normal_forward;
                color = color_bouns_normal;
            }
            if (raity == PayloadMiracleCardDeal.Raity.S) {
                sprite = spritename_bouns_lengend;
            }
            else if (raity == PayloadMiracleCardDeal.Raity.R) {
                sprite = spritename_bouns_rare;
            }
            
            if (!IsChipCard(bouns)) {
                cards[turn_back_index].TurnFace(GetShowKey(bouns), GetRealKey(bouns), bouns.GetNumber(), sprite, false, bouns.GetShowType() != bouns.GetRealType(), color);
            }
            else {
                cards[turn_back_index].TurnFaceChip(GetChipIcon(bouns), GetChipRare(raity), bouns.GetNumber(), sprite, false, color);
            }
        }

        /// <summary>
        /// Show type mapped through TransformKey; GetRealKey below uses the real type and
        /// TransformRealKey.
        /// </summary>
        public string GetShowKey(DataBouns bouns)
        {
            string key = bouns.GetShowType();
            return TransformKey(key);
        }
        public string GetRealKey(DataBouns bouns)
        {
            string key = bouns.GetRealType();
            return TransformRealKey(key);
        }

        /// <summary>
        /// Maps a real reward type to an icon sprite name. "p1"–"p7" become "turret_p1" to
        /// "turret_p7", and unknown keys pass through unchanged.
        /// </summary>
        private string TransformRealKey(string key)
        {
            switch (key) {
                case "rmb": {
                        return "icon_diamond";
                    }
                case "coupon": {
                        return "icon_coupon_s";
                    }
                case "money": {
                        return "icon_coin";
                    }
                case "p1": {
                        return "turret_" + key;
                    }
                case "p2": {
                        return "turret_" + key;
                    }
                case "p3": {
                        return "turret_" + key;
                    }
                case "p4": {
                        return "turret_" + key;
                    }
                case "p5": {
                        return "turret_" + key;
                    }
                case "p6": {
                        return "turret_" + key;
                    }
                case "p7": {
                        return "turret_" + key;
                    }
                default: {
                        return key;
                    }
            }
        }
        /// <summary>
        /// Same mapping as TransformRealKey, except the three currency types map to text keys
        /// instead of icon names.
        /// </summary>
        private string TransformKey(string key)
        {
            switch (key) {
                case "rmb": {
                        return "Miracle_Diamond";
                    }
                case "coupon": {
                        return "Miracle_Coupon";
                    }
                case "money": {
                        return "Miracle_Money";
                    }
                case "p1": {
                        return "turret_" + key;
                    }
                case "p2": {
                        return "turret_" + key;
                    }
                case "p3": {
                        return "turret_" + key;
                    }
                case "p4": {
                        return "turret_" + key;
                    }
                case "p5": {
                        return "turret_" + key;
                    }
                case "p6": {
                        return "turret_" + key;
                    }
                case "p7": {
                        return "turret_" + key;
                    }
                default: {
                        return key;
                    }
            }
        }

        /// <summary>
        /// Uncovers the board and waits for a pick, with no card selected yet.
        /// </summary>
        private void OnDealOver()
        {
            ShowOverlay(false);

            state = State.Select;
            select_index = -1;
        }

        internal void OnTurnFace(int index)
        {
            this.CallEvent<Event>(Event.TurnCardFace, index);
        }

        /// <summary>
        /// Plays the clip that turns the whole board over.
        /// </summary>
        internal void TurnAll()
        {
            anim.clip = ac_turn_all;
            anim.Play();
        }

        /// <summary>
        /// Moves bouns_get[index] into the strip at slot 0 with no animation. The data argument has
        /// no effect.
        /// </summary>
        public void AddBouns(MiracleCardUIController.DataMiracle bouns, int index)
        {
            MiracleBouns t = bouns_get[index];

            queue.Enqueue(t);

            t.transform.parent = grid;
            t.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Index of the picked card, or -1 when none has been picked.
        /// </summary>
        private int select_index;
        /// <summary>
        /// Rebuilds the strip from data and restarts the board: cards are hidden, and the character
        /// move-in plays, whose event 1 starts the deal.
        /// </summary>
        public void InitBouns(MiracleCardUIController.DataMiracle[] bouns)
        {
            select_index = -1;
            state = State.Start;

            ShowOverlay(true);

            // Rewards still in flight are returned hidden to the pool first, so they can be reused
            // below.
            if (bouns_get != null) {

                for (int i = 0; i < bouns_get.Length; i++) {
                    if (!queue.Contains(bouns_get[i])) {
                        queue.Enqueue(bouns_get[i]);
                        bouns_get[i].gameObject.SetActive(false);
                    }
                }

                bouns_get = null;
            }


            // Existing reward objects are reused in order, new ones are created if there are too
            // few, and any left over are destroyed.
            MiracleBouns[] array_bouns = queue.ToArray();
            queue.Clear();
            int length = bouns.Length;

            for (int i = 0; i < bouns.Length; i++) {
                MiracleBouns t;
                if (i >= array_bouns.Length) {
                    t = CreateMiracleBouns();
                }
                else {
                    t = array_bouns[i];
                }

                t.gameObject.SetActive(true);
                string sprite;
                Color color;
                if (bouns[i].type == MiracleCardUIController.CardType.Gold) {
                    sprite = spritename_gold_forward;
                    color = color_bouns_gold;
                }
                else {
                    sprite = spritename_normal_forward;
                    color = color_bouns_normal;
                }
                if (bouns[i].raity == PayloadMiracleCardDeal.Raity.S) {
                    sprite = spritename_bouns_lengend;
                }
                else if (bouns[i].raity == PayloadMiracleCardDeal.Raity.R) {
                    sprite = spritename_bouns_rare;
                }
                DataBouns b = bouns[i].bouns;

                if (!IsChipCard(b)) {
                    t.TurnFace(GetShowKey(b), GetRealKey(b), b.GetNumber(), sprite, b.GetShowType() != b.GetRealType(), color);
                }
                else {
                    t.TurnFaceChip(GetChipIcon(b), GetChipRare(bouns[i].raity), b.GetNumber(), sprite, color);
                }
                // The last data entry lands in slot 0, so the data is treated as oldest first.
                t.transform.localPosition = grid_offset * (length - i - 1);
                t.transform.localScale = vec_scale_get;
                queue.Enqueue(t);
            }

            for (int i = bouns.Length; i < array_bouns.Length; i++) {
                Destroy(array_bouns[i].gameObject);
            }

            for (int i = 0; i < cards.Length; i++ ) {
                cards[i].gameObject.SetActive(false);
            }

            anim_ctl.Play(true, false);

            anim_charactor.clip = ac_charactor_move_in;
            anim_charactor.Play();
        }
        private Vector3[] vec_cards;

        internal void UpdateCurr(int p)
        {
            label_curr.text = p.ToString();
        }
        private Vector3 vec_deal;
        /// <summary>
        /// Collects every card and then re-deals after raising Refresh.
        /// </summary>
        internal void RefreshCard()
        {   
            state = State.Collect;
            deal_clock = deal_duration;
            OnCollectStart(4);
        }

        /// <summary>
        /// Deals straight away from card 0, with no collect phase first.
        /// </summary>
        internal void RefreshCardTen()
        {
            state = State.Deal;
            deal_clock = deal_duration;
            OnDealStart(0);
        }

        internal void resetFocusBg()
        {
            UICamera.hoveredObject = btn_ten;
        }

        /// <summary>
        /// Covers the board and collects the cards. Meanwhile it builds one reward per entry,
        /// hidden at the deal point with scale zero until DealTen grows them.
        /// </summary>
        internal void OnGetSecretTen(MiracleCardUIController.DataMiracle[] bouns)
        {
            ShowOverlay(true);



            state = State.CollectGetTen;
            
            deal_clock = deal_duration;
            OnCollectStart(4);



            bouns_get = new MiracleBouns[bouns.Length];
            for (int i = 0; i < bouns_get.Length; i++) {
                string sprite;
                Color color;
                if (bouns[i].type == MiracleCardUIController.CardType.Gold) {
                    sprite = spritename_gold_forward;
                    color = color_bouns_gold;
                }
                else {
                    sprite = spritename_normal_forward;
                    color = color_bouns_normal;
                }

                if (bouns[i].raity == PayloadMiracleCardDeal.Raity.S) {
                    sprite = spritename_bouns_lengend;
                }
                else if (bouns[i].raity == PayloadMiracleCardDeal.Raity.R) {
                    sprite = spritename_bouns_rare;
                }
                // Recycles the oldest strip entry only while the strip holds 11 or more. After
                // that the rewards are new, so ten gets grow the strip.
                if (queue.Count >= 11) {
                    bouns_get[i] = queue.Dequeue();
                }
                else {
                    bouns_get[i] = CreateMiracleBouns();
                }

                bouns_get[i].gameObject.SetActive(true);
                bouns_get[i].transform.parent = grid;
                // The world position is set after parenting, so the reward starts exactly at the
                // deal point.
                bouns_get[i].transform.position = vec_deal;
                bouns_get[i].transform.localScale = Vector3.zero;
                DataBouns b = bouns[i].bouns;
                if (!IsChipCard(b)) {
                    bouns_get[i].TurnFace(GetShowKey(b), GetRealKey(b), b.GetNumber(), sprite, b.GetShowType() != b.GetRealType(), color);
                }
                else {
                    bouns_get[i].TurnFaceChip(GetChipIcon(b), GetChipRare(bouns[i].raity), b.GetNumber(), sprite, color );
                }
                bouns_get[i].SetBouns(bouns[i]);
            }
        }

        /// <summary>
        /// Chip rewards are the ones whose show type is exactly "S".
        /// </summary>
        public bool IsChipCard(DataBouns b)
        {
            return b.GetShowType() == "S";
        }

        /// <summary>
        /// Starts one reward's fly-in, with an extra sound for rarity S. deal_index then tells the
        /// DealTen state how many rewards to animate.
        /// </summary>
        private void OnDealBounsStart(int index)
        {
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 33, false);
            bouns_get[index].gameObject.SetActive(true);
            bouns_get[index].transform.localScale = Vector3.zero;
            
            var miracle = bouns_get[index].dataMiracle;
            if (miracle.raity == PayloadMiracleCardDeal.Raity.S) {
                GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 36, false);
            }

            tween_deal[index].SetParam(0f, 1f, ITweenFunction.EaseType.easeOutBack, deal_card_time);

            deal_index = index + 1;
        }

        /// <summary>
        /// Acts on bouns_get[0], so it works only while a single got reward is pending, between
        /// ShowGetCard and the end of the Get shift.
        /// </summary>
        internal void ShowGetAward(bool p)
        {
            bouns_get[0].ShowAward(p, p);
        }

        /// <summary>
        /// true covers the board during animations and disables the ten button. false uncovers it,
        /// plays a sound and rebuilds gamepad navigation.
        /// </summary>
        internal void ShowOverlay(bool p)
        {
            spr_tenbg.gameObject.SetActive(!p);
            UITool.SetButtonState(btn_ten, !p);
            go_overley.SetActive (p);
            sprite_hint.gameObject.SetActive(!p);
            if (flow_of_light) {
                flow_of_light.SetActive(!p);
            }
            if (!p) {
                GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 32, false);
            }
            if (!p) {
                // Navigation grid: cards 0–2 form the top row and cards 3–4 the bottom row, with
                // the change button on the left and the ten button on the right. Links at an edge
                // point back at the card itself, so focus stays put.
                FocusableKeyNavigation fkn_ten = btn_ten.GetComponent<FocusableKeyNavigation>();
                fkn_ten.onLeft = cards[4].gameObject;

                FocusableKeyNavigation fkn_change = btn_change.GetComponent<FocusableKeyNavigation>();
                fkn_change.onRight = cards[0].gameObject;

                FocusableKeyNavigation fknfmc0 = cards[0].gameObject.GetComponent<FocusableKeyNavigation>();
                fknfmc0.onLeft = btn_change;
                fknfmc0.onRight = cards[1].gameObject;
                fknfmc0.onUp = cards[0].gameObject;
                fknfmc0.onDown = cards[3].gameObject;

                FocusableKeyNavigation fknfmc1 = cards[1].gameObject.GetComponent<FocusableKeyNavigation>();

                fknfmc1.onLeft = cards[0].gameObject;
                fknfmc1.onRight = cards[2].gameObject;
                fknfmc1.onUp = cards[1].gameObject;
                fknfmc1.onDown = cards[3].gameObject;

                FocusableKeyNavigation fknfmc2 = cards[2].gameObject.GetComponent<FocusableKeyNavigation>();

                fknfmc2.onLeft = cards[1].gameObject;
                fknfmc2.onRight = btn_ten;
                fknfmc2.onUp = cards[2].gameObject;
                fknfmc2.onDown = cards[4].gameObject;

                FocusableKeyNavigation fknfmc3 = cards[3].gameObject.GetComponent<FocusableKeyNavigation>();

                fknfmc3.onLeft = btn_change;
                fknfmc3.onRight =cards[4].gameObject;
                fknfmc3.onUp = cards[0].gameObject;
                fknfmc3.onDown =cards[3].gameObject;

                FocusableKeyNavigation fknfmc4 = cards[4].gameObject.GetComponent<FocusableKeyNavigation>();

                fknfmc4.onLeft = cards[3].gameObject;
                fknfmc4.onRight = btn_ten;
                fknfmc4.onUp = cards[2].gameObject;
                fknfmc4.onDown =cards[4].gameObject;
                if (!p)
                {
                    spr_tenbg.color= Color.white;
                    UICamera.hoveredObject = btn_ten;        
                    FocusableKeyNavigation.isNeedPause = false;
                   setFocusDelay(btn_ten);
                }
                else
                {
                    spr_tenbg.color = Color.clear;  
                    FocusableKeyNavigation.isNeedPause = true;
                }
            }
        }

        /// <summary>
        /// After 0.5 s, hovers the target again, but only if it is still active by then.
        /// </summary>
        public void setFocusDelay(GameObject temp)
        {
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                if (temp.activeSelf == true)
                {
                    UICamera.hoveredObject = temp;
                }
            }, 0.5f));
        }
    }
}
