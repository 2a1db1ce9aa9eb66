/*
 * Keeps a remembered list of at most five logins, loaded from and saved to the local "account"
 * file, and sends login, guest, third-party and registration requests to an IAccountServer. Each
 * request stores its callback in a field and shows the connecting indicator. The server later
 * calls the matching Response method, which sets the current account, invokes the stored callback
 * and hides the indicator. Only a successful normal login also updates the list and rewrites the
 * file. There is a single login-callback field, so a new login request replaces the callback of
 * one still waiting.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.account
{
    // 客户端账户逻辑
    public class AccountClient : IAccountClient
    {
        public delegate void OnLoginCallback(GameAccount account, int error, string msg);
        public delegate void OnRegistCallback(Account account, int error, string msg);
        public delegate void OnLoginConnetCallback(bool show,string text="");
        public delegate void OnDeleteAccountCallback();

        /// <summary>
        /// LoadAccess and WriteAccess both pass this name to FileAccess, so they read and write the
        /// same stored list.
        /// </summary>
        private const string file = "account";

        private List<Account> list_account;
        /// <summary>
        /// Once this many entries are held, NewAccount drops the entry at index 0, which is the
        /// oldest.
        /// </summary>
        private int max_size = 5;
        private IAccountServer server;
        private OnRegistCallback fun_regist;
        private OnLoginCallback fun_login;
        private OnLoginConnetCallback fun_loginconnet;
        private OnDeleteAccountCallback fun_delete;
        
        /// <summary>
        /// Set only by successful login responses. LogoutAccount and UpdatePassword use it, so they
        /// expect a login to have succeeded first.
        /// </summary>
        private Account account_curr;
        private AccountUIManager ui;

        public AccountClient(IAccountServer server)
        {
            list_account = new List<Account>();
            this.server = server;
            // Registering with the server is what lets it call back into the Response methods
            // below.
            this.server.SetClient(this);
            LoadAccess();
        }

        public void BindUI(AccountUIManager ui)
        {
            this.ui = ui;
        }

        public void RigistConnetCallBack(OnLoginConnetCallback callback)
        {
            this.fun_loginconnet = callback;
        }

        // 加载本地登录账号
        private void LoadAccess()
        {
            string str_file = FileAccess.ReadFileString(file);
            if (string.IsNullOrEmpty(str_file))
            {
                return;
            }
            // Each newline-separated line becomes one account, appended in file order, so the
            // oldest account loads first.
            string[] strs = str_file.Split('\n');
            for (int i = 0; i < strs.Length; i++)
            {
                string[] str = strs[i].Split(',');
                int type;
                // Example: "bob,pa,ss,0" splits into four parts and the last parses as 0, giving
                // name "bob", password "pa,ss" (the middle parts rejoined) and type Reg. "bob,0"
                // has only two parts, so it takes the else branch with password "0". A line
                // without a comma gets an empty password.
                if (str.Length > 2 && int.TryParse(str[str.Length - 1], out type))
                {
                    list_account.Add(new Account(str[0], string.Join(",", str, 1, str.Length - 2), (Account.AccountType)type));
                }
                else
                {
                    list_account.Add(new Account(str[0], string.Join(",", str, 1, str.Length - 1), Account.AccountType.Reg));
                }
            }
        }

        // 写入本地账号文件
        private void WriteAccess()
        {
            string access = string.Empty;
            for (int i = 0; i < list_account.Count; i++)
            {
                // Each line is name, password and type number. Entries are separated by newlines
                // with no trailing newline, which matches what LoadAccess parses.
                access += list_account[i].GetUserName() + "," + list_account[i].GetPWD() + "," + list_account[i].GetAccountType();
                if (i != list_account.Count - 1)
                {
                    access += "\n";
                }
            }
            Debug.Log("write account:" + list_account.Count);
            FileAccess.WriteFileString(file, access);
        }

        public Account GetLastAccount()
        {
            // NewAccount appends, so the list runs from oldest to newest and the last entry is the
            // most recent successful login. Returns null when nothing is saved.
            if (list_account.Count > 0)
            {
                return list_account[list_account.Count - 1];
            }
            return null;
        }

        // 向列表添加账户
        private void NewAccount(Account account)
        {
            // Removing any entry with the same user name first keeps names unique and moves a
            // repeat login to the end. It also means the size cap is checked without the
            // duplicate.
            DeleteAccount(account);
            if (list_account.Count >= max_size)
            {
                list_account.RemoveAt(0);
            }
            list_account.Add(account);
        }

        // 删除指定账号
        private void DeleteAccount(Account account)
        {
            // Walks backwards so that RemoveAt does not shift entries still to be checked.
            // Matching is by user name only, and every match is removed.
            for (int i = list_account.Count - 1; i >= 0; i--)
            {
                if (list_account[i].GetUserName() == account.GetUserName())
                {
                    list_account.RemoveAt(i);
                }
            }
        }

        public void ShowConneet(bool show, bool regist = false)
        {
            // When showing, the regist flag picks the registration or login text. When hiding, no
            // text is passed, so the delegate's default empty string applies. Nothing happens if
            // no connect callback is registered.
            if (show)
            {
                if (fun_loginconnet != null)
                {
                    if (regist)
                    {
                        fun_loginconnet(show, AccountManager.instance.GetText("Regist_Login"));
                    }
                    else
                    {
                        fun_loginconnet(show, AccountManager.instance.GetText("Connet_Login"));
                    }
                }
            }
            else
            {
                if (fun_loginconnet != null)
                    fun_loginconnet(show);
            }
        }

        // 账号登录
        public void LoginAccount(string id, string password, OnLoginCallback fun)
        {
            ShowConneet(true);
            fun_login = fun;
            // Builds a fresh Reg account from the typed credentials. It is saved only if
            // ResponseLogin receives a zero error code.
            server.RequestLoginAccount(new Account(id, password, Account.AccountType.Reg));
        }

        // 账户注册
        public void Regist(string id, string password, OnRegistCallback fun)
        {
            ShowConneet(true, true);
            fun_regist = fun;
            server.RequestRegist(new Account(id, password, Account.AccountType.Reg));
        }

        // 指定账户自动登录
        public void LoginExsit(OnLoginCallback fun, Account account)
        {
            ShowConneet(true);
            TestTool.Log("Account", "Login_Exsit");
            fun_login = fun;
            // Sends the stored Account object itself, not a copy built from its fields.
            server.RequestLoginAccount(account);
        }

        // 游客登录
        public void LoginGuest(OnLoginCallback fun)
        {
            ShowConneet(true);
            fun_login = fun;
            // The guest name is the device identifier from GetMacID, with an empty password and
            // the Gen type.
            server.RequestLoginGuest(new Account(GetMacID(), string.Empty, Account.AccountType.Gen));
        }

        // 获取设备唯一标识符
        public static string GetMacID()
        {
            // Prefixes Unity's SystemInfo.deviceUniqueIdentifier with "mac:".
            return "mac:" + SystemInfo.deviceUniqueIdentifier;
        }

        // 请求账户登录
        public void ResponseLogin(Account account, GameAccount account_game, int err_code, string err_msg)
        {
            TestTool.Log("Account", "ResponseLogin" + account + "  " + err_code + "  " + fun_login);
            // Only a zero error code counts as success. The account then becomes current, moves to
            // the end of the remembered list, and the file is rewritten before the callback runs.
            if (err_code == 0)
            {
                this.account_curr = account;
                NewAccount(account);
                WriteAccess();
            }
            else
            {
            }
            // The callback runs whether or not the login succeeded, so it receives the error code
            // and message as well.
            if (fun_login != null)
                fun_login(account_game, err_code, err_msg);
            ShowConneet(false);
        }

        //账户登录
        public void ResponseThirdLogin(Account account, GameAccount account_game, string agent_uid, int err_code, string err_msg) 
        {
            TestTool.Log("Account", "ResponseLogin" + account + "  " + err_code + "  " + fun_login);

            // A successful third-party login only sets the current account. It is not added to the
            // remembered list or written to the file.
            if (err_code == 0)
            {
                this.account_curr = account;
            }
            else 
            {
                // On failure the manager shows a network-error message in addition to the callback
                // below reporting the error.
                AccountManager.instance.OnLoginError(AccountManager.instance.GetText("Network_Error"));
            }
            if (fun_login != null)
            {
                fun_login(account_game, err_code, err_msg);

                // The token counts as successful only with both a non-null game account and a zero
                // error code. The agent uid and token result reach the manager only when a login
                // callback is set.
                bool token_sucess = account_game != null && err_code == 0;
                AccountManager.instance.SetAgentUid(string.IsNullOrEmpty(agent_uid) ? string.Empty : agent_uid, token_sucess);
            }
            ShowConneet(false);
        }

        public Account GetCurrentAccount()
        {
            return account_curr;
        }

        public void ResponseLoginGuest(Account account, GameAccount account_game, int err_code, string err_msg)
        {
            // A guest login that succeeds becomes current but, unlike ResponseLogin, is not
            // remembered or saved.
            if (err_code == 0)
            {
                this.account_curr = account;
            }
            if (fun_login != null)
                fun_login(account_game, err_code, err_msg);
            ShowConneet(false);
        }

        public void ResponseRegist(Account account, int err_code, string err_message)
        {
            // Registration does not change the remembered list. It only reports the result and
            // hides the indicator.
            if (fun_regist != null)
                fun_regist(account, err_code, err_message);
            ShowConneet(false);
        }

        public void ResponseNetError()
        {
            // AccountManager.OnLoginError shows the message and also hides the connecting
            // indicator.
            AccountManager.instance.OnLoginError(AccountManager.instance.GetText("Network_Error"));
        }

        public void ResponseNetTimeOut()
        {
            AccountManager.instance.OnLoginError(AccountManager.instance.GetText("Network_Timeout"));
        }

        internal void LogoutAccount()
        {
            // Removes the entry with the current account's user name and rewrites the file. The
            // current-account field itself stays set.
            DeleteAccount(account_curr);
            WriteAccess();
        }

        internal void Destroy()
        {
            server.Destroy();
        }

        internal void UpdatePassword(string password)
        {
            // After a normal login, the current account is the same object stored in the list, so
            // the rewritten file carries the new password. Guest and third-party accounts are not
            // in the list, so the file keeps its earlier contents.
            account_curr.UpdatePassword(password);
            WriteAccess();
        }

        internal void LoginThird(string token, string sugg_nick, OnLoginCallback fun_login)
        {
            ShowConneet(true);
            this.fun_login = fun_login;
            this.server.RequestLoginThird(token, sugg_nick);
        }

        public Account[] GetAccountList()
        {
            // Returns a new array in oldest-to-newest order. Its Account objects are the same ones
            // the list holds.
            return list_account.ToArray();
        }

        public void OnDeleteAccount(OnDeleteAccountCallback OnDeleteCallback,Account account)
        {
            // The removal is written to the file before the optional callback runs.
            this.DeleteAccount(account);
            this.WriteAccess();
            if (OnDeleteCallback != null)
            {
                OnDeleteCallback();
            }
        }
    }
}
