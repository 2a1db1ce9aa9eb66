/*
 * Talks to the account server over a SocketThread, and adds TestAccountServer, which answers the
 * same requests locally from a text file. Each public request stores a Request holding the
 * account, a connect callback and a response callback, then starts a connection. When OnConnect
 * sees the socket connect, it runs the stored connect callback, which sends a length-prefixed JSON
 * message. OnRecieve closes the socket, splits the reply into err_code, err_msg and payload, and
 * hands them to that same Request. Its response callback then reports to the IAccountClient set by
 * SetClient.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using System.Text;
using com.brabenor.tool;
using com.brabenor.socket;
using com.brabenor.account;

namespace com.brabenor.account
{

    public class AccountServer: IAccountServer
    {

        /// <summary>
        /// Receives every outcome. It must be set through SetClient before any reply or connection
        /// event arrives.
        /// </summary>
        IAccountClient client;

        private SocketThread socket;

        /// <summary>
        /// The single pending request. Every Request* method replaces it, and OnRecieve and
        /// OnConnect act on whichever one is current.
        /// </summary>
        private Request request;

        private GameConfig config;

        public byte[] head ={89,74,83,75};
     
        Encoding encoder = Encoding.UTF8;

        /// <summary>
        /// Read once at construction and sent as "deviceID" with each sso_login.
        /// </summary>
        string deviceID;
        /// <summary>
        /// Registers both socket callbacks here; Destroy removes them.
        /// </summary>
        public AccountServer(SocketThread socket,GameConfig config)
        {
            this.socket = socket;
            this.socket.RegistListener(OnRecieve);
            this.socket.RegistConnect(OnConnect);
            this.config = config;
            deviceID =  UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
     
        /// <summary>
        /// Treats each received buffer as one complete UTF-8 JSON reply. The socket is disconnected
        /// and its events cleared before parsing, so one connection serves one request and reply.
        /// </summary>
        void OnRecieve(byte[] obj)
        {
            socket.DisConnect();
            socket.ClearEvent();

            string result = encoder.GetString(obj);
            TestTool.Log("Account","Recieve:"+result);
            Dictionary<string, object> dic = Json.Deserialize(result) as Dictionary<string, object>;
            // err_code is required and is unboxed straight to int. A missing key, or a number the
            // parser boxed as another type, throws here.
            int err_code =(int)dic["err_code"];
            string err_msg = null;
            if (dic.ContainsKey("err_msg"))
            {
                err_msg = (string)dic["err_msg"];
            }
            Payload payload = null;
            // payload is optional and stays null when the key is absent.
            if (dic.ContainsKey("payload"))
            {
                payload = new Payload(dic["payload"] as Dictionary<string, object>);
            }

            // Porcess sets the received flag that OnConnect checks on EvtDisConnect.
            request.Porcess(err_code,err_msg,payload);
        }

        public void SetClient(IAccountClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Nothing is sent yet. The sso_login message goes out from OnAuthConnect once OnConnect
        /// sees EvtConnectSuccess.
        /// </summary>
        public void RequestLoginAccount(Account account)
        {
            this.request = new Request(account,OnAuthConnect,OnAuthProcess);
            this.socket.StartConnect();
            TestTool.Log("Account","RequestLoginAccount Start");
        }

        /// <summary>
        /// On success the seven fields are cast directly from payload. A missing user_id or sex
        /// throws on the int unboxing, while missing strings become null. On failure the client
        /// gets a null GameAccount.
        /// </summary>
        void OnAuthProcess(Account account,int err_code, string err_msg,Payload payload)
        {
            TestTool.Log("Account","OnAuthProcess :"+err_code+"  "+err_msg);
            if (err_code == 0)
            {
                int user_id = (int)payload.Get("user_id");
                string token = (string)payload.Get("token");
                string agent_server = (string)payload.Get("agent_server");
                string nickname = (string)payload.Get("nickname");
                string avatar = (string)payload.Get("avatar");
                int sex =  (int)payload.Get("sex");
                string mobile = (string)payload.Get("mobile");
                GameAccount gameAccount = new GameAccount(user_id,token, agent_server, nickname, avatar, sex, mobile);
                client.ResponseLogin(account, gameAccount, err_code, err_msg);
            }
            else
            {
                client.ResponseLogin(account, null, err_code, err_msg);
            }
        }
        /// <summary>
        /// Builds the sso_login body from the account's credentials, the configured agent and game,
        /// and the device identifier.
        /// </summary>
        void OnAuthConnect(Account account)
        {
            TestTool.Log("Account","OnAuthConnect :"+account.GetUserName());
            Payload payload = new Payload();
            payload.Set("username", account.GetUserName()).
                Set("password", account.GetPWD()).
                Set("agent", config.agent).
                Set("game_id", config.game).
                Set("deviceID",deviceID);
            SendData(SSO_MSG_CMD_C2S.sso_login, payload);
        }

        /// <summary>
        /// Frames the message as a 2-byte big-endian length followed by the UTF-8 JSON of {cmd,
        /// payload}. Example: a 300-byte body gives length bytes 0x01 0x2C, then the 300 bytes, for
        /// a 302-byte buffer.
        /// </summary>
        void SendData(SSO_MSG_CMD_C2S cmd,Payload data)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("cmd", cmd);
            dic.Add("payload", data.dic);
            string datastr = Json.Serialize(dic);
            // The byte count is cast to ushort, so counts of 65536 or more wrap and the prefix no
            // longer matches the body.
            ushort datalength = (ushort)encoder.GetByteCount(datastr);
            byte[] buffer = new byte[datalength + 2];
            byte[] bytelength = BitConverter.GetBytes(datalength);
            // BitConverter gives host byte order; reversing on little-endian hosts makes the
            // prefix big-endian everywhere.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytelength);
            }
            Array.Copy(bytelength, 0, buffer, 0, bytelength.Length);
            // An empty string writes no body, which leaves only the two length bytes.
            if (!string.IsNullOrEmpty(datastr))
            {
                encoder.GetBytes(datastr, 0, datastr.Length, buffer, bytelength.Length);
            }
            TestTool.Log("Account","Send Data:"+socket+"  "+cmd);
            socket.SendData(buffer);
        }

        /// <summary>
        /// Guest login takes two round trips. First an sso_regist in "gen" mode returns a username
        /// and password, then OnRegistGuestProcess starts a normal login with them.
        /// </summary>
        public void RequestLoginGuest(Account account)
        {
            TestTool.Log("Account","RequestLoginGuest");
            this.request = new Request(account, OnRegisetGuestConnect, OnRegistGuestProcess);
            this.socket.StartConnect();
        }

        /// <summary>
        /// Registers with the account's own credentials using mode "reg". The result goes to
        /// ResponseRegist, and no login follows.
        /// </summary>
        public void RequestRegist(Account account)
        {
            TestTool.Log("Account","RequestRegist:"+account);
            this.request = new Request(account, OnRegisetConnect, OnRegistProcess);
            this.socket.StartConnect();
        }


        /// <summary>
        /// On success the server-issued credentials are stored on the same Account, and
        /// RequestLoginAccount replaces the current Request and reconnects. The client therefore
        /// hears ResponseLogin for a successful guest login, and ResponseRegist only when
        /// generation fails.
        /// </summary>
        void OnRegistGuestProcess(Account account, int err_code, string err_msg, Payload payload)
        {
            TestTool.Log("Account","OnRegistGuestProcess:"+err_code+"  "+err_msg);
            if (err_code == 0)
            {
               string username=(string) payload.Get("username");
               string password = (string)payload.Get("password");
               account.SetGuest(username, password);
               TestTool.Log("Account", "ResponseRegist:" + account + "  " + username);
               RequestLoginAccount(account);
            }
            else
            {
                client.ResponseRegist(account, err_code, err_msg);
            }
        }

        /// <summary>
        /// Sends whatever username and password the account holds at that moment, with mode "gen".
        /// </summary>
        void OnRegisetGuestConnect(Account account)
        {
            Payload payload = new Payload();
            payload.Set("username", account.GetUserName()).
                Set("password", account.GetPWD()).
                Set("agent",config.agent).
                Set("mode", "gen");
            TestTool.Log("Account","OnRegisetGuestConnect");
            SendData(SSO_MSG_CMD_C2S.sso_regist, payload);
        }

        void OnRegistProcess(Account account,int err_code, string err_msg, Payload payload)
        {
            TestTool.Log("Account","OnRegistProcess:"+err_code+"  "+err_msg);
            if (err_code == 0)
            {
                client.ResponseRegist(account, err_code, err_msg);
            }
            else
            {
                client.ResponseRegist(account, err_code, err_msg);
            }
        }

        void OnRegisetConnect(Account account)
        {
            TestTool.Log("Account","OnRegisetConnect:"+account);
            Payload payload = new Payload();
            payload.Set("username", account.GetUserName()).
                Set("password", account.GetPWD()).
                Set("agent", config.agent).
                Set("mode", "reg");
            SendData(SSO_MSG_CMD_C2S.sso_regist, payload);
        }

        /// <summary>
        /// Maps socket events onto client callbacks. A successful connect sends the pending
        /// request's message, both connect-failure events become ResponseNetError, and a timeout
        /// becomes ResponseNetTimeOut.
        /// </summary>
        public void OnConnect(SocketEvent evt)
        {
            TestTool.Log("Account", "On Account Server Connect:" + evt+"  "+request);
            if (evt == SocketEvent.EvtConnectSuccess)
            {
                if (request != null)
                {
                    request.Run();
                }
            }
            else if (evt == SocketEvent.EvtConnectFailed)
            {
                client.ResponseNetError();
            }
            else if (evt == SocketEvent.EvtConnectCheckFailed)
            {
                client.ResponseNetError();
            }
            else if (evt == SocketEvent.EvtDisConnect)
            {
                // A disconnect counts as a network error only while the current request has no
                // reply. Once a reply has been processed, the disconnect reports nothing.
                if (!request.HasRecieve())
                {
                    client.ResponseNetError();
                }
            }
            else if (evt == SocketEvent.EvtSocketTimeout)
            {
                client.ResponseNetTimeOut();
            }
        }

        /// <summary>
        /// Removes the two callbacks added by the constructor, so this instance stops reacting to
        /// the socket.
        /// </summary>
        public void Destroy()
        {
            this.socket.RemoveListener(OnRecieve);
            this.socket.RemoveConnect(OnConnect);
        }

        /// <summary>
        /// Wraps the third-party token in an Account of type Third, using the token as the username
        /// and an empty password. The suggested nickname is kept for the agent_login message.
        /// </summary>
        public void RequestLoginThird(string token,String sugg_nick)
        {
            Account account = new Account(token, string.Empty, Account.AccountType.Third);
            account.SetToken(token, sugg_nick);
            TestTool.Log("Account", "RequestRegist:" + account);
            this.request = new Request(account, OnLoginThirdConnect, OnLoginThirdProcess);
            this.socket.StartConnect();
        }

        /// <summary>
        /// Reads the same fields as OnAuthProcess plus agent_uid and reports through
        /// ResponseThirdLogin. A failure passes a null GameAccount and an empty agent_uid.
        /// </summary>
        void OnLoginThirdProcess(Account account, int err_code, string err_msg, Payload payload)
        {
            UnityEngine.Debug.Log("OnLoginThirdProcess:" + account + "  err_code " + err_code + "  err_msg:" + err_msg);
            if (err_code == 0)
            {
                int user_id = (int)payload.Get("user_id");
                string token = (string)payload.Get("token");
                string agent_server = (string)payload.Get("agent_server");
                string nickname = (string)payload.Get("nickname");
                string avatar = (string)payload.Get("avatar");
                int sex = (int)payload.Get("sex");
                string mobile = (string)payload.Get("mobile");

                string agent_uid = (string)payload.Get("agent_uid");
                GameAccount gameAccount = new GameAccount(user_id, token, agent_server, nickname, avatar, sex, mobile);
                client.ResponseThirdLogin(account, gameAccount, agent_uid, err_code, err_msg);
            }
            else
            {
                client.ResponseThirdLogin(account, null, string.Empty, err_code, err_msg);
            }
        }

        void OnLoginThirdConnect(Account account)
        {
            Payload payload = new Payload();
            payload.Set("agent_token", account.GetToken()).
                Set("game_id", config.game).
                Set("agent", config.agent);
            string sugg_nick = account.GetSuggNick();
            // sugg_nick is added only when non-empty, so the server never receives an empty one.
            if(!string.IsNullOrEmpty(sugg_nick))
            {
              payload.Set("sugg_nick",sugg_nick);
            }
            TestTool.Log("Account", "OnLoginThirdConnect");
            SendData(SSO_MSG_CMD_C2S.agent_login, payload);
        }

        /// <summary>
        /// One pending operation. Run sends its message once connected, and Porcess reports the
        /// reply. recieve starts false and turns true on the first reply.
        /// </summary>
        class Request
        {
            Account account;

            OnConnect fun;

            Preocess progress;

            bool recieve;

            public Request(Account account, OnConnect fun, Preocess progress)
            {
                this.account = account;
                this.fun = fun;
                this.progress = progress;
            }

            public void Run()
            {
                fun.Invoke(this.account);
            }

            internal void Porcess(int err_code, string err_message, Payload payload)
            {
                recieve = true;
                progress.Invoke(this.account, err_code, err_message, payload);
            }

            internal bool HasRecieve()
            {
                return recieve;
            }

            public delegate void OnConnect(Account account);

            public delegate void Preocess(Account account, int err_code, string err_msg, Payload payload);
        }
    }

}

public partial class TestAccountServer:IAccountServer{

    /// <summary>
    /// Name handed to FileAccess for both reading and writing the account list.
    /// </summary>
    const string file = "server";

    IAccountClient client;

    /// <summary>
    /// In-memory copy of the file; every addition rewrites the whole file through SaveServer.
    /// </summary>
    List<DataAccount> list_account;

    public TestAccountServer()
    {
        this.list_account = new List<DataAccount>();
        ReadServer();
    }

    /// <summary>
    /// Reading stops at the first empty line or at the first line with fewer than three
    /// comma-separated fields; the id is the last field and the password what lies between.
    /// A non-numeric id makes int.Parse throw.
    /// </summary>
    void ReadServer()
    {
        string datastring = FileAccess.ReadFileString(file);
        System.IO.StringReader reader = new System.IO.StringReader(datastring);
        string line;
        while (!string.IsNullOrEmpty(line = reader.ReadLine()))
        {
            string[] dic = line.Split(',');
            if (dic.Length < 3)
            {
                break;
            }
            this.list_account.Add(new DataAccount(dic[0], string.Join(",", dic, 1, dic.Length - 2),int.Parse(dic[dic.Length - 1])));
        }
    }

    /// <summary>
    /// Rewrites the whole file, joining lines with "\n" and adding no trailing newline. Usernames
    /// containing commas will not read back.
    /// </summary>
    void SaveServer()
    {
        string server = string.Empty;
        for (int i = 0; i < list_account.Count; i++)
        {
            server +=list_account[i].username+","+list_account[i].pwd+","+list_account[i].id;
            if (i != list_account.Count - 1)
            {
                server += "\n";
            }
        }
        FileAccess.WriteFileString(file, server);
    }

    /// <summary>
    /// Linear search by exact username match; a null account returns null. Passwords are not
    /// compared here.
    /// </summary>
    DataAccount Exsit(Account account)
    {
        if (account != null)
        {
            for (int i = 0; i < list_account.Count; i++)
            {
                if (account.GetUserName() == list_account[i].username)
                {
                    return list_account[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// An existing username is left as is, so the first stored password stays.
    /// </summary>
    public void NewAccount(Account account)
    {
        if (Exsit(account) != null)
        {
            return;
        }
        var da = new DataAccount(account.GetUserName(), account.GetPWD(),GetRandomID());
        this.list_account.Add(da);
        SaveServer();
    }

    /// <summary>
    /// Unity's integer Range excludes its upper bound, so ids run from 10000 to 99999998. They are
    /// not checked against ids already in use.
    /// </summary>
    int GetRandomID()
    {
        return UnityEngine.Random.Range(10000, 99999999);
    }

    public void SetClient(IAccountClient client)
    {
        this.client = client;
    }

    /// <summary>
    /// Returns code 1 for an unknown username, 2 for a wrong password, and 0 with a GameAccount on
    /// success. The error texts come from AccountManager.
    /// </summary>
    public void RequestLoginAccount(Account account)
    {
        DataAccount da = Exsit(account);
        TestTool.Log("Account","Progress Login"+da);
        if (da == null)
        {
            client.ResponseLogin(account, null, 1,AccountManager.instance.GetText("Account_Invalid_ID"));
        }
        else if (da.pwd != account.GetPWD())
        {
            client.ResponseLogin(account, null, 2,AccountManager.instance.GetText("Account_Invalid_Password"));
        }
        else
        {
            GameAccount gameAccount = GetGameAccount(da);
            client.ResponseLogin(account, gameAccount, 0, null);
        }
    }
    /// <summary>
    /// Combines the stored id with an empty token, an empty agent server and fixed profile values.
    /// </summary>
    GameAccount GetGameAccount(DataAccount account)
    {
        return new GameAccount(account.id, string.Empty, string.Empty,"Ttt","tx-1",0,"0");
    }

    /// <summary>
    /// Nothing is stored, so every guest login gets a fresh random id.
    /// </summary>
    public void RequestLoginGuest(Account account)
    {
        GameAccount gameAccount = new GameAccount(GetRandomID(), string.Empty, string.Empty, "Ttt", "tx-1", 0, "0");
        client.ResponseLoginGuest(account,gameAccount,0,null);
    }

    /// <summary>
    /// Returns code 1 when the username is taken. Otherwise it saves the account and returns 0.
    /// </summary>
    public void RequestRegist(Account account)
    {
        DataAccount da = Exsit(account);
        if (da != null)
        {
            client.ResponseRegist(account, 1, AccountManager.instance.GetText("Account_Exsit"));
        }
        else
        {
            NewAccount(account);
            client.ResponseRegist(account, 0, null);
        }
    }

    public void Destroy()
    {
        
    }

    /// <summary>
    /// One record of the file: username, password and numeric id.
    /// </summary>
    class DataAccount
    {
        public string username, pwd;
        public int id;
        public DataAccount(string username, string pwd,int interialid)
        {
            this.username = username;
            this.pwd = pwd;
            this.id = interialid;
        }
    }
}
