/*
 * A lobby mode-selection panel that reports which of its four buttons was clicked through the
 * callback passed to Init. Init must run before any click, since the handlers call fun without a
 * null check. The first and fourth buttons can be locked: the sprite is tinted with col_jingji,
 * the BoxCollider2D is disabled so clicks stop reaching the button, and a lock icon appears, while
 * unlocking reverses each step.
 */
using UnityEngine;
using System;
using com.brabenor.ui;

namespace com.brabenor.lobby
{
    public class LobbyHomeModeUIView : UIViewM
    {
        public enum ButtonType
        {
            JingJiChang,	//竞技场
            JingDianMoshi,	//经典模式
            DanTouChang,	//单头玩法
            DianWancheng,	//电玩城
        };

        [SerializeField]
        private Color col_jingji;

        [SerializeField]
        private GameObject btn_jingji;
        [SerializeField]
        private GameObject btn_jingdian;
        [SerializeField]
        private GameObject btn_dantou;
        [SerializeField]
        private GameObject btn_dianwan;

        [SerializeField]
        private UISprite sprite_dianwan;
        [SerializeField]
        private GameObject lock_dianwan;


        [SerializeField]
        private GameObject lock_jingji;

        [SerializeField]
        private UISprite spr_jingji;

        [SerializeField]
        private UISprite spr_dianwanbg;

        Action<ButtonType> fun;

        //  初始化并回调Action
		public void Init(Action<ButtonType> fun)
		{
			this.fun = fun;
            UITool.RegistClickFun(btn_jingji, OnJingJi);
            UITool.RegistClickFun(btn_jingdian, OnJingDian);
            UITool.RegistClickFun(btn_dantou, OnDanTou);
            UITool.RegistClickFun(btn_dianwan, OnDianWan);
            Show();
        }

        private void OnJingJi(GameObject go)
        {
            fun(ButtonType.JingJiChang);
        }

        private void OnJingDian(GameObject go)
        {
            fun(ButtonType.JingDianMoshi);
        }

        private void OnDanTou(GameObject go)
        {
            fun(ButtonType.DanTouChang);
        }

        private void OnDianWan(GameObject go)
        {
            fun(ButtonType.DianWancheng);
        }

        public void showView()
        {
            Show();
            // Hover state goes to btn_jingdian only when it is active, so the highlight never
            // lands on a hidden button.
            if(btn_jingdian.activeSelf)
            {UICamera.hoveredObject = btn_jingdian;}
        }
        public void SetLockJingjiState(bool home_lock)
        {
            // true means locked here, the opposite of DianWanChengBtnActive.
            if (home_lock)
            {
                spr_jingji.color = col_jingji;
                btn_jingji.GetComponent<BoxCollider2D>().enabled = false;
                lock_jingji.SetActive(true);
            }
            else
            {
                spr_jingji.color = Color.white;
                btn_jingji.GetComponent<BoxCollider2D>().enabled = true;
                lock_jingji.SetActive(false);
            }
        }

        public void DianWanChengBtnActive(bool active)
        {
            // The background sprite follows the active flag as well; on unlock its colour is set
            // to Color.clear, making it fully transparent while still active.
            spr_dianwanbg.gameObject.SetActive(active);

            if (!active)
            {
                sprite_dianwan.color = col_jingji;
                btn_dianwan.GetComponent<BoxCollider2D>().enabled = false;
                lock_dianwan.SetActive(true);
            }
            else
            {
                sprite_dianwan.color = Color.white;
                btn_dianwan.GetComponent<BoxCollider2D>().enabled = true;
                lock_dianwan.SetActive(false);
                spr_dianwanbg.color = Color.clear;
            }
        }
    }
}
