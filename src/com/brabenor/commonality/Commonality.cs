/*
 * Unity host for a CommonalityImp: Start starts analytics, builds the implementation from the
 * serialized UI, cache and platform, then asks the stream loader for param.txt and hands its cps
 * value to the implementation. Afterwards it forwards frame updates, pause, focus-resume and
 * destroy to it, and GetInterface exposes it as ICommonality.
 */
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;
using com.brabenor.tool;
using UnityEngine;
namespace com.brabenor.commonality
{
    /// <summary>
    /// 系统杂项类
    /// </summary>
    public class Commonality : MonoBehaviour
    {
        public const string tag_commonality = "Commonality";

        [SerializeField]
        private inter.UICommonality ui;

        [SerializeField]
        private ResourceCache resource_cache;

        [SerializeField]
        private PlatformProcess platform;

        [SerializeField]
        private StreamAssetsLoader steam_loader;
		/// <summary>
		/// Empty until param.txt has been loaded and parsed.
		/// </summary>
		private string cps = string.Empty;

        private CommonalityImp imp;

        public delegate void OnPayOver(bool b, PayloadPayItemBuyResult result, Payorder order);

        private long time_pause;

        // Use this for initialization
        void Start()
        {
			GameAnalytics.Start(steam_loader);
			// imp is created before the request, so the loader callback always finds it set.
			imp = new CommonalityImp(ui, resource_cache, platform);
			steam_loader.RequestSource("param.txt", OnLoaderParamOver);
        }

		private void OnLoaderParamOver(byte[] data)
		{
			// The file is read as UTF-8 text and parsed by Config before its cps entry is taken.
			string text = System.Text.Encoding.UTF8.GetString(data);
			Config config = Config.CreateConfigWithText(text);
			cps = config.GetValue("cps");
			imp.SetCPS(cps);
		}

        public ICommonality GetInterface()
        {
            // Returns null if Start has not run yet.
            return imp;
        }

        void OnEnable()
        {
        }
        // Update is called once per frame
        void Update()
        {
            if (imp != null)
            {
                imp.Update(Time.deltaTime);
            }
        }

        void OnDestroy()
        {
			GameAnalytics.SignOff();
            if (imp != null)
            {
                imp.Destroy();
            }
        }

        void OnApplicationPause(bool isPause)
        {
            // Only the pausing side is forwarded; resume comes through OnApplicationFocus.
            if (isPause)
            {
                if (imp != null)
                {
                    imp.OnPause();
                }
            }
            else
            {

            }
        }

        void OnApplicationFocus(bool isFocus)
        {
            if (isFocus)
            {
                if (imp != null)
                {
                    imp.OnResume();
                }
            }
            else
            {
                
            }
        }
    }
}
