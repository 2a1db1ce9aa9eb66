namespace com.brabenor.protocol.fish
{
	public enum S2CCMD_FISH
	{
		/// <summary>
		/// Implicit numbering makes this run go from 1020 up to V2_SYNC_MONEY = 1037, so inserting
		/// a member shifts every later code.
		/// </summary>
		TABLE_INFO = 1020,//进入桌子反馈
		SIT_AT_TABLE,//有人进入桌子
		TABLE_LEFT,//离开桌子反馈
		SOMEONE_ENTER,//有人进入桌子，包括自己进入成功的消息
		SOMEONE_LEAVE,//有人离开桌子
		ME_FIRE_ACCEPTED,//自己子弹开火的确认
		ME_SHOT_FISH,//自己打中鱼
		ME_ITEM_EFFECT,//自己使用道具后，道具的效果
		OTHER_FIRE,//其他人开火
		OTHER_SHOT_FISH,//其他人打中鱼
		OTHER_ITEM_EFFECT,//其他人使用道具的效果
		FISH_APPEAR,//单条鱼出现
		FISH_GROUP_APPEAR,//鱼群出现
		AUTOFIRE_ON,//开启自动开火
		AUTOFIRE_OFF,//关闭自动开火
		LOCK_ON,//开启锁定
		LOCK_OFF,//关闭锁定
		V2_SYNC_MONEY,//同步金币

		STATE_OPENING = 1040,//桌子正在准备
		STATE_FISHING,//开始“捕鱼”

		TABLE_NOT_EXISTS = 1061,//桌子不存在
		NOT_ENOUGH_MONEY,//你的钱不够了
		IDLE_TOO_LONG,//你挂机的时间过长了，请重新进入房间

		/// <summary>
		/// This block counts on from 1120 and ends at CANGBAOTU_GOT = 1131.
		/// </summary>
		V2_TABLE_INFO = 1120,
		V2_SIT_AT_TABLE,
		V2_SOMEONE_ENTER,

		V2_ME_PROGRESS,//自己的进度
		V2_SOMEONE_SWITCH_PAO_2,//别人切换炮 
		V2_SOMEONE_FINALFIRE,//别人每轮最后一发子弹
		V2_SOMEONE_SYNC_VIPPAO,

		V2_SOMEONE_FIRE_PAO6,//群发,
		V2_PIRATE_EVENT,

		V2_RESISTANT,//返回阻抗
		V2_Skill_ACTIVE,//返回技能

		CANGBAOTU_APPEAR,
		CANGBAOTU_GOT,

		/// <summary>
		/// Set explicitly so that 1132 and 1133 stay unused. The next two members follow as 1135
		/// and 1136.
		/// </summary>
		BAGITEM_GOT2 = 1134, //点鱼获得道具或宝箱
		V3_USE_SKILL_RESULT,//使用技能结果
		V3_OTHER_USE_SKILL,//技能状态通知
		V3_PEARL_TABLE_NOTIFY = 1140,//珍珠桌结算
		V3_SECKILL_NOTIFY = 1141,//秒杀截图通知

		/// <summary>
		/// Each mini-game keeps its own hundred: 15xx, 16xx and 17xx. Phase changes sit at x40 and
		/// x41, apart from the x20 to x2x notices.
		/// </summary>
		RACE_SYNC_STATE = 1520,//同步状态消息
		RACE_LEAVED = 1521,//离开房间
		RACE_BET_RESULT = 1522,//下注结果
		RACE_OTHER_BET = 1523,//别的玩家下注
		RACE_HISTORY = 1524,//历史记录
		RACE_STATE_BET = 1540,//进入下注阶段
		RACE_STATE_RACING = 1541,//进入比赛阶段

		FACC_SYNC_STATE = 1620,//同步状态消息
		FACC_LEAVED = 1621,//离开房间
		FACC_BET_RESULT = 1622,//下注结果
		FACC_OTHER_BET = 1623,//别的玩家下注
		FACC_HISTORY = 1624,//历史记录
		FACC_STATE_BET = 1640,//进入下注阶段
		FACC_STATE_RACING = 1641,//进入比赛阶段

		FACC1V1_ENTER = 1721, //1v1初次进入房间推送
		FACC1V1_SYNC_STATE = 1725,//同步状态消息
		FACC1V1_LEAVED = 1726,//离开房间
		FACC1V1_BET_RESULT = 1727,//下注结果
		FACC1V1_OTHER_BET = 1728,//别的玩家下注
		FACC1V1_HISTORY = 1729,//历史记录
		FACC1V1_CLOSED = 1730,//当前游戏已经停止
		FACC1V1_INVALID_ROOM = 1731,// _makeItem(2)库存不组合, 当前游戏没有空位置
		FACC1V1_PLAYER_ENTER = 1732, //1v1有玩家进入房间的推送(两个人或两个人以上的时候)
		FACC1V1_PLAYER_LEAVE = 1733, //1v1有玩家离开房间,当只剩一个人的时候不发
		FACC1V1_PLAYER_CANT_ENTER = 1734, //1v1进入房间玩家过多

		FACC1V1_STATE_BET = 1740,//进入下注阶段
		FACC1V1_STATE_RACING = 1741,//进入比赛阶段

		CBTTABLE_OPEN_OK = 2609, //开启测试桌
		BAGITEM_S2C_CBTTABLE_INFO = 2610,//服务器回应收测试桌奖励道具列表
		CBTTABLE_SCENE_FISH = 2611,
		CBTTABLE_GOT_FISH = 2612,
		CBTTABLE_GOT_ITEM = 2613,
		CBTTABLE_FINISH = 2614,
		/// <summary>
		/// The failure reason comes with the message as a numeric code.
		/// </summary>
		CBTTABLE_OPEN_ERR = 2620,//开启测试桌失败原因,code:1表示不在线结算关卡,2表示玩家金币不足,3记录激活失败
		CBTTABLE_NOT_EXISTS = 2621,//积分关卡结束
		PRETURN = 1501, PWELCOME = 1506, RACE_SYNCSTATE = 1520, RACE_LEAVE = 1502,
	}
}
