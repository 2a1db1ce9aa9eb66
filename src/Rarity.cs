//道具稀有度
public enum Rarity
{
    Unknow = 0,
    Normal = 1,     //蓝色普通
    Rare = 2,       //紫色稀有
    Legend = 3      //红色传说
}
