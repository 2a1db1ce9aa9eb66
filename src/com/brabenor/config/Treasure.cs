namespace com.brabenor.config
{
    //宝物类型
    public enum TreasureItemRare
    {
        Normal,//普通宝物
        Rare,//稀有
        Legend,//传世
    }

    //物件类型
    public enum TreasureItemType
    {
        Default,
        Item,//道具
        Treasure,//宝物
        Material,//材料
    }
}
