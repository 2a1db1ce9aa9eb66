/*
 * Drives a loading screen. Each frame it adds a fixed step to a fill bar until the bar is full and
 * moves a fish sprite along with it. Prompt text comes from a config shared by all instances, and
 * ReadText must load that config before SetTextPormpt or GetPormptText run, since both read it
 * directly. ProgressFish holds the sprite's path and its animation frame names.
 */
using com.brabenor.tool;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.fish
{
    public class LoadingPropmt : MonoBehaviour
    {
        [SerializeField]
        private UITexture ui_texture;

        [SerializeField]
        private UITexture logo;

        [SerializeField]
        private UISprite bar;

        [SerializeField]
        private UILabel label;

        /// <summary>
        /// Added to fillAmount once per frame, not per second, so fill time depends on frame rate;
        /// at 0.012 a full bar takes about 84 frames.
        /// </summary>
        [SerializeField]
        private float speed = 0.012f;

        [SerializeField]
        private ProgressFish progress_fish;

        /// <summary>
        /// Static, so every instance shares it; ReadText loads it once.
        /// </summary>
        private static Config config_loading;

        void Start()
        {
            this.progress_fish.Init();
            if (bar)
            {
                bar.fillAmount = 0;
            } 
        }

        void Update()
        {
            if (bar && bar.fillAmount < 1)
            {
                // The fish is placed using the fill fraction just updated, so it tracks the bar
                // each frame.
                bar.fillAmount += speed;
                progress_fish.SetUISpritePosition(bar.fillAmount);
            }
        }

        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        public void SetLogoTex(Texture2D tex)
        {
            SetLogoTexture(tex);
        }

        public void SetTextPormpt(GameInfo.Mode mode, string text)
        {
            if (label)
            {
                // The default text comes from the Normal key. ZHAJINHUA mode replaces it with a
                // random ZJH_ prompt; in other modes, non-empty text from the caller wins.
                string str = config_loading.GetValue("Normal");
                if (mode == GameInfo.Mode.ROOM_TYPE_ZHAJINHUA)
                {
                    str = GetPormptText("ZJH_", 0, 16); 
                }
                else if (!string.IsNullOrEmpty(text))
                {
                    str = text;
                }

                label.text = str;
            }
        }

        public void SetTextPormptActive(bool active)
        {
            if (label)
            {
                label.gameObject.SetActive(active);
            }
        }

        public void SetBackGroungTexture(Texture texture)
        { 
            if (ui_texture && texture)
            {
                ui_texture.gameObject.SetActive(true);
                ui_texture.mainTexture = texture;
            } 
        }

		private void SetLogoTexture(Texture2D tex)
		{
			// A null tex is ignored, and the texture is assigned only when it differs from the
			// current one.
			if(tex && (logo.mainTexture != tex))
			{
				logo.mainTexture = tex;
			}
		}

        public static void ReadText()
        {
            // Loaded lazily; later calls keep the first config.
            if (config_loading == null)
            {
                config_loading = Config.CreateConfigWithFile("Data/config_loading");
            }
        }

        public static string GetPormptText(string type, int min, int max)
        {
            string str;
            // The int overload of Random.Range excludes max, so arguments (0, 16) pick keys ZJH_0
            // to ZJH_15.
            int num = UnityEngine.Random.Range(min, max);
            str = config_loading.GetValue(type + num);
            // Turns literal backslash-n sequences in the config text into real line breaks.
            str = str.Replace(@"\n", "\n");
            return (string.IsNullOrEmpty(str) ? string.Empty : str);
        }

        [Serializable]
        public class ProgressFish
        {

            [SerializeField]
            private Vector3 start_point;

            [SerializeField]
            private Vector3 end_point;

            [SerializeField]
            private UISpriteAnimationExtend ui_spr_anim;

            [SerializeField]
            private List<string> spritenames;

            /// <summary>
            /// Replaces the animation's frame names only when a non-empty list is set; otherwise
            /// the animation keeps its own frames.
            /// </summary>
            public void Init()
            {
                if (ui_spr_anim)
                {
                    if (spritenames != null)
                    {
                        if (spritenames.Count > 0)
                        {
                            ui_spr_anim.mSpriteNames = this.spritenames;
                        }
                    }
                }
            }

            public void SetUISpritePosition(float percent)
            {
                if (ui_spr_anim)
                {
                    // Only x moves: it starts at start_point.x and adds the straight-line
                    // start-to-end distance times percent, while y and z stay at start_point. For
                    // example, with start (0,0,0) and end (300,40,0) the distance is about 302.7,
                    // so percent 0.5 puts x at about 151.3.
                    float endtoStartDis = Vector3.Distance(start_point, end_point);
                    Vector3 pos = start_point;
                    pos.x = start_point.x + endtoStartDis * percent;

                    ui_spr_anim.transform.localPosition = pos;
                }
            }
        }
    }
}
