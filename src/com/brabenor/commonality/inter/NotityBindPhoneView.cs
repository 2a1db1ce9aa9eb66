/*
 * Bind-phone reminder view with bind, close, continue and start-game buttons, where continue
 * shares the close handler. Each button raises its event only once the open animation has
 * finished. Closing also restores hover focus from the static lastFocusGameObject. PlayAnim
 * activates the object, chooses whether continue or start game is visible, then plays the open
 * animation.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class NotityBindPhoneView : UIViewM
    {
        public enum Event
        {
            Close,
            Bind,
            StartGame

        }

        [SerializeField]
        private GameObject btn_bind;

        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private GameObject btn_continue;

        [SerializeField]
        private GameObject btn_startgame;

        [SerializeField]
        private UIPlayAnimationController anim_ctl;


        public static GameObject lastFocusGameObject;

        private IUIUtil imp;

        private bool isPlayingGame = false;

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_bind, OnBind);
            UITool.RegistClickFun(btn_close, OnClose);
            // Continue uses OnClose, so it raises Event.Close just like the close button.
            UITool.RegistClickFun(btn_continue, OnClose);
            UITool.RegistClickFun(btn_startgame, OnStartGame);
        }

        public void closeBox()
        {

            OnClose(btn_close);
        }
        private void OnBind(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent(Event.Bind);
            }
            
        }

        private void OnStartGame(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent(Event.StartGame);
            }
            
        }

        public void OnClose(GameObject go)
        {
            if (!anim_ctl.Playing())
            {
                CallEvent(Event.Close);

                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }
            
        }

        // Update is called once per frame
        void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                // The back key goes through closeBox and OnClose, so it is ignored while the
                // animation plays.
                closeBox();
            }
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        /// <summary>
        /// The default of false leads Show to display start game rather than continue.
        /// </summary>
        internal void PlayAnim(bool isPlayingGame=false)
        {
            Show(isPlayingGame);
            anim_ctl.Play(true,false);
        }

        public void Show(bool isPlayingGame)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            // Exactly one of the two buttons is active: true shows continue, and false shows start
            // game.
            btn_continue.SetActive(isPlayingGame);
            btn_startgame.SetActive(!isPlayingGame);
        }
    }
}
