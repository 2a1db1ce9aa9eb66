/*
 * Drives the slot's betting buttons: spin, stop, score-collect (Defen), the auto-spin on/off pair
 * and a pop-out menu of bet multipliers. Button clicks become Event values raised through
 * CallEvent. Choosing a multiplier writes its index to SlotData and updates the shown total bet.
 * SetSpinState shows one of the spin, stop or Defen buttons and rewires keyboard focus links
 * between it and whichever auto-spin toggle is visible. It then moves the hover unless a message
 * box is open.
 */
using com.brabenor.game.slot.game;
using UnityEngine;
using com.brabenor.ui;
namespace com.brabenor.game.slot.ui
{
    public class BetAreaView : UIViewM
    {
   
        public enum Event
        {
            BeginSpin,
            AutoSpin,
            Defen,    
        }

        /// <summary>
        /// One entry in the multiplier pop-out, set up in the inspector; Init must run before Show
        /// or a click is used.
        /// </summary>
        [System.Serializable]
        public class BetMulBtn
        {                    
            [SerializeField]
            GameObject go;       
            [SerializeField]
            UILabel bet_mul_label;

            [SerializeField]
            TweenPosition tween_pos;

            System.Action<int> fun;

            Vector3 from_pos;
            Vector3 to_pos;
            int index;

            public void Init(System.Action<int> fun, int index, Vector3 from_pos)
            {
                this.fun = fun;
                this.index = index;
                this.from_pos = from_pos;
                // The button's scene position is its resting target, and from_pos is the
                // current-multiplier button's position, so the buttons fly out from that button.
                this.to_pos = go.transform.localPosition;
                UIEventListener.Get(go).onClick = OnBetMulClick;
                // index selects the multiplier from SlotData.Instance.bet_single_array, so the
                // array needs at least as many entries as bet_mul_btns.
                bet_mul_label.text = "X" + SlotData.Instance.bet_single_array[index].ToString();
            }

            public void OnBetMulClick(GameObject go)
            {
                fun(index);                
            }

            public void Show(bool show)
            {
                go.SetActive(show);
                if (show)
                {
                    PlayTweenPosition();
                }                
            }

            public void PlayTweenPosition()
            {
                tween_pos.from = from_pos;
                tween_pos.to = to_pos;
                // Later buttons take longer: index 0 takes 0.2s and index 3 takes 0.5s.
                tween_pos.duration = 0.2f + 0.1f * index;
                // The curve overshoots at 60% of the time, reaching 1.08 for index 2, then settles
                // at 1, so outer buttons bounce further.
                tween_pos.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, (1f + 0.04f * index)), new Keyframe(1f, 1f));
                tween_pos.enabled = true;
                // Resetting first makes each show replay from from_pos, even when the last tween
                // was still running or already finished.
                tween_pos.ResetToBeginning();
                tween_pos.PlayForward();
            }
        }

        [SerializeField]
        GameObject BtnOpenAutoSpin;
        [SerializeField]
        GameObject BtnCloseAutoSpin;

        [SerializeField]
        GameObject BtnSpin;
        [SerializeField]
        GameObject BtnStop;
        
        [SerializeField]
        GameObject BtnDefen;
              
        [SerializeField]
        UILabel bet_mul_sum_label;      
        [SerializeField]
        UILabel bet_mul_now_label;
        [SerializeField]
        GameObject bet_mul_now_btn;
        [SerializeField]
        BetMulBtn[] bet_mul_btns;

        int line_count;
        int bet_single;

        /// <summary>
        /// Tracks whether the multiplier menu is open so the current-multiplier button can toggle
        /// it.
        /// </summary>
        bool is_bet_mul_btns_show = false;

        public void Init()
        {
            UITool.RegistClickFun(BtnSpin, Spin);
            UITool.RegistClickFun(BtnDefen, Defen);
            UITool.RegistClickFun(BtnOpenAutoSpin, OpenAutoSpin);
            UITool.RegistClickFun(BtnCloseAutoSpin, CloseAutoSpin);
            UITool.RegistClickFun(bet_mul_now_btn, OnBtnBetMulNowClick);
            
            // Auto-spin must be set before SetSpinState, because SetSpinState reads it to choose
            // which toggle the spin button links to.
            SetAutoSpinState(false);
            SetSpinState(SlotState.wait);
          
            AllShowBetMulBtns(false);
            InitBetMulBtns();
            InitLabels();
        }
        public void InitLabels()
        {
            // The first multiplier is shown at start; SlotData.Instance.BetSingleIndex is not
            // written here.
            bet_mul_now_label.text = "X" + SlotData.Instance.bet_single_array[0].ToString();
            bet_single = SlotData.Instance.bet_single_array[0];
            SetBetSum();
        }

        public void InitBetMulBtns()
        {
            for (int i=0; i<bet_mul_btns.Length; i++)
            {
                bet_mul_btns[i].Init(OnBtnMulBtnClick, i, bet_mul_now_btn.transform.localPosition);
            }
           
        }
        public void OnBtnMulBtnClick(int index)
        {

            // The chosen index is stored in shared SlotData, so other slot code reading
            // BetSingleIndex sees the choice.
            SlotData.Instance.BetSingleIndex = index;      
            bet_single = SlotData.Instance.bet_single_array[index];        
            bet_mul_now_label.text = "X" + (SlotData.Instance.bet_single_array[index]).ToString();
            SetBetSum();
            AllShowBetMulBtns(false);


            if (!com.brabenor.ui.GlobalUI.instance.com.isMessageBoxShown())
            {
                // Focus returns to the current-multiplier button after a choice, unless a message
                // box holds focus.
                UICamera.hoveredObject = bet_mul_now_btn.gameObject;
            }
            
        
        }


        void SetBetSum()
        {
            // Total bet is the single bet times the line count: a single bet of 5 on 9 lines shows
            // 45.
            int sum = bet_single * SlotData.Instance.bet_lines_count;
            bet_mul_sum_label.text = sum.ToString();
        }

        public void OnBtnBetMulNowClick(GameObject go)
        {
            GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "Slot/A_btn_voice_1", false);   
            AllShowBetMulBtns(!is_bet_mul_btns_show);
        }

        public void AllShowBetMulBtns(bool show)
        {
            for (int i=0; i< bet_mul_btns.Length; i++)
            {
                bet_mul_btns[i].Show(show);
            }
            is_bet_mul_btns_show = show;
        }

        void Spin(GameObject go)
        {
            CallEvent(Event.BeginSpin);
        }
        void Defen(GameObject go)
        {
            CallEvent(Event.Defen);
            // After the Defen event the buttons switch to the rolling layout, which shows Stop.
            SetSpinState(SlotState.roll);
        }
        /// <summary>
        /// Last state applied by SetSpinState, read by the auto-spin toggles to decide where the
        /// hover goes.
        /// </summary>
        SlotState getstate;
        public void SetSpinState(SlotState state)
        {
            switch (state)
            {
                case SlotState.wait:
                    BtnSpin.SetActive(true);
                    BtnStop.SetActive(false);
                    BtnDefen.SetActive(false);

                    // Links the spin button and the visible auto-spin toggle to each other with
                    // left/right navigation for key control.
                    FocusableKeyNavigation onnext = BtnSpin.gameObject.GetComponent<FocusableKeyNavigation>();

                    if (GetAutoSpinState())
                    {
                        onnext.onLeft = BtnCloseAutoSpin;
                        FocusableKeyNavigation ondown = BtnCloseAutoSpin.gameObject.GetComponent<FocusableKeyNavigation>();
                        ondown.onRight = BtnSpin;
                    }
                    else
                    {
                        onnext.onLeft = BtnOpenAutoSpin;
                        FocusableKeyNavigation ondown = BtnOpenAutoSpin.gameObject.GetComponent<FocusableKeyNavigation>();
                        ondown.onRight = BtnSpin;
                    }

                    if (!com.brabenor.ui.GlobalUI.instance.com.isMessageBoxShown())
                    {
                        UICamera.hoveredObject = BtnSpin.gameObject;
                    }
                    getstate = state;
                    break;
                case SlotState.roll:
                    BtnSpin.SetActive(false);
                    BtnStop.SetActive(true);
                    BtnDefen.SetActive(false);
                    FocusableKeyNavigation ondow1 = BtnStop.gameObject.GetComponent<FocusableKeyNavigation>();
                    
                    if (GetAutoSpinState())
                    {
                        ondow1.onLeft = BtnCloseAutoSpin;
                        FocusableKeyNavigation onc = BtnCloseAutoSpin.gameObject.GetComponent<FocusableKeyNavigation>();
                        onc.onRight = BtnStop;
                        // While rolling, the hover goes to the auto-spin toggle rather than to the
                        // Stop button.
                        if (!com.brabenor.ui.GlobalUI.instance.com.isMessageBoxShown())
                        {
                            UICamera.hoveredObject = BtnCloseAutoSpin.gameObject;
                        }
                    }
                    else
                    {
                        ondow1.onLeft = BtnOpenAutoSpin;
                        FocusableKeyNavigation onc = BtnOpenAutoSpin.gameObject.GetComponent<FocusableKeyNavigation>();
                        onc.onRight = BtnStop;
                        if (!com.brabenor.ui.GlobalUI.instance.com.isMessageBoxShown())
                        {
                            UICamera.hoveredObject =BtnOpenAutoSpin.gameObject;
                        }
                    }
                    
                    getstate = state;
                    break;
                case SlotState.defen:
                    BtnSpin.SetActive(false);
                    BtnStop.SetActive(false);
                    BtnDefen.SetActive(true);
                    FocusableKeyNavigation ondown2 = BtnDefen.gameObject.GetComponent<FocusableKeyNavigation>();
                    if (GetAutoSpinState())
                    {
                        ondown2.onLeft = BtnCloseAutoSpin;
                        FocusableKeyNavigation ondown = BtnCloseAutoSpin.gameObject.GetComponent<FocusableKeyNavigation>();
                        ondown.onRight = BtnDefen;
                    }
                    else
                    {
                        ondown2.onLeft = BtnOpenAutoSpin;
                        FocusableKeyNavigation ondown = BtnOpenAutoSpin.gameObject.GetComponent<FocusableKeyNavigation>();
                        ondown.onRight = BtnDefen;
                    }

                    if (!com.brabenor.ui.GlobalUI.instance.com.isMessageBoxShown())
                    {
                        UICamera.hoveredObject = BtnDefen.gameObject;
                    }
                    getstate = SlotState.roll;
                    break;
            }
        }
        
        void OpenAutoSpin(GameObject go)
        {
            CallEvent(Event.AutoSpin , true);
            SetAutoSpinState(true);
            // The clicked toggle has just been hidden, so the hover is moved to a button that is
            // still visible.
            whenChangespinSetHover(getstate, true);

        }
        void CloseAutoSpin(GameObject go)
        {
            CallEvent(Event.AutoSpin, false);
            SetAutoSpinState(false);
            whenChangespinSetHover(getstate, false);
            
        }



        void whenChangespinSetHover(SlotState state, bool isOpenAuto)
        {
            // A shown message box keeps focus; the hover is left unchanged.
            if (com.brabenor.ui.GlobalUI.instance.com.isMessageBoxShown())
            {
                return;
            }
            switch (state)
            {
                case SlotState.wait:         
                     UICamera.hoveredObject = BtnSpin.gameObject;               
                    break;
                case SlotState.roll:
                 
                    if (isOpenAuto)
                    {
                        UICamera.hoveredObject = BtnCloseAutoSpin.gameObject;
                    }
                    else
                    {
                        UICamera.hoveredObject = BtnOpenAutoSpin.gameObject;
                    }

                    break;
                case SlotState.defen:
                    UICamera.hoveredObject = BtnDefen.gameObject;
                    
                    break;
            }
        }
        bool boolAutoSpin = false;
        void SetAutoSpinState(bool enable)
        {
            // Exactly one of the two toggle buttons is active at a time; the flag mirrors which
            // one.
            BtnCloseAutoSpin.SetActive(enable);
            BtnOpenAutoSpin.SetActive(!enable);
            this.boolAutoSpin = enable;
        }
        bool GetAutoSpinState()
        {        
            return boolAutoSpin;
        }

        public void LeftBetAreaEnable(bool enable)
        {       
            // The FocusBg child is optional; only the button state and the menu collapse happen
            // when it is absent.
            UnityEngine.Transform focusBg = bet_mul_now_btn.transform.FindChild("FocusBg");
            if (focusBg != null)                
            {
                focusBg.gameObject.SetActive(enable);
            }
            
            UITool.SetButtonState(bet_mul_now_btn, enable);
            // Disabling or enabling the bet area also closes the multiplier pop-out.
            AllShowBetMulBtns(false);
        }
    }
}
