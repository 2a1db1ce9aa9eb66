using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.tool
{
    /// <summary>
    /// Picks the logo shown while loading: the default one, or for a holiday (logo.id 1 in
    /// config_logo_url) the image downloaded from logo.url. logo.tips is the loading tip text.
    /// </summary>
    public class LogoTexDown : MonoBehaviour
    {
        [SerializeField]
        private Texture2D logo_default;

        private Texture2D logo_down;
        private LogoConfig logo_config = new LogoConfig();
        private string tips_text = string.Empty;

        public void Request(Config config_account, Config config_logo_url)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string key in new string[] { "logo.id", "logo.url" })
            {
                string value = config_logo_url.GetValue(key);
                if (!string.IsNullOrEmpty(value)) dic.Add(key, value);
            }
            logo_config.setConfig(dic);
            tips_text = config_logo_url.GetValue("logo.tips");
            if (logo_config.logo_id == ((int)LogoHoliday.Holiday).ToString())
                StartCoroutine(Download(logo_config.logo_url));
        }

        private IEnumerator Download(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
                logo_down = www.texture;
            else
                Debug.LogWarning("LogoTexDown " + url + ": " + www.error);
        }

        public Texture2D GetLogoTex()
        {
            return logo_down != null ? logo_down : logo_default;
        }

        public string GetTipsText()
        {
            return tips_text;
        }
    }
}
