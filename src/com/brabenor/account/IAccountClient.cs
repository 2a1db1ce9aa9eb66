namespace com.brabenor.account
{
    /// <summary>
    /// 账户客户端: 界面发起登录注册, 账户服务器 (IAccountServer) 回送结果
    /// </summary>
    public interface IAccountClient
    {
        Account[] GetAccountList();
        Account GetLastAccount();
        void LoginAccount(string id, string password, AccountClient.OnLoginCallback fun);
        void LoginExsit(AccountClient.OnLoginCallback fun, Account account);
        void LoginGuest(AccountClient.OnLoginCallback fun);
        void Regist(string id, string password, AccountClient.OnRegistCallback fun);
        void OnDeleteAccount(AccountClient.OnDeleteAccountCallback OnDeleteCallback, Account account);
        void ResponseLogin(Account account, GameAccount account_game, int err_code, string err_msg);
        void ResponseLoginGuest(Account account, GameAccount account_game, int err_code, string err_msg);
        void ResponseThirdLogin(Account account, GameAccount account_game, string agent_uid, int err_code, string err_msg);
        void ResponseRegist(Account account, int err_code, string err_message);
        void ResponseNetError();
        void ResponseNetTimeOut();
    }
}
