/*
 * This controller runs the turret management page. It keeps one data record for each of seven
 * turrets, fills them from server payloads, and draws them through the view and two child popups,
 * one for skill upgrades and one for details. Buying goes through ProcessBuy, which either asks
 * for confirmation and sends a trade request or sends the player to the store. Equipping sends a
 * set-weapon request. The server responses ResponseSetWeapon and ResponseTradeWeapon then update
 * local state, redraw the page and report the equipped turret key. The fields curr_select and
 * curr_equip link each request to the response that follows it.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class TurretManagerUIController : UIControllerM<TurretManagerUIView, UICommonality>
    {


        /// <summary>
        /// There are always seven entries; index 6 is the final turret that CheckFinalTurret grants
        /// automatically.
        /// </summary>
        private DataTurret[] turrets;
        private int power;
        private TurretManagerUIView.Event evt;

        private TurretSkillUpUIController controller_skill;
        private TurretInfoUIController controller_info;

        //是否是当前页面
        private bool is_curr_panel;

        /// <summary>
        /// This is the turret index the next server response applies to; ProcessBuy and the Equip,
        /// Unequip and Select paths each set it before a request is sent.
        /// </summary>
        private int curr_select;
        /// <summary>
        /// Index of the equipped turret, or -1 when none is equipped.
        /// </summary>
        private int curr_equip = -1;

        /// <summary>
        /// Set by UpdatePower when the power value changes; on Close this decides whether the power
        /// sync callback runs.
        /// </summary>
        private bool power_change;

        public TurretManagerUIController(TurretManagerUIView ui_view, UICommonality manager)
      : base(ui_view, manager)
        {
            ui_view.SetEventDelegate<TurretManagerUIView.Event>(OnUIEvent);
            controller_skill = new TurretSkillUpUIController(ui_view.view_skill, this, manager);
            controller_info = new TurretInfoUIController(ui_view.view_info, this, manager);
            GetView().Init();
            controller_skill.Hide();
            controller_info.Hide();
            // Each turret is built from the localized text "Turret_0" to "Turret_6", which has to
            // be a pipe-separated record in the layout that the DataTurret constructor reads.
            turrets = new DataTurret[7];
            for (int i = 0; i < 7; i++)
            {
                string str = com.brabenor.ui.GlobalUI.instance.GetText("Turret_" + i);
                turrets[i] = new DataTurret(str);
            }
        }

        public void CloseAll()
        {
            controller_skill.Hide();
            controller_info.Hide();
            Hide();

            GetView().StopSound();
            if (GetView().effect_bubble != null)
            {
                GetView().effect_bubble.RecycleAll();
            }
        }

        /// <summary>
        /// With a price above 0, enough rmb moves on to ShowBuyInfo, and too little closes the page
        /// and opens the store, which reopens the turret page when it closes. A price of 0 closes
        /// the page and runs the Guizu action. A negative price does nothing at all.
        /// </summary>
        public void ProcessBuy(int index)
        {
            curr_select = index;
            int price = turrets[index].GetPrice();
            if (price > 0)
            {
                if (GetManager().GetGameAssets().GetGameMoney().rmb >= price)
                {
                    ShowBuyInfo(index);
                }
                else
                {
                    CloseAll();
                    GetManager().GetUIUtil().ShowStore(1, new OnStoreClose(OnStoreClose));
                }
            }
            else if (price == 0)
            {
                CloseAll();
                GetManager().GetUIUtil().Action(CommonalityAction.Guizu);
            }
        }



        /// <summary>
        /// objs[0] has to be a boxed int for Equip, Buy and Select, or the cast throws.
        /// </summary>
        private void OnUIEvent(TurretManagerUIView.Event evt, params object[] objs)
        {

            switch (evt)
            {
                case TurretManagerUIView.Event.Skill_Up_Info:
                    controller_skill.ShowSkillUp(turrets);

                    GetView().ShowDiamondInfo(true);
                    is_curr_panel = false;

                    GetView().ShowSecret(false);



                    YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Skill);

                    break;
                case TurretManagerUIView.Event.Equip:
                    int select = (int)objs[0];
                    curr_select = select;
                    GetManager().GetRequest().RequestSetWeapon(select);
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 29, false);
                    break;
                case TurretManagerUIView.Event.Unequip:
                    // An index of -1 in the set-weapon request means unequip, and
                    // ResponseSetWeapon then copies it into curr_equip.
                    select = -1;
                    curr_select = select;
                    GetManager().GetRequest().RequestSetWeapon(select);
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 30, false);
                    break;
                case TurretManagerUIView.Event.Buy:
                    int index = (int)objs[0];

                    ProcessBuy(index);

                    break;
                case TurretManagerUIView.Event.Select:
                    is_curr_panel = false;
                    select = (int)objs[0];
                    // Turret 6 cannot be opened while it is still unowned, and the early return
                    // skips the info popup and the panel changes below.
                    if (select == 6 && turrets[select].level == 0)
                    {
                        return;
                    }
                    controller_info.ShowInfo(select, turrets[select]);
                    GetView().ShowDiamondInfo(true);
                    GetView().ShowSecret(false);
                    break;
                case TurretManagerUIView.Event.Close:
                    CloseAll();
                    GetManager().GetUIUtil().OnUIViewState(false, CommonalityAction.Turret);
                    // Power is synced back only when a payload actually changed it during this
                    // visit.
                    if (power_change)
                    {
                        GetManager().GetRequest().GetCallback().OnSyncPower(false);
                    }
                    break;
                case TurretManagerUIView.Event.ShowActivity:
                    UpdateOtherInfo();

                    break;
                case TurretManagerUIView.Event.Diamond:
                    CloseAll();
                    GetManager().GetUIUtil().ShowStore(1, new OnStoreClose(OnStoreClose));
                    break;
            }


        }

        /// <summary>
        /// Reopens the turret page after the store closes, so the player returns to the page they
        /// left.
        /// </summary>
        private void OnStoreClose()
        {
            GetManager().GetUIUtil().Action(CommonalityAction.Turret);
        }

        /// <summary>
        /// An owned turret, meaning one with level above 0, is upgraded with no dialog. An unowned
        /// one gets a confirmation dialog showing its name and price, and buy_index is carried
        /// through to OnBuyDialog.
        /// </summary>
        private void ShowBuyInfo(int buy_index)
        {
            DataTurret turret = turrets[buy_index];
            int price = turret.GetPrice();
            if (turret.level > 0)
            {
                GetManager().GetRequest().RequestBuyWeapon(buy_index);
            }
            else
            {
                string turret_name = turret.turret_name;
                string content = string.Format(GetManager().GetUIUtil().GetText("Turret_Buy_Info"), turret_name, price);

                GetManager().ShowSelectMessage(content, new CallbackSelect(OnBuyDialog, buy_index), false);
            }

            //隐藏提示框
            if (is_curr_panel)
            {
                GetView().ShowSecret(false);
            }
        }

        /// <summary>
        /// The box is destroyed whether or not the player accepts, and the request is sent only
        /// when b is true, using the index that came through objs[0].
        /// </summary>
        private void OnBuyDialog(SelectMessageBox box, bool b, params object[] objs)
        {
            //隐藏提示框
            box.Destroy();
            if (b)
            {
                int index = (int)objs[0];
                GetManager().GetRequest().RequestBuyWeapon(index);

            }

            //显示提示框
            if (is_curr_panel)
            {
                // Like ShowSecret in ShowTurret and OnChildClose, this shows the hint only while
                // the final turret is still unowned.
                GetView().ShowSecret(turrets[6].level == 0);
            }

        }

        /// <summary>
        /// Marks every turret that has a level above 0 as active in the view, then redraws the rank
        /// from the stored power.
        /// </summary>
        private void UpdateOtherInfo()
        {
            for (int i = 0; i < turrets.Length; i++)
            {
                GetView().ShowActivity(i, turrets[i].level > 0);
            }
            UpdateRank(power);
        }

        private void OnMessageClose(MessageBox box, params object[] objs)
        {
            box.Destroy();
        }

        private void UpdateTurret(int index, DataTurret turret)
        {
            int price = turret.GetPrice();

            string temp_rank = null;
            int price_answer = turrets[index].GetPrice();
            // rich is true when the player's rmb is below this turret's price.
            bool rich = GetManager().GetGameAssets().GetGameMoney().rmb < price_answer;

            GetView().UpdateTurret(index, turret.level > 0, index == curr_equip, turret.level,
                turret.skill_title, turret.spname_turret, turret.spname_skill, price, turret.GetPrice() == 0,
                turret.spname_turret_title, rich
                );
        }

        //最终炮
        private void CheckFinalTurret()
        {
            // Once turrets 0 to 5 all have a level above 0, turret 6 is given level 1 locally; if
            // any of them is at 0 nothing changes.
            if (turrets[6].level == 0)
            {
                bool is_final = true;
                for (int i = 0; i < 6; i++)
                {
                    if (turrets[i].level == 0)
                    {
                        is_final = false;
                        break;
                    }
                }
                if (is_final)
                {
                    turrets[6].LevelUp();
                }
            }
        }

        public void UpdateRank(int rank)
        {
            GetView().UpdateRank(rank);
        }

        /// <summary>
        /// Dictionary lookups by turret key throw if the payload leaves out a key, while
        /// skill_param is read by position i. curr_equip ends as the index whose key equals
        /// payload.curr_equip, or -1 when none matches.
        /// </summary>
        public void ShowTurret(PayloadQueryWeapon payload)
        {
            GetManager().ShowConnect(false, string.Empty);
            is_curr_panel = true;

            Dictionary<string, int> levels = payload.turret_level;
            Dictionary<string, int> prices = payload.price;
            Dictionary<string, int> powers = payload.paopower;

            curr_equip = -1;
            for (int i = 0; i < turrets.Length; i++)
            {
                string key = turrets[i].key;
                turrets[i].SetTurret(levels[key], prices[key], payload.skill_param[i], powers[key]);
                if (payload.curr_equip == key)
                {
                    curr_equip = i;
                }
            }
            GetView().ShowTurret();
            UpdatePower(payload.power);

            UpdateTurret();
            // This is cleared after UpdatePower, so the first load of the page never counts as a
            // power change.
            power_change = false;

            IComminalityRequest request = GetManager().GetRequest();
            GameAssets assets = GetManager().GetGameAssets();
            GameMoney money = assets.GetGameMoney();
            PayloadGameInfo.ExtConfig ext_config = request.GetGameInfo().ext_config;

            com.brabenor.account.GameAccount account = assets.GetGameAccount();
            GetView().UpdateUserInfo(account.avatar, ext_config.e8_vip, ext_config.e8_rich == 1);
            GetView().UpdateUserDiamond(money.rmb);

            GetView().ShowDiamondInfo(false);
            GetView().ShowSecret(turrets[6].level == 0);
        }

        private void TutorialCallBack(TutorialType type, int id)
        {
            GetView().Hide();
            GetManager().GetUIUtil().OnUIViewState(false, CommonalityAction.Turret);
        }

        /// <summary>
        /// For example, a stored power of 100 and a payload of 120 sets power_change and stores
        /// 120; a payload of 100 leaves both unchanged.
        /// </summary>
        private void UpdatePower(int power)
        {
            if (this.power != power)
            {
                power_change = true;
                this.power = power;
            }
        }

        /// <summary>
        /// The info popup is refreshed only when curr_select is 0 or more, so after an unequip,
        /// when it is -1, the popup is skipped.
        /// </summary>
        private void UpdateTurret()
        {
            for (int i = 0; i < turrets.Length; i++)
            {
                UpdateTurret(i, turrets[i]);
            }
            controller_skill.UpdateSkill(turrets);
            if (curr_select >= 0)
            {
                controller_info.UpdateInfo(curr_select, turrets[curr_select]);
            }
        }

        /// <summary>
        /// The requested index becomes the equipped one; -1 sends an empty key to the sync
        /// callback.
        /// </summary>
        internal void ResponseSetWeapon()
        {
            curr_equip = curr_select;

            UpdateTurret();

            if (curr_equip >= 0)
            {
                GetManager().GetRequest().GetCallback().OnSyncTurret(turrets[curr_equip].key);
            }
            else
            {
                GetManager().GetRequest().GetCallback().OnSyncTurret(string.Empty);
            }

            if (is_curr_panel)
            {
                UpdateOtherInfo();
            }

        }

        /// <summary>
        /// curr_select still holds the index ProcessBuy set. A turret bought for the first time is
        /// equipped straight away by raising Equip, and that sends a set-weapon request. After this
        /// the level and price are updated from the payload, and the final-turret check runs.
        /// </summary>
        internal void ResponseTradeWeapon(PayloadTradeWeapon payload)
        {
            // This has to be read before LevelUp, because afterwards the level is no longer 0.
            bool turret_will_equip = turrets[curr_select].level == 0;
            if (turret_will_equip)
            {
                curr_equip = curr_select;
                OnUIEvent(TurretManagerUIView.Event.Equip, curr_select);
            }
            turrets[curr_select].LevelUp();
            turrets[curr_select].SetPrice(payload.price);

            CheckFinalTurret();

            UpdatePower(payload.power);
            UpdateTurret();
            PlayLevelUp(curr_select);
            if (curr_equip >= 0)
            {
                GetManager().GetRequest().GetCallback().OnSyncTurret(turrets[curr_equip].key);
            }
            else
            {
                GetManager().GetRequest().GetCallback().OnSyncTurret(string.Empty);
            }

            GetView().UpdateUserDiamond(payload.user_money.rmb);

            if (is_curr_panel)
            {
                UpdateOtherInfo();
            }
        }

        private void PlayLevelUp(int curr_select)
        {
            controller_skill.PlayLevelUp(curr_select);
        }

        /// <summary>
        /// Called by a child popup when it closes; it marks the main panel as current again and
        /// puts back its diamond and hint state.
        /// </summary>
        internal void OnChildClose()
        {
            is_curr_panel = true;
            UpdateOtherInfo();
            GetView().ShowDiamondInfo(false);
            GetView().ShowSecret(turrets[6].level == 0);
        }

        internal void ClearTurret()
        {
            power = 0;
            GetView().ClearTurret();
        }

        /// <summary>
        /// Holds one turret's static display data, parsed from text, together with the level,
        /// price, power and skill value that come from the server.
        /// </summary>
        public class DataTurret
        {
            public string key;

            public string spname_turret;
            public string spname_turret_bullet;
            public string spname_turret_title;
            public string desc_turret_1;
            public string desc_turret_2;

            public string spname_skill;
            public string skill_title;
            public string skill_desc_orn;

            public int level;
            private int price;

            public int power;

            public int size_turret;
            public string turret_name;
            public string turret_element;
            public string spname_turret_info;

            public float skill_param;

            /// <summary>
            /// This needs at least 13 fields; fewer throws an index error, and a non-integer field
            /// 9 makes int.Parse throw.
            /// </summary>
            public DataTurret(string param)
            {
                string[] split = param.Split('|');
                key = split[0];
                spname_turret = split[1];
                spname_turret_bullet = split[2];
                spname_turret_title = split[3];

                desc_turret_1 = split[4];
                desc_turret_2 = split[5];

                spname_skill = split[6];
                skill_title = split[7];
                skill_desc_orn = split[8];

                size_turret = int.Parse(split[9]);
                turret_name = split[10];
                turret_element = split[11];
                spname_turret_info = split[12];
            }

            public void SetTurret(int level, int price, string skill_param, int power)
            {

                this.level = level;
                this.price = price;
                this.power = power;
                // The skill value comes as a string and is parsed with the current culture's float
                // format.
                this.skill_param = float.Parse(skill_param);
            }

            /// <summary>
            /// IsLevelFull returns false, so every call raises the level by one.
            /// </summary>
            public void LevelUp()
            {
                if (IsLevelFull())
                {
                    return;
                }
                level++;
            }

            internal int GetPrice()
            {
                return this.price;
            }

            public bool IsLevelFull()
            {
                return false;
            }

            internal void SetPrice(int p)
            {
                this.price = p;
            }
        }
    }

}
