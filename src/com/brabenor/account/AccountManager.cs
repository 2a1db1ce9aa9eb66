/*
 * Unity component that, in Start, loads the account, version and text configs, points the socket
 * at the configured server and builds the AccountClient. The client talks to a TestAccountServer
 * when is_test is set, otherwise to an AccountServer over the socket. Start also publishes the
 * component through the static instance field, which AccountClient uses for texts, error messages
 * and the agent uid handoff, so those calls need Start to have run. Show creates the login UI once
 * and stores the platform and login callback; login results reach the game through on_login.
 */
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.socket;
using com.brabenor.ui;
using LitJson;
using com.brabenor.commonality;

namespace com.brabenor.account
{
    public class AccountManager : MonoBehaviour,RequestCallback
    {
        public delegate void OnLoginCallback(GameAccount account, int error, string msg);
        public const string tag_account = "Account";
        
        [SerializeField]
        private AccountUIManager ui_prefab;
        [SerializeField]
        private SocketThread socket;

        [SerializeField]
        private bool is_test;
        public static AccountManager instance;

        private AccountClient account_client;
        private OnLoginCallback on_login;
        private AccountUIManager curr_ui;
        private Config config;
        private Config config_text;
        public GameConfig game_config;
        private com.brabenor.platform.PlatformProcess platform;
        public bool test_open_ip_set;
        public static string token=string.Empty;

        public static string matchVSUserJson = string.Empty;
        void Start()
        {
            config = Config.CreateConfigWithFile("Data/config_account");
            Config config_version = Config.CreateConfigWithFile("Data/config_version");
            config_text = Config.CreateConfigWithFile("Data/config_account_text");
            instance = this;
            game_config = new GameConfig(config, config_version);
            // The socket gets the configured ip and port together with the header bytes from
            // GetHead. SetIP later reuses the same port and header.
            socket.SetIP(game_config.ip, game_config.port, GetHead());
            if (is_test)
            {
                account_client = new AccountClient(new TestAccountServer());
            }
            else
            {
                account_client = new AccountClient(new AccountServer(socket, game_config));
            }

            com.brabenor.plugin.JPush.Init();
        }

        private void OnDestroy()
        {
            account_client.Destroy();
        }

        public int GetPort()
        {
            // Reads and parses the port on every call. int.Parse throws if the configured text is
            // not an integer.
            return int.Parse(config.GetValue("port"));
        }

        public byte[] GetHead()
        {
            // Builds a new four-byte array on each call.
            return new byte[] { 89, 74, 83, 75 };
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void onSuccess(int type, string json)
        {
            // Only the cross-token request type is handled. Its JSON response is written unchanged
            // to user.txt under Application.persistentDataPath.
            if (type == KOWebRequest.TYPE_GET_ACROSSTOKEN)
            {
                AccrossTokenEntry entry = KOWebRequest.Deserialize<AccrossTokenEntry>(json);
                FileUtils.writeFile(Application.persistentDataPath, "user.txt", json);
            }
        }
        public void onFailed(int type, int status, string message)
        {
        }

        public void setUser(string user)
        {
            Debug.Log("setUser:"+user);
            // Stored in a static field, so the value is shared by all code reading it, regardless
            // of instance.
            matchVSUserJson = user;
        }

        internal void Hide()
        {
            if (curr_ui != null)
            {
                // Destroying the UI and clearing the field makes the next Show build a new UI from
                // the prefab.
                Destroy(curr_ui.gameObject);
                this.curr_ui = null;
            }
        }

        internal void Show(OnLoginCallback on_login, com.brabenor.platform.PlatformProcess platform, AccountClient.OnLoginConnetCallback on_connect)
        {
            this.platform = platform;
            // The UI is created only while none exists, and it is linked to the client in both
            // directions.
            if (curr_ui == null)
            {
                curr_ui = Instantiate(ui_prefab, ui_prefab.transform.position, ui_prefab.transform.rotation) as AccountUIManager;
                curr_ui.transform.parent = transform;
                account_client.BindUI(curr_ui);
                curr_ui.SetAccountClient(account_client);
            }
            // Each call shows the login screen again and replaces the connect and login callbacks
            // with the ones given.
            curr_ui.ShowLogin(platform);
            account_client.RigistConnetCallBack(on_connect);
            this.on_login = on_login;

            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login);
        }

        public void ResponseLogin(GameAccount account, int err_code, string err_msg)
        {
            // The push alias is the game account id as a string. A third-party login skips this
            // step, because its result goes through OnLoginThirdFromServer instead.
            com.brabenor.plugin.JPush.SetAlias(account.id + "");
            on_login(account, err_code, err_msg);
        }

        internal string GetText(string p)
        {
            return config_text.GetValue(p);
        }

        internal void LogoutAccount()
        {
            account_client.LogoutAccount();
        }

        internal void UpdatePassword(string password)
        {
            account_client.UpdatePassword(password);
        }

        internal void LoginThird(string token, string sugg_nick)
        {
            account_client.LoginThird(token, sugg_nick, OnLoginThirdFromServer);
        }

        private void OnLoginThirdFromServer(GameAccount account, int err_code, string err_msg)
        {

            on_login(account, err_code, err_msg);
        }

        internal void LoginThirdError(string param)
        {
            // The same error path as network failures, but with the token-error text.
            OnLoginError(GetText("Account_Tocken_Error"));           
        }

        public void OnLoginError(string txt)
        {
            // Needs a live UI from Show. Closing the message runs OnReLogin, which destroys the
            // box and returns the UI to login.
            this.curr_ui.ShowMessage(txt, new CallbackSingle(OnReLogin));
            account_client.ShowConneet(false);
        }

        private void OnReLogin(MessageBox box, object[] objs)
        {
            box.Destroy();
            this.curr_ui.ReLogin();
        }

        internal string GetAgent()
        {
            return game_config.agent;
        }

        internal void SetAgentUid(string agent_uid, bool token_sucess)
        {
            // The platform comes from the last Show call. It is told the token result first, then
            // given the agent uid.
            this.platform.OnThirdToken(token_sucess);
            this.platform.SetAgentUid(agent_uid);
        }

        internal void SetIP(string ip)
        {
            this.socket.SetIP(ip, game_config.port, GetHead());
        }
    }
}
