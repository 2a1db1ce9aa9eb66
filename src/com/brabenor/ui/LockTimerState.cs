namespace com.brabenor.ui
{
	/// <summary>
	/// A lock passes through 1, 2 and 3 in order, and NONE means no timer is running.
	/// </summary>
	public enum LockTimerState
	{
		NONE = 0,//未开启
		Item_Timer_Start = 1,//锁定开始
		Item_Timer_Ing = 2,//正在锁定
		Item_Timer_End = 3//锁定结束
	}
}
