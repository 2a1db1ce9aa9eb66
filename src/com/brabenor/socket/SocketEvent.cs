namespace com.brabenor.socket
{
	//SocketThread raises None..Ping_Interupt; the aliases below are the callers' names for those events
	public enum SocketEvent
	{
		None,
		Connect_Sucess,
		Connect_Fail,
		Connect_Interupt,
		Disconnect,
		Connect_Timeout,
		Ping_Interupt,

		Connecting,
		Connect,
		Message,
		ReConnecting,
		ReConnected,
		ReConnectFailed,
		HandShakeFail,
		IdAlreadyLogged,
		LoginFail,
		Logout,
		Destroy,
		OnAnotherLogin,
		OnRelogin,

		E_NONE = Connect_Sucess,
		EvtConnectSuccess = Connect_Sucess,
		ON_CONNECT = Connect_Sucess,
		Sucess = Connect_Sucess,
		Connected = Connect_Sucess,
		Open = Connect_Sucess,
		OnConnect = Connect_Sucess,

		EvtConnectFailed = Connect_Fail,
		ConnectFailed = Connect_Fail,
		OnConnectFail = Connect_Fail,
		ErrorConnect = Connect_Fail,
		Error = Connect_Fail,
		SERVER_ESTABLISH_FAIL = Connect_Fail,

		EvtConnectCheckFailed = Connect_Interupt,
		Connect_Reset = Connect_Interupt,
		Crash = Connect_Interupt,
		Lost = Connect_Interupt,
		OnError = Connect_Interupt,

		EvtDisConnect = Disconnect,
		DISCONNECT = Disconnect,
		Disconnected = Disconnect,
		OnDisConnect = Disconnect,
		Close = Disconnect,

		EvtSocketTimeout = Connect_Timeout,
		SendTimeOut = Connect_Timeout,

		Communicate_Timeout = Ping_Interupt,

		Login_FAi = LoginFail,
	}
}
