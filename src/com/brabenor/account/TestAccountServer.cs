using com.brabenor.account;
using com.brabenor.socket;

public partial class TestAccountServer
{
    /// <summary>
    /// The test server opens no socket; connect events are still mapped to the client as
    /// AccountServer does.
    /// </summary>
    public void OnConnect(SocketEvent evt)
    {
        if (evt == SocketEvent.EvtConnectFailed || evt == SocketEvent.EvtConnectCheckFailed)
        {
            client.ResponseNetError();
        }
        else if (evt == SocketEvent.EvtSocketTimeout)
        {
            client.ResponseNetTimeOut();
        }
    }

    /// <summary>
    /// The platform token is the local username: its first use creates the account, and the
    /// stored id doubles as the agent uid.
    /// </summary>
    public void RequestLoginThird(string token, string sugg_nick)
    {
        Account account = new Account(token, string.Empty, Account.AccountType.Third);
        account.SetToken(token, sugg_nick);
        NewAccount(account);
        DataAccount da = Exsit(account);
        client.ResponseThirdLogin(account, GetGameAccount(da), da.id.ToString(), 0, null);
    }
}
