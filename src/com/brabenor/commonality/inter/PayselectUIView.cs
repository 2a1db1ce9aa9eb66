/*
 * Payment-method picker whose two buttons raise Pay with 1 or 2. BindCommonality must run before
 * SetSelectItem, because both texts come from imp.GetText. SetSelectItem fills the product label
 * and picks the button sprites from spname_textures according to the platform.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;

namespace com.brabenor.commonality.inter
{
    public class PaySelectUIView : UIViewM
    {

        public enum Event
        {
            Close,
            Pay
        }

        [SerializeField]
        private GameObject btn_pay1;

        [SerializeField]
        private GameObject btn_pay2;

        [SerializeField]
        private UISprite sprite_pay1;

        [SerializeField]
        private UISprite sprite_pay2;

        /// <summary>
        /// Sprite names indexed by platform: entries 0 and 1 for MM and entries 2 and 3 for
        /// Android, so the Android case needs at least four entries.
        /// </summary>
        [SerializeField]
        private string[] spname_textures;

        [SerializeField]
        private UILabel label_title;

        [SerializeField]
        private UILabel label_product;

        private IUIUtil imp;

        // Use this for initialization
        void Start()
        {
            UITool.RegistClickFun(btn_pay1, OnPay1);
            UITool.RegistClickFun(btn_pay2, OnPay2);
        }

        private void OnPay1(GameObject go)
        {
            CallEvent(Event.Pay, 1);
            
        }

        private void OnPay2(GameObject go)
        {
            CallEvent(Event.Pay, 2);
        }

        public void SetSelectItem(PayloadPayItemList.PayItem item,PlatformPayType type)
        {
            string format = imp.GetText("Pay_Product");
            // The item name and price are passed as arguments 0 and 1 to the localized
            // "Pay_Product" format.
            label_product.text = string.Format(format, item.name, item.price);

            // Pay types other than MM and Android leave both sprites unchanged.
            switch (type)
            { 
                case PlatformPayType.MM:
                    {
                        sprite_pay1.spriteName = spname_textures[0];
                        sprite_pay2.spriteName = spname_textures[1];
                    }
                    break;
                case PlatformPayType.Android:
                    {
                        sprite_pay1.spriteName = spname_textures[2];
                        sprite_pay2.spriteName = spname_textures[3];
                    }
                    break;
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;

            // The title is set once at binding time and does not depend on the selected item.
            label_title.text = imp.GetText("Pay_Title");
        }
    }
}
