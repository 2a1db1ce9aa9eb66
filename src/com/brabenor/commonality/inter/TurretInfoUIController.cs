/*
 * This controller runs the detail popup for one turret, filling the view from a turret record and
 * passing the popup's Close and Buy events back to the parent turret controller. ShowInfo records
 * which turret is shown, so a later Buy purchases that same turret. The parent can also call
 * UpdateInfo directly to refresh the popup after its data changes.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class TurretInfoUIController : UIControllerM<TurretInfoUIView, UICommonality>
    {

        private TurretInfoUIView.Event evt;
        /// <summary>
        /// A dynamic reference to the parent controller; OnChildClose and ProcessBuy are looked up
        /// on it at run time.
        /// </summary>
        private dynamic controller_turret;

        private int index;

        public TurretInfoUIController(TurretInfoUIView ui_view, dynamic controller_turret, UICommonality manager)
            : base(ui_view, manager)
        {
            this.controller_turret = controller_turret;
            ui_view.SetEventDelegate<TurretInfoUIView.Event>(OnUIEvent);
        }



        /// <summary>
        /// Close hides the popup before it tells the parent, which lets the parent restore its own
        /// panel state afterwards.
        /// </summary>
        private void OnUIEvent(TurretInfoUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case TurretInfoUIView.Event.Close:
                    Hide();
                    controller_turret.OnChildClose();
                    break;
                case TurretInfoUIView.Event.Buy:
                    controller_turret.ProcessBuy(index);
                    break;
            }

        }

        internal void ShowInfo(int index, dynamic turret)
        {
            this.index = index;
            GetView().ShowInfo();
            UpdateInfo(index, turret);
        }

        /// <summary>
        /// The info text is the owned message when level is above 0, the zero-price message when
        /// the price is 0, and null in every other case. rich is true when the player's rmb is less
        /// than the price.
        /// </summary>
        public void UpdateInfo(int index, dynamic turret)
        {
            string temp = com.brabenor.ui.GlobalUI.instance.GetText("Turret_Desc_Format");
            string desc = string.Format(temp, turret.desc_turret_1, turret.desc_turret_2);
            bool buyed = turret.level > 0;
            string info = null;
            if (buyed)
            {
                info = GetManager().GetUIUtil().GetText("Turret_Owened");
            }
            else if (turret.GetPrice() == 0)
            {
                info = GetManager().GetUIUtil().GetText("Turret_Buy_Rich");
            }
            int price = turret.GetPrice();
            bool rich = GetManager().GetGameAssets().GetGameMoney().rmb < price;
            // Both values are percentages; with skill_param 0.05 and level 3 the format gets 5 and
            // 15.
            string skill_param = string.Format(turret.skill_desc_orn, turret.skill_param * 100, turret.skill_param * 100 * turret.level);
            // Arguments are matched by position: the price-is-zero flag goes into the view's rich
            // parameter, and the rmb-below-price flag goes into buy_limited, which only sets the
            // price colour.
            GetView().UpdateInfo(index, buyed, turret.power, turret.GetPrice(), turret.spname_turret_info, desc, turret.spname_skill,
                turret.skill_title + "(" + skill_param + ")", info, turret.GetPrice() == 0, turret.turret_element, rich);
        }
    }
}
