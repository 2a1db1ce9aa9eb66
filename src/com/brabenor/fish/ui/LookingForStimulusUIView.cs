/*
 * A lobby panel where the player picks a room mode or opens one of two promo entries whose images
 * and links come from a runtime config. Init wires the button handlers, keeps the textures the
 * panel starts with as fallbacks, applies any images already cached on GlobalObject.g_switch, and
 * hides the panel, so it must run before LoadStimulationTexture. The three mode buttons pass their
 * mode to the callback given to RegistClickFun and are ignored while the ctl animation plays.
 * Image downloads finish in callbacks that update both the shown texture and the g_switch cache,
 * which OnGame1 and OnGame2 read before opening a web view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.brabenor.ui;
using Random = UnityEngine.Random;
namespace com.brabenor.fish.ui
{
    public class LookingForStimulusUIView : UIViewM
    {
        [SerializeField]
        private GameObject btn_wrc;
        [SerializeField]
        private GameObject btn_dn;
        [SerializeField]
        private GameObject btn_slot;
        [SerializeField]
        private GameObject btn_miracle;

        [SerializeField]
        private GameObject btn_g1;
        [SerializeField]
        private GameObject btn_g2;

        [SerializeField]
        private UITexture tex_game1;
        [SerializeField]
        private UITexture tex_game2;



        [SerializeField]
        private GameObject btn_close;

        [SerializeField]
        private UIPlayAnimationController ctl;

        /// <summary>
        /// The textures set in the scene, captured in Init; restored when a config has no image key
        /// for that slot.
        /// </summary>
        Texture2D tex_default_1;
        Texture2D tex_default_2;

        /// <summary>
        /// Null until RegistClickFun runs; while null the mode buttons do nothing.
        /// </summary>
        System.Action<GameInfo.Mode> fun;
        System.Action<bool> show_stimulus;
        System.Action fun_close;
        public void Init()
        {

            UITool.RegistClickFun(btn_wrc, OnWRC);
            UITool.RegistClickFun(btn_dn, OnDN);
            UITool.RegistClickFun(btn_slot, OnSlot);
            UITool.RegistClickFun(btn_miracle, OnBtnMiracle);
            UITool.RegistClickFun(btn_g1, OnGame1);
            UITool.RegistClickFun(btn_g2, OnGame2);
            UITool.RegistClickFun(btn_close, OnClose);
            tex_default_1 = (Texture2D)(tex_game1.mainTexture);
            tex_default_2 = (Texture2D)(tex_game2.mainTexture);

            // SetStimulationTexture skips a null cached texture, so a slot with nothing cached
            // keeps its default image.
            SetStimulationTexture(tex_game1, GlobalObject.g_switch.stimulation_tex_game1);
            SetStimulationTexture(tex_game2, GlobalObject.g_switch.stimulation_tex_game2);
			Hide();
        }

		public void NiuNiuBottonActive(bool active)
		{
			// The Unity null check skips the call when the button is unassigned or destroyed.
			if(btn_dn)
			{btn_dn.gameObject.SetActive(active);}
		}

        public void RegistClickFun(Action<GameInfo.Mode> fun, Action<bool> hide_stimulus)
        {
            this.fun = fun;
            this.show_stimulus = hide_stimulus;
        }


        private void OnWRC(GameObject go)
        {
            // Blocks choosing a mode while the panel is still opening or closing.
            if (fun != null && !ctl.Playing())
            {
                fun.Invoke(GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND);
            }
        }
        private void OnDN(GameObject go)
        {
            // The balance check runs before the animation guard; for example, with
            // flower_table_least 500 and money 300, a message formatted with 500 is shown and fun
            // is not invoked.
            int m_least = GlobalUI.instance.com.GetGameInfo().ext_config.flower_table_least;
            if (GlobalUI.instance.UerMoney.money < m_least)
            {
                GlobalUI.instance.ShowSingleMessage(
                    string.Format(GlobalUI.instance.GetText("Zhajinhua_Money_Not_Enough"), m_least),
                    new CallbackSingle(NotEnoughMoney, null));
                return;
            }
            if (fun != null && !ctl.Playing())
            {
                fun.Invoke(GameInfo.Mode.ROOM_TYPE_ZHAJINHUA);
            }
        }
        private void OnSlot(GameObject go)
        {
            if (fun != null && !ctl.Playing())
            {
                fun.Invoke(GameInfo.Mode.ROOM_TYPE_SLOT);
            }
        }
        /// <summary>
        /// Not gated by fun or the animation: it opens the shared UI, plays a sound and logs an
        /// analytics event.
        /// </summary>
        private void OnBtnMiracle(GameObject go) {
            Menu.instance.OpenCommonalityUI(commonality.CommonalityAction.Miracle);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Miraclecard);
        }
        void NotEnoughMoney(MessageBox box, object[] objs)
        {
            box.Destroy();
        }
        private void OnGame1(GameObject go)
        {
            // Both the URL and a cached image must exist, so a slot whose image key was absent or
            // whose download returned null stays inert even if its URL is set.
            if (!String.IsNullOrEmpty(GlobalObject.g_switch.stimulation_url_game1)
                && GlobalObject.g_switch.stimulation_tex_game1 != null)
            {
                GlobalUI.instance.ShowWebView(WebViewType.StimulationGame1);
            }
        }
        private void OnGame2(GameObject go)
        {
            if (!String.IsNullOrEmpty(GlobalObject.g_switch.stimulation_url_game2)
                && GlobalObject.g_switch.stimulation_tex_game2 != null)
            {
                GlobalUI.instance.ShowWebView(WebViewType.StimulationGame2);
            }
        }
        private void OnClose(GameObject go)
        {
            // Ignored mid-animation; otherwise the callback hears false before the panel hides.
            if (!ctl.Playing())
            {
                if (show_stimulus != null)
                {
                    show_stimulus.Invoke(false);
                }
                Hide();
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
            }
        }

        /// <summary>
        /// Goes through the close button's path, so the animation guard and sound apply here too.
        /// </summary>
        public void closeView()
        {
            OnClose(btn_close);
        }
        public void ShowView()
        {
            // A no-op while ctl is playing, so repeated calls cannot restart the opening
            // animation.
            if (!ctl.Playing())
            {
                Show();
                ctl.Play(true);
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 2);
            }
        }

        public void LoadStimulationTexture(Dictionary<string, object> some_config)
        {
            // A null config changes nothing. An image key starts an asynchronous request whose
            // callback sets the texture later; a missing image key restores the default at once
            // and clears the cache. URL keys only overwrite when present, so a URL from an earlier
            // config survives a config without one. Values are read with as string, so a
            // non-string value becomes null.
            if (some_config != null)
            {
                string k = "g1_img";
                if (some_config.ContainsKey(k))
                {
                    GlobalUI.instance.RequestSource(some_config[k] as string, OnStimulationGame1LoadTextureOver);
                }
                else
                {
                    SetStimulationTexture(tex_game1, tex_default_1);
                    GlobalObject.g_switch.stimulation_tex_game1 = null;
                }
                k = "g1_url";
                if (some_config.ContainsKey(k))
                {
                    GlobalObject.g_switch.stimulation_url_game1 = some_config[k] as string;
                }

                k = "g2_img";
                if (some_config.ContainsKey(k))
                {
                    GlobalUI.instance.RequestSource(some_config[k] as string, OnStimulationGame2TextureOver);
                }
                else
                {
                    SetStimulationTexture(tex_game2, tex_default_2);
                    GlobalObject.g_switch.stimulation_tex_game2 = null;
                }
                k = "g2_url";
                if (some_config.ContainsKey(k))
                {
                    GlobalObject.g_switch.stimulation_url_game2 = some_config[k] as string;
                }
            }
        }


        /// <summary>
        /// On null data the cache is cleared but the texture already shown stays. Otherwise the
        /// bytes are decoded into a new texture, shown, and cached for OnGame1.
        /// </summary>
        private void OnStimulationGame1LoadTextureOver(byte[] data)
        {
            if (data != null)
            {
                Texture2D tex = new Texture2D(0, 0);
                tex.LoadImage(data);
                if (tex != null)
                {
                    SetStimulationTexture(tex_game1, tex);
                }
                else
                {
                    SetStimulationTexture(tex_game1, tex_default_1);
                }
                GlobalObject.g_switch.stimulation_tex_game1 = tex;
            }
            else
            {
                GlobalObject.g_switch.stimulation_tex_game1 = null;
            }
        }
        private void OnStimulationGame2TextureOver(byte[] data)
        {
            // Same steps as the first slot, writing the second slot's cache.
            if (data != null)
            {
                Texture2D tex = new Texture2D(0, 0);
                tex.LoadImage(data);
                if (tex != null)
                {
                    SetStimulationTexture(tex_game2, tex);
                }
                else
                {
                    SetStimulationTexture(tex_game1, tex_default_1);
                }
                GlobalObject.g_switch.stimulation_tex_game2 = tex;
            }
            else
            {
                GlobalObject.g_switch.stimulation_tex_game2 = null;
            }
        }

        private void SetStimulationTexture(UITexture textture, Texture2D tex)
        {
            // Skipping null lets callers pass a cache entry that may be empty without clearing the
            // shown image.
            if (textture != null && tex != null && tex != null)
            {
                textture.mainTexture = tex;
            }
        }
    }
}
