namespace com.brabenor.tool
{
	/// <summary>
	/// Values run in lifecycle order from paused to in-game.
	/// </summary>
	public enum MobileState
	{
		OnPause = 0,//应用被暂停
		OnResume = 1,//应用正常运行
		GameWait = 2,//挂机60秒(从应用正常运行) 或等待进入游戏(成功登录)
		GameIng = 3//开始游戏
	}
}
