/*
 * Each turret slot on the turret page is driven by this class: it shows one turret's picture,
 * title and buy/equip state and forwards button clicks to a controller object. Init must be called
 * first with the slot index and the controller. Every handler calls that controller through a
 * dynamic reference and passes its own index. SetTurret redraws the slot from data the controller
 * supplies. The select and buy clicks also log an analytics event chosen by the slot index.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class Turret : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprite_turret;
        [SerializeField]
        private GameObject btn_select;
        [SerializeField]
        private GameObject btn_buy;
        [SerializeField]
        private GameObject btn_equip;
        [SerializeField]
        private GameObject btn_unequip;
        [SerializeField]
        private GameObject go_rich;
        [SerializeField]
        private UILabel label_price;
        [SerializeField]
        private UISprite sprite_name;

        [SerializeField]
        private Color color_limted = Color.red;
        [SerializeField]
        private Color color_unlimited = Color.white;
        /// <summary>
        /// Typed as dynamic, so OnEquip, OnBuy and OnSelect are bound only at run time, and any
        /// signature mismatch appears as a run-time exception rather than a compile error.
        /// </summary>
        private dynamic ui_view;
        private int index;
        /// <summary>
        /// Static, so it is shared by all Turret instances and holds the index of the slot that was
        /// last equipped or unequipped, whichever slot did it.
        /// </summary>
        public static int currentSelectIndex = 0;
        /// <summary>
        /// The click handlers use index and ui_view, so Init has to run before the player can press
        /// any of these buttons.
        /// </summary>
        private void Start()
        {
            UITool.RegistClickFun(btn_select, OnSelectClick);
            UITool.RegistClickFun(btn_equip, OnEquipClick);
            UITool.RegistClickFun(btn_unequip, OnUnequipClick);
            UITool.RegistClickFun(btn_buy, OnBuyClick);
        }


        public GameObject getButtonInfo()
        {
            return this.btn_select;
        }

        public GameObject getButtonBuy()
        {
            return this.btn_buy;
        }
        public GameObject getEquip() {
            return this.btn_equip;
        }

        public GameObject getUnEquip() {
            return this.btn_unequip;
        }

        /// <summary>
        /// Sends false to the same OnEquip call that the equip button uses with true, so one
        /// controller method handles both directions.
        /// </summary>
        private void OnUnequipClick(GameObject go)
        {
            ui_view.OnEquip(index, false);
            currentSelectIndex = index;
        }

        /// <summary>
        /// The purchase request goes to the controller first, and then an analytics event is picked
        /// by slot index; indexes outside 0 to 5 log nothing.
        /// </summary>
        private void OnBuyClick(GameObject go)
        {
            ui_view.OnBuy(index);
            //友盟统计
            if (index == 0)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jianongpao_Help_pay);
            }
            else if (index == 1)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jiatelin_Help_pay);

            }
            else if (index == 2)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Sanguangpao_Help_pay);

            }
            else if (index == 3)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jiguangpao_Help_pay);

            }
            else if (index == 4)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Shoulijian_Help_pay);

            }
            else if (index == 5)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Diancipao_Help_pay);

            }
        }

        private void OnEquipClick(GameObject go)
        {
            ui_view.OnEquip(index, true);
            currentSelectIndex = index;
        }

        /// <summary>
        /// Opens the details through the controller, then logs a per-slot analytics event in the
        /// same way as the buy click, again only for indexes 0 to 5.
        /// </summary>
        private void OnSelectClick(GameObject go)
        {
            ui_view.OnSelect(index);

            //友盟统计
            if (index == 0)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jianongpao_Help);
            }
            else if (index == 1)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jiatelin_Help);

            }
            else if (index == 2)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Sanguangpao_Help);

            }
            else if (index == 3)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jiguangpao_Help);

            }
            else if (index == 4)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Shoulijian_Help);

            }
            else if (index == 5)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Dicipao_Help);

            }

        }

        /// <summary>
        /// is_activie means the turret is owned: the buy button is shown only when it is not owned,
        /// and then either the price or the rich panel is shown depending on rich. Owned turrets
        /// instead show exactly one of equip or unequip, chosen by is_equip.
        /// </summary>
        internal void SetTurret(string spname_turret, string spname_title, bool is_activie, bool is_equip,
            int price, bool rich, bool buy_limited)
        {
            AtlasDictionary.SetSprite(sprite_turret, spname_turret);
            sprite_name.spriteName = spname_title;
            btn_buy.gameObject.SetActive(!is_activie);
            if (is_activie)
            {
                go_rich.SetActive(false);
                btn_equip.SetActive(!is_equip);
                btn_unequip.SetActive(is_equip);
            }
            else
            {
                btn_equip.SetActive(false);
                btn_unequip.SetActive(false);
                // When rich is false the price label is shown, and buy_limited picks its colour;
                // when rich is true the price label is hidden and the go_rich panel takes its
                // place.
                if (!rich)
                {
                    ShowBuyPrice(price, buy_limited);
                }
                else
                {
                    ShowBuyInfo();
                }
            }
        }

        private void ShowBuyInfo()
        {
            go_rich.SetActive(true);
            label_price.gameObject.SetActive(false);
        }

        /// <summary>
        /// Turns off the rich panel so it and the price label are never visible together, then
        /// colours the price with color_limted or color_unlimited.
        /// </summary>
        private void ShowBuyPrice(int price, bool buy_limited)
        {
            go_rich.SetActive(false);
            label_price.gameObject.SetActive(true);
            label_price.text = price.ToString();
            label_price.color = buy_limited ? color_limted : color_unlimited;
        }

        /// <summary>
        /// The index given here is the one every click handler sends back, so it has to match the
        /// slot's position in the controller's turret list.
        /// </summary>
        internal void Init(int index, dynamic ui_view)
        {
            this.index = index;
            this.ui_view = ui_view;
        }

        internal void SetVisable(bool is_active)
        {
            gameObject.SetActive(is_active);
        }
    }
}
