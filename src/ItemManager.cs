/*
 * Turns the knapsack item list sent by the server into typed item objects and answers lookups,
 * filtered and sorted views, and price or count queries over them. ParseItems or TestData must run
 * first. Either one fills the items array through CreateMyItem, which picks a MyItem subclass from
 * the numeric type code, and every later lookup reads that array. GetItems copies matching
 * references into a new list and orders it with SortItems, while CreateItem finds a template with
 * GetItem and clones it with a new count. ParseConfig separately loads prices, consecutive-use
 * counts and special ids from a dictionary, and the Get* methods read them back by string id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.commonality.protocol;

//背包物品类型
public enum KnapsackType
{
    /// <summary>
    /// These numeric values are what CreateMyItem compares against the int type code in each
    /// payload entry, so they must stay in step with the codes the server sends.
    /// </summary>
    Error = -3,     //错误类型
    Unknown = 0,    //未知类型
    Usage = 1,      //消耗类型
    Treasure = 2,   //财富类型
    Chip = 100,     //合成类型
}

//道具类，属于背包的出来的数据
public class MyItem
{
    /// <summary>
    /// Copy constructor used by Clone. It copies every base field one by one, so the string fields
    /// share the same instances, which strings being immutable makes harmless.
    /// </summary>
    public MyItem(MyItem item)
    {
        id = item.id;
        name = item.name;
        desc = item.desc;
        desc_get = item.desc_get;
        raity = item.raity;
        icon = item.icon;
        num = item.num;
        type = item.type;
        opt = item.opt;
        info_ex = item.info_ex;
    }

    /// <summary>
    /// Builds an item from a server entry but leaves type at its default, Unknown (value 0), so the
    /// subclass constructors or the two-argument overload set it afterwards.
    /// </summary>
    public MyItem(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem knapsackItem)
    {
        id = knapsackItem.id;
        name = knapsackItem.name;
        desc = knapsackItem.desc;
        desc_get = knapsackItem.desc_get;
        icon = knapsackItem.icon;
        num = knapsackItem.num;
        // The server's rarity number is bucketed by GetRarity: 3 becomes Normal, 6 becomes Rare
        // and 10 becomes Legend.
        raity = GetRarity(knapsackItem.raity); //玩家背包里的道具稀有度
        // The opt text becomes an OPT member only when it exactly names one, case included. Any
        // other text falls back to OPT.UNKNOW instead of letting Enum.Parse throw.
        if (Enum.IsDefined(typeof(OPT), knapsackItem.opt))
        {
            opt = (OPT)Enum.Parse(typeof(OPT), knapsackItem.opt);
        }
        else
        {
            opt = OPT.UNKNOW;
        }
        info_ex = knapsackItem.info_ex;
    }
    /// <summary>
    /// Runs the main constructor, then forces the given type. CreateMyItem uses it to tag entries
    /// whose type code matches no known kind as Error.
    /// </summary>
    public MyItem(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem knapsackItem, KnapsackType error)
        : this(knapsackItem)
    {
        type = error;
    }
    /// <summary>
    /// Maps the raw rarity number to three bands: 9 and above is Legend, 5 to 8 is Rare, and
    /// everything below 5, including zero and negatives, is Normal.
    /// </summary>
    private static Rarity GetRarity(int v)
    {
        Rarity raity = Rarity.Unknow;
        if (v >= 9)
        {
            raity = Rarity.Legend; //红色传说
        }
        else if (v >= 5)
        {
            raity = Rarity.Rare; //紫色稀有
        }
        else
        {
            raity = Rarity.Normal; //蓝色普通
        }

        return raity;
    }

    /// <summary>
    /// Virtual so each subclass returns a copy of its own kind; CreateItem relies on this to keep a
    /// chip a MyItem_Chip with its compound count.
    /// </summary>
    public virtual MyItem Clone()
    {
        return new MyItem(this);
    }

    public string id;
    public string name;
    public string desc;
    public string desc_get;
    public Rarity raity; //道具稀有度
    public int icon; //道具图片
    public int num;
    public OPT opt;
    public string info_ex;

    /// <summary>
    /// GetItems, GetItem, SortItems and GetItemCoupond all filter or branch on this value rather
    /// than on the runtime class.
    /// </summary>
    public KnapsackType type;//道具类型
}

//消耗类物品类
public class MyItem_Usage : MyItem
{
    public MyItem_Usage(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem knapsackItem)
        : base(knapsackItem)
    {
        type = KnapsackType.Usage;
    }
    public MyItem_Usage(MyItem_Usage item) : base(item) { }
    public override MyItem Clone()
    {
        return new MyItem_Usage(this);
    }
}

//财富类物品类
public class MyItem_Treasure : MyItem
{
    public MyItem_Treasure(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem knapsackItem)
        : base(knapsackItem)
    {
        type = KnapsackType.Treasure;
    }
    public MyItem_Treasure(MyItem_Treasure item)
        : base(item)
    {
    }
    public override MyItem Clone()
    {
        return new MyItem_Treasure(this);
    }

}

//碎片物品类
public class MyItem_Chip : MyItem
{
    /// <summary>
    /// This is how many of this fragment are needed to compound. A chip counts as ready when num is
    /// at least this value, the test used by both SortItems and GetItemCoupond.
    /// </summary>
    public int compound_num;
    public string target_id;

    public MyItem_Chip(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem knapsackItem)
        : base(knapsackItem)
    {
        compound_num = knapsackItem.compound_num;
        type = KnapsackType.Chip;
    }

    public MyItem_Chip(MyItem_Chip item)
        : base(item)
    {
        compound_num = item.compound_num;
    }
    public override MyItem Clone()
    {
        return new MyItem_Chip(this);
    }
}

//未知类型道具类
public class MyItem_Unknown : MyItem
{
    public MyItem_Unknown(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem knapsackItem)
        : base(knapsackItem)
    {
        type = KnapsackType.Unknown;
    }
}

//背包类
public class ItemManager
{
    /// <summary>
    /// Size used only by TestData, which creates Max_Icon + 1 items, 36 with the current value.
    /// </summary>
    public static int Max_Icon = 35;
    /**物品持有者*/
    private MyItem[] items;

    public int pea1_buy;
    public int pea1_sell;
    public int pea5_buy;
    public int pea5_sell;
    public int pea9_buy;
    public int pea9_sell;
    public int horn;
    public int skls;
    public int sklb;
    public int sklk;

    public int hornN;
    public int sklsN;
    public int sklbN;
    public int sklkN;

    public string shit1_id;
    public string shit5_id;
    public string shit9_id;

    //根据服务器发来的信息创建一个Item
    private MyItem CreateMyItem(com.brabenor.commonality.protocol.PayloadKnapsackItemList.KnapsackItem item_info)
    {
        // Dispatches on the raw int code: 1 gives Usage, 2 Treasure, 100 Chip and 0 Unknown. Any
        // other code, such as 3, falls through to a base MyItem tagged Error, so every entry
        // yields an object and the array never has null slots.
        switch (item_info.type)
        {
            case (int)KnapsackType.Usage:
                {
                    return new MyItem_Usage(item_info);
                }
            case (int)KnapsackType.Treasure:
                {
                    return new MyItem_Treasure(item_info);
                }
            case (int)KnapsackType.Chip:
                {
                    return new MyItem_Chip(item_info);
                }
            case (int)KnapsackType.Unknown:
                {
                    return new MyItem_Unknown(item_info);
                }
        }

        return new MyItem(item_info, KnapsackType.Error);
    }

    internal void ParseItems(com.brabenor.commonality.protocol.PayloadKnapsackItemList payload)
    {

        // Replaces the whole array, sized to the payload, so items from an earlier parse are
        // dropped rather than merged; an empty list leaves an empty array.
        items = new MyItem[payload.items.Length];

        for (int i = 0; i < payload.items.Length; ++i)
        {
            items[i] = CreateMyItem(payload.items[i]);

        }

    }

    /// <summary>
    /// Comparison for List.Sort. For two chips it first puts one ready to compound ahead of one
    /// that is not: chip1 at 5 of 10 and chip2 at 12 of 10 give c1 0 and c2 1, returning 1 so chip2
    /// sorts first. Otherwise it goes on to the count check and finally to id order.
    /// </summary>
    public int SortItems(MyItem item1, MyItem item2)
    {
        if (item1.type == KnapsackType.Chip && item2.type == KnapsackType.Chip)
        {
            MyItem_Chip chip1 = item1 as MyItem_Chip;
            MyItem_Chip chip2 = item2 as MyItem_Chip;

            int c1 = (chip1.num >= chip1.compound_num) ? 1 : 0;
            int c2 = (chip2.num >= chip2.compound_num) ? 1 : 0;
            if (c1 != c2)
            {
                return c2 - c1;
            }
        }
        // When this test holds, the result is item2.num minus item1.num, which puts the larger
        // count first; counts 0 and 7 give 7, placing item2 ahead.
        if (item1.num == 0 || item2.num == 0 && item1.num != item2.num)
        {
            return item2.num - item1.num;
        }
        // Remaining cases are ordered by id with string.CompareTo, which compares by the current
        // culture.
        return item1.id.CompareTo(item2.id);
    }

    /// <summary>
    /// Returns a new sorted array of held items whose type is in types, or of all items when types
    /// is null or empty. The array is new but holds the same objects as the manager, so editing an
    /// entry changes the stored item; CreateItem gives an independent copy.
    /// </summary>
    public MyItem[] GetItems(params KnapsackType[] types)
    {
        List<MyItem> ret = new List<MyItem>();
        if (types == null || types.Length == 0)
        {
            ret.AddRange(items);
            ret.Sort(SortItems);
            return ret.ToArray();
        }

        for (int i = 0; i < items.Length; ++i)
        {
            MyItem it = items[i];
            // Membership check that breaks on the first match, so a type passed twice does not add
            // the item twice.
            for (int j = 0; j < types.Length; ++j)
            {
                if (it.type == types[j])
                {
                    ret.Add(it);
                    break;
                }
            }
        }
        ret.Sort(SortItems);
        return ret.ToArray();
    }

    /// <summary>
    /// Fills the array with random local items without any server payload, replacing whatever was
    /// parsed before.
    /// </summary>
    internal void TestData()
    {
        items = new MyItem[Max_Icon + 1];
        for (int i = 0; i < items.Length; ++i)
        {
            // Unity's integer Random.Range excludes its upper bound, so Range(0, 3) yields 0 to 2
            // and Range(0, 4) yields 0 to 3.
            PayloadKnapsackItemList.KnapsackItem item_info = new PayloadKnapsackItemList.KnapsackItem("item_id" + i, "item_name" + i,
                i + 4 * UnityEngine.Random.Range(0, 3), "item_desc" + i, "item_get" + i, i,
                UnityEngine.Random.Range(0, 999), UnityEngine.Random.Range(0, 4), OPT.UPGRADE, UnityEngine.Random.Range(0, 100), string.Empty, "CBT");
            items[i] = CreateMyItem(item_info);
        }
    }
    /// <summary>
    /// Returns a detached copy of the held item matching id and frag, with its count replaced by
    /// num, or null if nothing matches. The stored item is left unchanged.
    /// </summary>
    internal MyItem CreateItem(string id, int num, bool frag)
    {

        MyItem item = GetItem(id, frag);
        if (item == null)
        {
            return null;
        }
        MyItem new_item = item.Clone();
        new_item.num = num;
        return new_item;
    }

    /// <summary>
    /// 根据 id 和 frag 获取实际的物品.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="frag"></param>
    /// <returns></returns>
    public MyItem GetItem(string id, bool frag = false)
    {
        // Linear scan that returns the first match. The XOR selects the kind by frag: with frag
        // false, !isChip ^ false holds only for non-chip items, and with frag true, !isChip ^ true
        // holds only for chips. An id shared by a chip entry and a non-chip entry is therefore
        // resolved by frag.
        for (int i = 0; i < items.Length; ++i)
        {
            if (items[i].id == id && (!(items[i].type == KnapsackType.Chip) ^ frag))
            {
                return items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The pea, shit and N keys must exist, or the indexer throws KeyNotFoundException. The horn
    /// and skill price keys are optional and keep their previous value when absent. Each (int) cast
    /// unboxes, so it throws InvalidCastException unless the stored object is exactly a boxed int;
    /// a boxed long fails, for example.
    /// </summary>
    internal void ParseConfig(Dictionary<string, object> dictionary)
    {
        pea1_buy = (int)dictionary["pea1_buy"];
        pea1_sell = (int)dictionary["pea1_sell"];
        pea5_buy = (int)dictionary["pea5_buy"];
        pea5_sell = (int)dictionary["pea5_sell"];
        pea9_buy = (int)dictionary["pea9_buy"];
        pea9_sell = (int)dictionary["pea9_sell"];
        shit1_id = (string)dictionary["shit1_id"];
        shit5_id = (string)dictionary["shit5_id"];
        shit9_id = (string)dictionary["shit9_id"];
        if (dictionary.ContainsKey("horn"))
        {
            horn = (int)dictionary["horn"];
        }
        if (dictionary.ContainsKey("skls"))
        {
            skls = (int)dictionary["skls"];
        }
        if (dictionary.ContainsKey("sklb"))
        {
            sklb = (int)dictionary["sklb"];
        }
        if (dictionary.ContainsKey("sklk"))
        {
            sklk = (int)dictionary["sklk"];
        }

        hornN = (int)dictionary["hornN"];
        sklsN = (int)dictionary["sklsN"];
        sklbN = (int)dictionary["sklbN"];
        sklkN = (int)dictionary["sklkN"];
    }

    /// <summary>
    /// 大喇叭以及技能的连续使用次数
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    internal int GetItemBuyCount(string id)
    {
        // Any id other than the four listed returns -1.
        switch (id)
        {
            case "horn":
                {
                    return hornN;
                }
            case "skls":
                {
                    return sklsN;
                }
            case "sklb":
                {
                    return sklbN;
                }
            case "sklk":
                {
                    return sklkN;
                }
        }
        return -1;
    }

    /// <summary>
    /// 获取道具的出售价格.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetItemSell(string id)
    {
        // Only the three pea items have a sell price; any other id, horn and skills included,
        // returns -1.
        switch (id)
        {
            case "pea1":
                return pea1_sell;
            case "pea5":
                return pea5_sell;
            case "pea9":
                return pea9_sell;
        }
        return -1;
    }

    /// <summary>
    /// 获取道具的购买价格.
    /// 不能购买的返回 -1
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetItemBuy(string id)
    {
        // Pea prices come from the required config keys, while horn and skill prices are 0 until a
        // config supplies them, so 0 here can mean unset as well as free.
        switch (id)
        {
            case "pea1":
                return pea1_buy;
            case "pea5":
                return pea5_buy;
            case "pea9":
                return pea9_buy;
            case "horn":
                {
                    return horn;
                }
            case "skls":
                {
                    return skls;
                }
            case "sklb":
                {
                    return sklb;
                }
            case "sklk":
                {
                    return sklk;
                }
        }
        return -1;
    }

    /// <summary>
    /// Maps the short ids sht1, sht5 and sht9 to the values loaded from shit1_id, shit5_id and
    /// shit9_id. Any other id returns an empty string, and a known id returns null if ParseConfig
    /// has not run.
    /// </summary>
    public string GetShitIdentify(string id)
    {
        if (id == "sht1")
        {
            return shit1_id;
        }
        else if (id == "sht5")
        {
            return shit5_id;
        }
        else if (id == "sht9")
        {
            return shit9_id;
        }
        return string.Empty;
    }
    /// <summary>
    /// 背包里的碎片是否可以兑换奖券
    /// </summary>
    /// <returns></returns>
    internal bool GetItemCoupond()
    {
        // Returns true as soon as one chip has at least compound_num pieces, such as 10 of 10. It
        // returns false when there are no chips or none is ready.
        MyItem[] chips = GetItems(KnapsackType.Chip);
        for (int i = 0; i < chips.Length; ++i)
        {
            MyItem_Chip chip = chips[i] as MyItem_Chip;
            if (chip.num >= chip.compound_num)
            {
                return true;
            }
        }
        return false;
    }
}
