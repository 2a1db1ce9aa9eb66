/*
 * A popup offering one pay item. SetLabel fills its texts from a configured template and the item,
 * and three buttons buy the item, open the coin store or close the popup. The static isShowSub
 * stops ShowView from reopening it until Close clears the flag; buying or opening the store hides
 * the popup but leaves the flag set. Close and OpenStore also call a static changeToGameMode
 * method on an Android Java class, passing 1 and 0 respectively.
 */
using com.brabenor.commonality;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;
using com.brabenor.ui;
using UnityEngine;
namespace com.brabenor.game.fish
{
    public class SubsidiesStoreView : UIViewM
    {
        public static bool isShowSub = false;

        [SerializeField]
        private GameObject btn1;
        [SerializeField]
        private GameObject btn2;
        [SerializeField]
        private GameObject close;
        [SerializeField]
        private UILabel prompt1;
        [SerializeField]
        private UILabel prompt2;
        [SerializeField]
        private UILabel prompt3;
        [SerializeField]
        private UILabel price;
        [SerializeField]
        private UISprite money_icon;

        [SerializeField]
        private UIPlayAnimationController ctl;

        private PayloadPayItemList.PayItem play_item;
        public void Init()
        {            
            UITool.RegistClickFun(btn1, Recharge);
            UITool.RegistClickFun(btn2, OpenStore);
            UITool.RegistClickFun(close, Close);
            this.Hide();
        }
        /// <summary>
        /// 设置文本
        /// </summary>
        public void SetLabel(PayloadPayItemList.PayItem play_item)
        {
            try
            {
                this.play_item = play_item;
                string item_str = GlobalUI.instance.GetText("SubsidiesPrompt");
                // The text must hold at least three '|'-separated parts; with fewer, an index
                // fails and the catch below logs a warning, leaving the labels partly filled.
                string[] keys = item_str.Split('|');
                if (prompt1)
                {
                    prompt1.text = keys[0].Trim();
                }
                if (prompt2)
                {
                    string str2 = keys[1].Trim();
                    // Amounts of 10000 or more are shown in units of ten thousand plus a suffix
                    // text, so 25000 becomes 2.5 followed by that text; 9999 stays 9999.
                    string money = play_item.money >= 10000 ? (play_item.money / 10000f) + GlobalUI.instance.GetText("Ten_Thousand_Text") : play_item.money + "";
                    // Replaces the literal word money in the template with the formatted amount.
                    str2 = str2.Replace("money", money);
                    prompt2.text = str2;
                }
                if (prompt3)
                {
                    prompt3.text = keys[2].Trim();
                }
                if (price)
                {
                    price.text = play_item.price + "";
                    if (money_icon)
                    {
                        var m = Vector3.zero;
                        // Places the icon to the left of the price at one and a half label widths:
                        // a width of 40 puts it at x = -60.
                        m.x = -(price.width * 0.5f + price.width);
                        money_icon.transform.localPosition = m;
                    }
                }
            }
            catch
            {
                Debug.LogWarning("Don't change config_game_ui_text.txt");
            }
        }
        void Update()
        {   
            if (GamePadUtils.IsBackKeyDown())
            {
                Close(close);
            }

        }        

        private void Close(GameObject go)
        {
            // Hiding waits for the animation, but the flag is cleared and the Java call is made
            // regardless.
            if (!ctl.Playing())
            {
                this.Hide();
            }
            isShowSub = false;

            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_SubsidiesStore_Close);
            AndroidJavaClass jc = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
            jc.CallStatic("changeToGameMode", 1);
        }
        public void Recharge(GameObject go)
        {            
            if (!ctl.Playing())
            {
                UICamera.hoveredObject=go;              
                // OnPayOver is empty, so the purchase result is not handled here.
                GlobalUI.instance.com.BuyItem(this.play_item, OnPayOver);
                this.Hide();
            }
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_SubsidiesStore_Pay);

        }

        private void OnPayOver(bool b, PayloadPayItemBuyResult result, Payorder order)
        {
           
        }



        public void OpenStore(GameObject go)
        {
            if (!ctl.Playing())
            {                
                GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
                this.Hide();
            }
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_SubsidiesStore_Store);
            AndroidJavaClass jc = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
            jc.CallStatic("changeToGameMode", 0);
        }

        public void ShowView()
        {
            // Shows only once per Close and never while the animation plays.
            if (!isShowSub && !ctl.Playing())
            {
                this.Show();
                ctl.Play(true, false);
                isShowSub = true;
            }
        }

    }

}
