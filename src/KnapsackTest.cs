/*
 * A test harness that draws a column of immediate-mode buttons. Pressing "Test Start" gets the
 * knapsack controller from ui_comon, fills a fresh ItemManager with test data, opens the knapsack
 * with a tab menu and passes it the item list.
 */
using com.brabenor.commonality.inter;
using UnityEngine;

public class KnapsackTest : MonoBehaviour
{
    [SerializeField] private UICommonality ui_comon;

    private ItemManager item_manager=new ItemManager();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnGUI() 
    {
        // Buttons are 100x50 rectangles stacked down the left edge at 50-pixel steps; GUI.Button
        // returns true only for the click, so each block runs once per press.
        if (GUI.Button(new Rect(0f,0f,100f,50f),"Test Start"))
        {
            KnapsackUIController knapsack = ui_comon.GetKnapsack();
            item_manager=new ItemManager();
            item_manager.TestData();
            string menu = "宝物:Treasure:1,道具:Usage:0,碎片:Chip:2,未鉴定:Unknown:3";
            knapsack.ShowKnapsack(menu, 0);
            knapsack.ResponseKnapsackItemList(item_manager, true);
        }
        if (GUI.Button(new Rect(0f,50f,100f,50f),"Coumpound"))
        {
            KnapsackUIController knapsack = ui_comon.GetKnapsack();
        }
        if (GUI.Button(new Rect(0f,100f,100f,50f),"Buy"))
        {
            KnapsackUIController knapsack = ui_comon.GetKnapsack();

        }
        if (GUI.Button(new Rect(0f, 150f, 100f, 50f), "Sweep"))
        {
            KnapsackUIController knapsack = ui_comon.GetKnapsack();

        }
        if (GUI.Button(new Rect(0f, 200f, 100f, 50f), "Send"))
        {
            KnapsackUIController knapsack = ui_comon.GetKnapsack();

        }
        if (GUI.Button(new Rect(0f, 250f, 100f, 50f), "identify"))
        {
        }
    }
}
