// Stand-in for the Reyun tracking SDK (ReyunTrack): headless, sends and records nothing.
public class ReyunTrack {
	public static void initWithKeyAndChannelId(string appKey, string channelId) { }
	public static void setLoginSuccessBusiness(string accountId) { }
	public static void setPaymentStart(string transactionId, string paymentType, string currencyType, float currencyAmount) { }
	public static void setPayment(string transactionId, string paymentType, string currencyType, float currencyAmount) { }
	public static void setRegisterWithAccountID(string accountId) { }
	public static void setEvent(string eventName) { }
	public static void exitSdk() { }
}
