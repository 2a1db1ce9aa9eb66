/*
 * Holds app-wide client state in one GlobalObject that survives scene loads, plus a static
 * GlobalSwitch of feature flags and config values. Awake creates the switch set, fixes frame-rate
 * and sleep settings, records the static instance and reads the game, treasure and path config
 * text. Start then reads the account, niuniu and logo config files, applies the stored volume and
 * loads the Menu scene. StartGame stores the chosen GameInfo, builds a loading screen from the
 * mode's first map background and a logo, and loads the matching scene. Sound calls go through the
 * serialized GameSound, and OpenNiuNiuPackage tries to launch an installed Android app before
 * falling back to a download prompt or a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.socket;
using com.brabenor.platform;
using com.brabenor.ui ;
using UI = com.brabenor.ui;

/// <summary>
/// Bag of feature switches and server-driven settings; GlobalObject.Awake assigns a fresh instance
/// to the static g_switch, so every field starts from these initializers.
/// </summary>
public class GlobalSwitch
{
    public bool app_switch_enabled;
    public bool payload_gameinfo=false;    // 加载gameinfo信息
    public bool app_switch;     // 应用分享
    public bool exchange_switch;     // 兑换商城
    public bool gold_card_switch;     // 兑换金卡
    public bool stimulation_switch = true;  // 激励
    public bool aibei_switch = true;      // 爱贝
    public bool phone_switch;
    public bool douniuniu_switch = false;     // 斗牛奖励
    public bool gamed_switch;     // 是否玩过游戏
    public DataDownState text_data_down = DataDownState.None;     // 需要下载的配置文件
    public string terms_of_service = "http://cfg.gamehost.example/user_agreement";       // 服务条约
    public bool terms_of_service_switch;    // 服务条约
    public int special_agent_min = 900;
    public int special_agent_max = 1000;
    public bool facc1v1_bandker = false;       //保存号码(会过期),一打开游戏就生成一个号码
    public string facc1v1_home_number = string.Empty;   //当前住的房间号
    public string niuniu_link = string.Empty;            // 斗牛链接
    public com.brabenor.commonality.PriateEvent pirate_event = com.brabenor.commonality.PriateEvent.None;
    public bool newbee_gameback = false;      // 新者送的金币，自动归还
    // 激励背景图
    public Texture2D stimulation_tex_game1;     // 蜂巢
    public string stimulation_url_game1;
    public Texture2D stimulation_tex_game2;     // 开心鱼场
    public string stimulation_url_game2;

    
    /// <summary>
    /// Each member has an explicit number, so reordering the members does not change their stored
    /// values.
    /// </summary>
    public enum SwitchType
    {
        None = 0,
        Exchange = 1,           // 兑换
        DoubleReward = 2,       // 双倍奖励
        Dounniuniu = 3,         // 斗牛
        TermsOfService = 4,     // 服务条约
    }
};

/// <summary>
/// Awake sets the static instance, so code that reads GlobalObject.instance before this object's
/// Awake sees null.
/// </summary>
public class GlobalObject : MonoBehaviour {

    [SerializeField]
    public GameSound sound;
    [SerializeField]
    public SocketThread socket;
    /// <summary>
    /// NonSerialized keeps Unity from saving these flags, so each run starts with both false.
    /// </summary>
    [NonSerialized]
    public bool LoginSucess = false;
    [NonSerialized]
    public bool IntoRoomSucess = false;

    /// <summary>
    /// Awake copies this inspector value into the static isTest, which reads true until then.
    /// </summary>
    [SerializeField]
	private bool is_test;					// 是否是测试状态
	
    public com.brabenor.account.IAccountClient account_client = null;

	[SerializeField]
	private com.brabenor.tool.Loading loading;

	[SerializeField]
	private GameObject loading_prefab;
    [SerializeField]
    private Texture2D logo_ysz;     // 炸金花的LOGO

    com.brabenor.fish.LoadingPropmt loading_prompt;

	[SerializeField]
	private com.brabenor.tool.FontPreload font_preload;

    [SerializeField]
    private com.brabenor.tool.LogoTexDown Logo;

	private com.brabenor.account.GameAccount account_curr=null;
	public static GlobalObject instance=null;

	/// <summary>
	/// StartGame sets this to IntoGame before the game scene loads.
	/// </summary>
	public static FishSocketBackEvent fsb_evt;	
    public static bool isTest = true;
    public static Vector2 g_scene_scale = Vector2.one;      // 与g_offset联合起来判断点击是否在场景内
    public static bool isOnConnect = false;     // 是否在连接的状态
    public static bool isStartGame = false;     //游戏启动
    public static float rollscreen_move = 170;  // 大奖广播版移动距离
    public static int pearl_table_duration = 180000;

    private ushort game_id = 8;
    private string room_id = "game";
    /// <summary>
    /// Read-only; game_id stays 8 for the object's lifetime, while Room_ID can be reassigned.
    /// </summary>
    public ushort Game_ID
    {
        get {
            return game_id;
        }
    }
    public string Room_ID
    {
        get {
            return room_id;
        }
        set {
            room_id = value;
        }
    }
    public static FishGameState fish_game_state = FishGameState.None;
    /////////////////
    public GameInfo gameinfo = null;

	private void TestToolEnable()
	{
	}

	/// <summary>
	/// Runs before Start, so g_switch and the config tables exist before Start or other objects
	/// read them.
	/// </summary>
	void Awake()
	{
        // Replacing the switch set first means Start's terms-of-service override and StartGame's
        // gamed_switch write land on this new instance.
        g_switch = new GlobalSwitch();
        fish_game_state = FishGameState.None;

		TestToolEnable ();
        SocketThread.Tcp_Nodelay = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate=40;
		isTest = is_test;
		// Keeps this object, and with it the sound and socket components, alive across the Menu
		// and game scene loads.
		DontDestroyOnLoad(gameObject);
		instance = this;
        // Font preloading is optional and is skipped when nothing is assigned in the inspector.
        if (null != font_preload)
        {
            font_preload.Request();
        }

        com.brabenor.config.GameConfig.ReadText();
        com.brabenor.config.TreasureConfig.ReadText();
        BuildPathPoint.PathConfig.ReadText("path_treasure.xml");
        
	}
    public bool is_write_file = false;
    public static GlobalSwitch g_switch;
	/// <summary>
	/// Reads the remaining config files, then hands control to the Menu scene.
	/// </summary>
	void Start()
	{
        // 加载总开关数据，应用分享后续很多按钮的显示与隐藏，缺省设为false
        com.brabenor.tool.Config config_account = com.brabenor.tool.Config.CreateConfigWithFile("Data/config_account");
        com.brabenor.tool.Config config_niuniu = com.brabenor.tool.Config.CreateConfigWithFile("Data/config_niuniu");
        string Terms_link = config_account.GetValue("TermsOfService");
        // The default terms-of-service value is replaced only by a non-empty config entry; a
        // missing key keeps the default.
        if (!string.IsNullOrEmpty(Terms_link))
        {
            g_switch.terms_of_service = Terms_link;
        }
        // May end up null or empty, in which case OpenNiuNiuPackage skips the launch attempt and
        // goes straight to its fallback.
        niuniu_package_name  = config_niuniu.GetValue("NiuNiu_PackageName");

        Logo.Request(config_account, com.brabenor.tool.Config.CreateConfigWithFile("Data/config_logo_url"));

		DatasetText.ReadText ();
		// ReadOption must run before SetVolume below, which uses the bgm and sfx values it loads.
		GameOption.ReadOption ();
		com.brabenor.fish.LoadingPropmt.ReadText ();
        com.brabenor.FishRunning.config.FishRunningConfig.ReadText();
        com.brabenor.FishRunning2.config.FishRunningConfig.ReadText();
		instance.sound.SetVolume (GameOption.bgm, GameOption.sfx);

        // The Menu scene is the first scene loaded after startup.
        BackToMenu();
        com.brabenor.tool.TestTool.Log("SocketThread:" + socket);
	}
    public void OnDestroy()
    {
        com.brabenor.commonality.GameAnalytics.LevelEnd("" + 30);
    }

	internal GameInfo GetGameInfo
	{
		get {
			return gameinfo;
		}
	}

	/// <summary>
	/// Valid only after StartGame has stored a GameInfo, because gameinfo starts null.
	/// </summary>
	internal GameInfo.Mode GameMode
	{
		get {
			return gameinfo.GameMode;
		}
	}

	// 开启游戏
	internal void StartGame(GameInfo info)
	{
		// Closes all dialogs and frees digit displays before the new scene loads.
		fsb_evt = FishSocketBackEvent.IntoGame;

		UI.GlobalUI.instance.CloseAllBox();
        UI.GlobalUI.instance.FreeAllDigital();
		// 开启游戏
		gameinfo = info;

        // gameinfo is assigned above before ShowLoading runs, because ShowLoading reads
        // gameinfo.GameMode. The loading background is the texture of the mode's first map type,
        // or null when the mode has no map types.
        List<BackGrourdType> types = com.brabenor.game.fish.GameMapData.GetMapTypes(info.GameMode);
        Texture2D logo = instance.GetLogoTex();
        // The Zhajinhua mode uses its serialized logo; every other mode uses the downloaded logo,
        // which may be null.
        if (GameInfo.Mode.ROOM_TYPE_ZHAJINHUA == info.GameMode )
            logo = logo_ysz;
        // loading
        ShowLoading(true, types.Count == 0 ? null : com.brabenor.game.fish.GameMapData.GetTexture(types[0]), 
            logo);

        // The scenes game, pearl_table and game5 first load the GameGuide scene; any other scene
        // name, such as Menu, is loaded directly.
        if (gameinfo.GetSecenName().Equals("game") || gameinfo.GetSecenName().Equals("pearl_table") || gameinfo.GetSecenName().Equals("game5"))
        {
            loading.Load("GameGuide", OnStarGameBefore);
        }
        else
        {
            loading.Load(gameinfo.GetSecenName(), OnStarGameBefore);
        }

        // Set after the load is requested, so any StartGame call counts as having played.
        g_switch.gamed_switch = true;
	}

	/// <summary>
	/// Passed to loading.Load as its callback; it only yields a two-second wait.
	/// </summary>
	IEnumerator OnStarGameBefore()
	{
		yield return new WaitForSeconds (2f);
	}
	/// <summary>
	/// Instantiates the loading prefab, configures its LoadingPropmt component when one is present,
	/// and hands the prefab to GlobalUI to display.
	/// </summary>
	private void ShowLoading(bool isShowPrompt, Texture texture_bg, Texture2D texture_logo)
	{
		GameObject prefab =Instantiate (loading_prefab) as GameObject;
		if (prefab) {
			
            loading_prompt = prefab.GetComponent<com.brabenor.fish.LoadingPropmt>();
			if (loading_prompt) {
                loading_prompt.SetLogoTex(texture_logo);
                // The text prompt is shown only while the exchange switch is on.
                loading_prompt.SetTextPormptActive(g_switch.exchange_switch);
                // Zhajinhua gets empty tip text; other modes get the tip text from the logo
                // downloader.
                if (GameInfo.Mode.ROOM_TYPE_ZHAJINHUA == gameinfo.GameMode)
                {
                    loading_prompt.SetTextPormpt(gameinfo.GameMode, string.Empty);
                }
                else
                    loading_prompt.SetTextPormpt (gameinfo.GameMode, Logo.GetTipsText());
				loading_prompt.SetBackGroungTexture (texture_bg);
                if (null != gameinfo)
                {
                    // The ten-thousand and facc1v1 modes set the loading speed to 0.018.
                    if (GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND == gameinfo.GameMode || GameInfo.Mode.ROOM_TYPE_FACC1v1 == gameinfo.GameMode)
                    {
                        loading_prompt.SetSpeed(0.018f);
                    }
                }
			}

            UI.GlobalUI.instance.com.ShowLoading(prefab);
		}
	}

    /// <summary>
    /// Returns a new array holding the ASCII bytes I, G, J, S on each call, so a caller that
    /// modifies it does not affect other callers.
    /// </summary>
    internal byte[] GetHead()
    {
        return new byte[] { (byte)'I', (byte)'G', (byte)'J', (byte)'S' };
    }

	internal com.brabenor.account.GameAccount GetCurrentAccount()
	{
		return account_curr;
	}

	internal void SetCurrentAccount(com.brabenor.account.GameAccount account)
	{
		account_curr = account;
	}

    string niuniu_package_name;


	/// <summary>
	/// Frees digit displays and loads the Menu scene; the overload below does the same without the
	/// warning log.
	/// </summary>
	internal void BackToMenu()
	{
        UI.GlobalUI.instance.FreeAllDigital();
        com.brabenor.tool.TestTool.LogWarning("---GlobalObject------BackToMenu---------");
        loading.Load("Menu");
	}

    public void BackToMenu(bool yes)
    {
        UI.GlobalUI.instance.FreeAllDigital();
        loading.Load("Menu");
    }
	IEnumerator OnMenuBefore()
	{
		yield return new WaitForSeconds (2f);
	}

	public string curr_treasure_id;
	internal void PlayGameBgMusic(BackGrourdType type)
	{
		PlayGameBgMusic (type, true);
	}
    // 添加获取当 前背景类型的接口
    private BackGrourdType currentType = 0;
    public BackGrourdType getCurrentBackGroundType()
    {
        return currentType;
    }
    /// <summary>
    /// Maps a background type to a GameSound BGM slot. Lobby maps to 0, pm_betbgmusie to 2,
    /// pm_runbgmusie to 3 and ShenMiKa to 4. Value 0, the listed maps, Treasure and PearlTable map
    /// to 1, and any unlisted type keeps index 0 and so plays the lobby slot. For example,
    /// PearlTable leads to PlayBGM(1, loop). Any exception is logged as a warning instead of
    /// reaching the caller.
    /// </summary>
    internal void PlayGameBgMusic(BackGrourdType type, bool loop)
	{
		try {
            StopBGM();
            int index = 0;
            currentType = type;
            if (0 == type)
                index = 1;
            else if (BackGrourdType.Map_6 == type)
                index = 1;
            else if (BackGrourdType.Map_9 == type)
                index = 1;
            else if (BackGrourdType.Map_1 == type)
                index = 1;
            else if (BackGrourdType.Map_2 == type)
                index = 1;
            else if (BackGrourdType.Map_3 == type)
                index = 1;
            else if (BackGrourdType.Map_5 == type)
                index = 1;
            else if (BackGrourdType.Map_7 == type)
                index = 1;
            else if (BackGrourdType.pm_betbgmusie == type)
                index = 2;
            else if (BackGrourdType.pm_runbgmusie == type)
                index = 3;
            else if (BackGrourdType.Lobby == type)
                index = 0;
            else if (BackGrourdType.ShenMiKa == type)
                index = 4;
            else if (BackGrourdType.Treasure == type)
                index = 1;
            else if (BackGrourdType.PearlTable == type)
                index = 1;
                
            sound.PlayBGM(index, loop);
        } catch (Exception ex) {
			Debug.LogWarning (ex + "----PlayGameBgMusic---haven't    " + type);
		}
	}

	internal void StopBGM()
	{
		sound.StopBGM ();
	}

	internal void StopAllSound()
	{
		sound.StopAllSound ();
	}

	internal void StopSound(SoundGroupType grouptype)
	{
		sound.StopSound (grouptype);
	}

	/// <summary>
	/// Plays the given clip once, without looping; the index defaults to the group's first clip.
	/// </summary>
	internal void PlaySound(SoundGroupType grouptype, int index = 0)
	{
		PlaySound (grouptype, index, false);
	}

	internal void PlaySound(SoundGroupType grouptype, int index, bool loop)
	{
		try {
			sound.PlaySound (grouptype, index, loop);
		} catch (Exception ex) {
			Debug.LogWarning (ex + "----PlayGameBgMusic---haven't    " + grouptype);
		}
	}

    /// <summary>
    /// Select-box callback: when confirmed, it passes the configured niuniu link to the APK
    /// updater. The box is destroyed whether the choice is yes or no.
    /// </summary>
    void SureDownLoadApk(SelectMessageBox box, bool b, System.Object[] objs)
    {
        if (b)
        {
            ApkInterface.UpdateAPK(g_switch.niuniu_link);
        }
        box.Destroy();
    }

    /// <summary>
    /// Returns null when no logo downloader is assigned.
    /// </summary>
    internal Texture2D GetLogoTex()
    {
        if (this.Logo)
        {
            return this.Logo.GetLogoTex();
        }
        return null;
    }

    /// <summary>
    /// Logs an analytics event, then tries the installed app. If that fails, it shows a download
    /// confirmation when a niuniu link is set, and otherwise shows the Wait_Release text.
    /// </summary>
    internal void OpenNiuNiuPackage()
    {
        com.brabenor.commonality.GameAnalytics.Event("NiuNiuGame", null, -1);
        if (string.IsNullOrEmpty(niuniu_package_name) || !OpenPackage(niuniu_package_name))
        {
            if (!string.IsNullOrEmpty(GlobalObject.g_switch.niuniu_link))
            {
                UI.GlobalUI.instance.ShowSelectMessage(UI.GlobalUI.instance.GetText("NiuNiu_Link"),
                    new UI.CallbackSelect(SureDownLoadApk), false);
            }
            else
                UI.GlobalUI.instance.ShowMessage(UI.GlobalUI.instance.GetText("Wait_Release"));
        }
    }

    /// <summary>
    /// Uses Unity's Android bridge to get UnityPlayer.currentActivity, its PackageManager and the
    /// launch intent for pkgName. A null intent returns false without launching anything. Any
    /// exception, including one from calling the bridge off Android, also returns false. The using
    /// blocks release each Java reference when the block ends.
    /// </summary>
    internal bool OpenPackage(string pkgName)
    {
        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageMgr = activity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        using (AndroidJavaObject intent = packageMgr.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
                        {
                            if (null != intent)
                            {
                                activity.Call("startActivity", intent);
                                return true;
                            }
                            else
                                return false;
                        }
                    }
                }
            }
        }
        catch
        {
            return false;
        }
    }
}
