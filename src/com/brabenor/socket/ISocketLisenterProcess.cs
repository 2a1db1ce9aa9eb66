namespace com.brabenor.socket
{
	//turns one received frame into the handler arguments and its command number
	public interface ISocketLisenterProcess
	{
		object[] Parse(byte[] data, ref int cmd);
	}
}
