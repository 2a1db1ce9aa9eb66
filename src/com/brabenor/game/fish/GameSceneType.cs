using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// 定义游戏场景
    /// </summary>
    public enum GameSceneType
    {
        Nomal = 0,      //普通场景
        PearlTable = 1, //珍珠捕捞
        Treasure = 2,	//点击全场取得宝箱
        Shooting = Nomal,
    }
}
