namespace com.brabenor.tool
{
	/// <summary>
	/// Values are fixed explicitly, so any stored or serialized number keeps its meaning.
	/// </summary>
	public enum ActionType
	{
		One = 0,//只跑一次
		PingPong = 1,//跑回来再跑回去，只跑两次，必须设置影子才有意义
		Loop = 2//反复跑
	}
}
