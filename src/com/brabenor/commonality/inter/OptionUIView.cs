/*
 * Options dialog that switches background music and sound effects between 100 and 0 in GameOption.
 * Each setting has an on button and an off button, and only one is active, chosen by whether the
 * stored value is above 0. Clicking the visible button flips the value, swaps the buttons, raises
 * OptionChange and moves hover onto the newly shown button. OnEnable rebuilds the up/down links
 * between the visible music and effects buttons and sets focus. Close raises the controller's
 * Close event, hides the view and returns focus to the menu's selected button.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class OptionUIView : UIViewM
    {
        public enum Event
        {
            Close,
            OptionChange
        }

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private GameObject btn_bgm_on;

        [SerializeField]
        private GameObject btn_bgm_off;

        [SerializeField]
        private GameObject btn_sfx_on;

        [SerializeField]
        private GameObject btn_sfx_off;

        [SerializeField]
        private GameObject btn_shake_on;

        [SerializeField]
        private GameObject btn_shake_off;

        [SerializeField]
        private UIPlayAnimationController anim_ctl;

        public GameObject lastFocusGameObject;
       

        private IUIUtil imp;

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_close, OnClose);

            UITool.RegistClickFun(btn_bgm_on, OnBgmOnClick);
            UITool.RegistClickFun(btn_bgm_off, OnBgmOffClick);
            UITool.RegistClickFun(btn_sfx_on, OnSfxOnClick);
            UITool.RegistClickFun(btn_sfx_off, OnSfxOffClick);
        }

        /// <summary>
        /// The off button is visible while music is muted; clicking it turns music on at 100 and
        /// restarts the track for the current background type.
        /// </summary>
        private void OnBgmOffClick(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                GameOption.bgm = 100;
                SetBgm(GameOption.bgm);
                CallEvent(Event.OptionChange);
                BackGrourdType type = GlobalObject.instance.getCurrentBackGroundType();
                GlobalObject.instance.PlayGameBgMusic(type, true);

                // The clicked button has just been hidden by SetBgm, so hover moves to the music
                // button now shown.
                resetBtmHover();

            }
            
        }

        /// <summary>
        /// The on button is visible while music plays; clicking it mutes music to 0 and stops the
        /// track.
        /// </summary>
        private void OnBgmOnClick(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                GameOption.bgm = 0;
                SetBgm(GameOption.bgm);
                CallEvent(Event.OptionChange);

                GlobalObject.instance.StopBGM();

                resetBtmHover();

            }
            
        }

        /// <summary>
        /// Same pattern for effects: the off button turns effects on at 100, and no audio call is
        /// made here.
        /// </summary>
        private void OnSfxOffClick(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                GameOption.sfx = 100;
                SetSfx(GameOption.sfx);
                CallEvent(Event.OptionChange);

                resetSfxHover();
            }
            
        }
        private void OnSfxOnClick(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                GameOption.sfx = 0;
                SetSfx(GameOption.sfx);
                CallEvent(Event.OptionChange);

                resetSfxHover();
            }
            
        }

        private void OnShakeOffClick(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                GameOption.shake = true;
                SetShake(GameOption.shake);
            }
        }

        private void OnShakeOnClick(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                GameOption.shake = false;
                SetShake(GameOption.shake);
            }
        }
        void OnEnable()
        {
            // Refreshing on every enable keeps the buttons in step with GameOption, even if the
            // values changed while the dialog was closed.
            SetBgm(GameOption.bgm);
            SetSfx(GameOption.sfx);

            resetNavigation();

            resetBtmHover();

        }

        private void resetBtmHover()
        {
            if(GameOption.bgm>0)
            {
                UICamera.hoveredObject = btn_bgm_on;
            }
            else
            {
                UICamera.hoveredObject = btn_bgm_off;
            }
        }

        private void resetSfxHover()
        {
            if (GameOption.sfx > 0)
            {
                UICamera.hoveredObject = btn_sfx_on;
            }
            else
            {
                UICamera.hoveredObject = btn_sfx_off;
            }
        }

        /// <summary>
        /// Links only the currently visible buttons. Example: with bgm 100 and sfx 0, pressing down
        /// from bgm-on leads to sfx-off, and pressing up from sfx-off leads back to bgm-on.
        /// </summary>
        private void resetNavigation()
        {
            FocusableKeyNavigation bgm_on_navigation = btn_bgm_on.GetComponent<FocusableKeyNavigation>();
            FocusableKeyNavigation bgm_off_navigation = btn_bgm_off.GetComponent<FocusableKeyNavigation>();
            FocusableKeyNavigation sfx_on_navigation = btn_sfx_on.GetComponent<FocusableKeyNavigation>();
            FocusableKeyNavigation sfx_off_navigation = btn_sfx_off.GetComponent<FocusableKeyNavigation>();

            if (GameOption.bgm > 0)
            {
                if(GameOption.sfx>0)
                {
                    bgm_on_navigation.onDown = btn_sfx_on;

                    sfx_on_navigation.onUp = btn_bgm_on;
                }
                else
                {
                    bgm_on_navigation.onDown = btn_sfx_off;

                    sfx_off_navigation.onUp = btn_bgm_on;
                }

                
            }

            else
            {
                if(GameOption.sfx>0)
                {
                    bgm_off_navigation.onDown = btn_sfx_on;

                    sfx_on_navigation.onUp = btn_bgm_off;
                }
                else
                {
                    bgm_off_navigation.onDown = btn_sfx_off;

                    sfx_off_navigation.onUp = btn_bgm_off;
                }

                
            }
        }

        /// <summary>
        /// Any value above 0 counts as on, and 0 or a negative value counts as off.
        /// </summary>
        private void SetBgm(int p)
        {
            btn_bgm_on.SetActive(p > 0);
            btn_bgm_off.SetActive(p <= 0);
        }

        private void SetSfx(int p)
        {
            btn_sfx_on.SetActive(p > 0);
            btn_sfx_off.SetActive(p <= 0);
        }
        private void SetShake(bool p)
        {
        }
        /// <summary>
        /// Closing here sends the controller's Close event, so the options are saved on this path
        /// too.
        /// </summary>
        private void OnClose(GameObject go)
        {
            // The event goes first, so the controller saves the options and hides the view before
            // focus is moved.
            CallEvent(Event.Close);
            Hide();            

            // Focus returns to the menu's selected button rather than to lastFocusGameObject.
            MenuUIManager.instance.select_btn.reSetFocus();
        }

        public void closeBox()
        {
       
            OnClose(btn_close);
        }

        // Update is called once per frame
        void Update()
        {

        }

        internal void PlayAnim()
        {
            Show();
            anim_ctl.Play(true, false);
        }
    }
}
