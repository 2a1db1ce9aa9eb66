namespace com.brabenor.game.fish
{
    public enum GameItemState
    {
        NONE,
        AUTO_FIRE,  //自动开火
        MANUAL_FIRE,//手动开火
        RAGE,       //狂暴
        UN_RAGE,    //关闭狂暴
        LOCK,       //锁定
        UN_LOCK,    //关闭锁定
        FROZEN,     //冰冻
        UN_FROZEN,  //解冻
        HORN,       //喇叭
        /// <summary>
        /// DANTOU1, DANTOU5 and DANTOU9 follow HORN as values 10, 11 and 12.
        /// </summary>
        DANTOU1,
        DANTOU5,
        DANTOU9,
    }
}
