/*
 * Controls the turret and rank panel using seven DataTurret records built from the text entries
 * Turret_0 to Turret_6. ShowTurret or UpdateTurretData fill the records from server payloads, and
 * the controller pushes their state to the view and to a child info controller. OnUIEvent turns
 * view events into set-weapon, buy and rank-up requests. The Response methods and OnRankupOver
 * then update the records, sync the equipped key, money and rank through the request callback, and
 * redraw. curr_select carries a slot from a request to its response, and curr_equip marks the
 * equipped slot or -1. Slot 6 is the final turret.
 */
using UnityEngine;

using com.brabenor.ui;
using com.brabenor.fish.ui;
using com.brabenor.socket;
using com.brabenor.account;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class TurretRankUIController : UIControllerM<TurretRankUIView, UICommonality>
    {
        /// <summary>
        /// Slots 0 to 5 are the regular turrets. Slot 6 is the final turret, which CheckFinalTurret
        /// unlocks.
        /// </summary>
        DataTurret[] turrets;
        TurretManagerUIView.Event evt;
        TurretInfoUIController controller_info;
        /// <summary>
        /// True while the main list is in front. Select clears it, and ShowTurret and OnChildClose
        /// set it. It gates activity-marker and secret-effect refreshes.
        /// </summary>
        bool is_curr_panel;

        public TurretRankUIController(TurretRankUIView ui_view, UICommonality manager)
            : base(ui_view, manager)
        {
            ui_view.SetEventDelegate<TurretRankUIView.Event>(OnUIEvent);
            controller_info = new TurretInfoUIController(ui_view.view_info, this, manager);
            GetView().Init();

            turrets = new DataTurret[7];
            for (int i = 0; i < 7; i++)
            {
                // Each text entry is a pipe-separated record parsed by DataTurret. The key it
                // yields is later matched against the payload dictionaries.
                string param = GlobalUI.instance.GetText("Turret_" + i);
                turrets[i] = new DataTurret(param);
            }
        }

        /// <summary>
        /// Hides the info child, closes the box, stops the rank loop sound, recycles bubbles and
        /// turns off the rank-up button guide. It runs before leaving for the store or another
        /// action.
        /// </summary>
        public void CloseAll()
        {
            controller_info.Hide();
            GetView().closeBox();
            GetView().StopSound();
            if (GetView().effect_bubble != null)
            {
                GetView().effect_bubble.RecycleAll();
            }
            GetManager().SetGuideActive(ArrowGuideType.DuanWeiShengJiAnNiu, false);
        }

        internal void ResponseSetWeapon()
        {
            // curr_select holds the slot sent with the last set-weapon request, or -1 for unequip,
            // so the response makes that slot the equipped one.
            curr_equip = curr_select;
            UpdateTurret();
            // A value of -1 means nothing is equipped, so an empty key is synced instead of a
            // turret key.
            if (curr_equip >= 0)
            {
                GetManager().GetRequest().GetCallback().OnSyncTurret(turrets[curr_equip].key);
            }
            else
                GetManager().GetRequest().GetCallback().OnSyncTurret(string.Empty);

            if (is_curr_panel)
                UpdateOtherInfo();
        }

        internal void ResponseTradeWeapon(PayloadTradeWeapon payload)
        {
            // A level of 0 before this trade means this was a first purchase. The turret is then
            // equipped through the same Equip path as a user click, which also sends a set-weapon
            // request.
            bool f = turrets[curr_select].level == 0;
            if (f)
            {
                curr_equip = curr_select;
                OnUIEvent(TurretRankUIView.Event.Equip, curr_select);
            }

            turrets[curr_select].LevelUp();
            turrets[curr_select].SetPrice(payload.price);
            // Levelling this slot may complete slots 0 to 5 and so unlock slot 6 before the
            // redraw.
            CheckFinalTurret();

            UpdateTurret();
            if (curr_equip >= 0)
            {
                GetManager().GetRequest().GetCallback().OnSyncTurret(turrets[curr_equip].key);
            }
            else
                GetManager().GetRequest().GetCallback().OnSyncTurret(string.Empty);

            // The diamond total in the trade payload replaces the shown balance.
            GetView().UpdateUserDiamond(payload.user_money.rmb);

            if (is_curr_panel)
                UpdateOtherInfo();

            // Rank requirements depend on owning a particular turret, so they are redrawn after a
            // purchase.
            UpdateRankInfo(data_rank_up);
        }

        /// <summary>
        /// For a price above zero, the purchase goes ahead when diamonds cover it. Otherwise the
        /// panel closes and the store opens, and closing the store reopens this panel. A price of 0
        /// leads to the Guizu action instead, and a negative price does nothing.
        /// </summary>
        public void ProcessBuy(int index)
        {
            // Remembered so the trade response knows which slot was bought.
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
                    GetManager().GetUIUtil().ShowStore(1, OnStoreClose);
                }
            }
            else if (price == 0)
            {
                CloseAll();
                GetManager().GetUIUtil().Action(CommonalityAction.Guizu);
            }
        }

        /// <summary>
        /// -1 means no turret is equipped; otherwise this is the slot whose key payload.curr_equip
        /// named.
        /// </summary>
        int curr_equip = -1;
        /// <summary>
        /// Whether the next rank-up request spends pea5 items. ShowTurret resets it to false.
        /// </summary>
        public bool use_pea = false;
        /// <summary>
        /// Latest rank requirements and holdings. OnRankupOver replaces the object on success and
        /// refreshes only the holdings on failure.
        /// </summary>
        DataRankUp data_rank_up;
        int curr_select;
        /// <summary>
        /// Cleared in ShowTurret; on Close, a true value triggers OnSyncPower(false).
        /// </summary>
        bool power_change;

        private void OnUIEvent(TurretRankUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case TurretRankUIView.Event.Equip:
                    int index = (int)objs[0];
                    curr_select = index;
                    // The answer arrives in ResponseSetWeapon, which uses curr_select set just
                    // above.
                    GetManager().GetRequest().RequestSetWeapon(index);
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 29, false);
                    break;

                case TurretRankUIView.Event.Unequip:
                    // -1 requests no weapon, so ResponseSetWeapon will set curr_equip to -1.
                    int index2 = -1;
                    curr_select = index2;
                    GetManager().GetRequest().RequestSetWeapon(index2);
                    GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 30, false);
                    break;

                case TurretRankUIView.Event.Buy:
                    int index1 = (int)objs[0];
                    ProcessBuy(index1);
                    break;

                case TurretRankUIView.Event.Select:
                    {
                        is_curr_panel = false;
                        int index3 = (int)objs[0];
                        // A locked final turret cannot be viewed, so its select is dropped after
                        // is_curr_panel has already been cleared.
                        if (index3 == 6 && turrets[index3].level == 0)
                            return;

                        controller_info.ShowInfo(index3, turrets[index3]);
                        GetView().ShowDiamondInfo(true);
                        GetView().ShowSecret(false);
                    }
                    break;
                case TurretRankUIView.Event.Close:
                    {
                        // The close is synced with rank -1 before the panel shuts down, and power
                        // is resynced only if it changed.
                        GetManager().GetRequest().GetCallback().OnSyncTurretRank(SyncTurretRankEvent.Close, -1);
                        CloseAll();
                        GetManager().GetUIUtil().OnUIViewState(false, CommonalityAction.Turret);
                        if (power_change)
                            GetManager().GetRequest().GetCallback().OnSyncPower(false);
                    }
                    break;
                case TurretRankUIView.Event.ShowActivity:
                    UpdateOtherInfo();
                    break;

                case TurretRankUIView.Event.Diamond:
                    CloseAll();
                    GetManager().GetUIUtil().ShowStore(1, OnStoreClose);
                    break;

                case TurretRankUIView.Event.Rank_Pea_Use:
                    // Turning pea use off always succeeds. Turning it on needs enough pea5: with 2
                    // held against 3 needed, a message shows and pea use stays off.
                    if (use_pea)
                    {
                        use_pea = false;
                    }
                    else
                    {
                        if (data_rank_up.pea_curr >= data_rank_up.pea_use)
                        {
                            use_pea = true;
                        }
                        else
                        {
                            GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Rank_Pea_Limited"),
                          new CallbackSingle(OnMessageClose));
                        }

                    }
                    GetView().SetPeaUse(use_pea);
                    break;

                case TurretRankUIView.Event.Rank_Up:
                    {
                        GameMoney money = GetManager().GetGameAssets().GetGameMoney();
                        // Diamonds are checked locally first. The request carries use_pea and
                        // answers in OnRankupOver, with a connecting overlay shown in between.
                        if (money.rmb >= data_rank_up.diamond)
                        {
                            GetManager().ShowConnect(true, string.Empty);
                            GetManager().GetRequest().RequestRankUp(use_pea, OnRankupOver);
                        }
                        else
                        {
                            GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Diamond_Limited"),
                        new CallbackSingle(OnDiamondLimited));
                        }

                    }
                    break;
            }
        }

        private void OnDiamondLimited(MessageBox box, object[] objs)
        {
            box.Destroy();
            CloseAll();
            GetManager().GetUIUtil().ShowStore(1, OnStoreClose);
        }

        /// <summary>
        /// head[1] carries the result dictionary. Its diamond total is applied and synced before
        /// err_code is checked, so money also updates on failure.
        /// </summary>
        private void OnRankupOver(object[] head)
        {
            GetManager().ShowConnect(false, string.Empty);

            PayloadDictionary payload = head[1] as PayloadDictionary;
            var table = payload.Serialize();
            int err_code = (int)table["err_code"];
            int diamond = (int)table["rmb"];

            GameAssets assets = GetManager().GetGameAssets();
            GameMoneyS temp = assets.GetGameMoneyInter();
            temp.SetDiamond(diamond);

            GetManager().GetRequest().GetCallback().OnSyncMoney(assets.GetGameMoney(), SyncType.Rank);

            if (err_code == 0)
            {
                // On success the whole rank record is rebuilt from the reply, and the new rank is
                // synced before the effect plays.
                data_rank_up = new DataRankUp(payload);
                GetManager().GetRequest().SyncRank(data_rank_up.rank_curr);
                GetView().PlayRankEffect();

                // Reaching rank 1 marks the rank-up arrow guide as done.
                if (data_rank_up.rank_curr == 1)
                {
                    GlobalUI.instance.SaveArrowGuidHasFlag(ArrowGuideType.DuanWeiShengJi);
                }
            }
            else
            {
                // On failure, only the held materials are refreshed from the reply and the
                // server's message is shown.
                data_rank_up.UpdateMaterial(table["data"] as System.Collections.Generic.Dictionary<string, object>);
                string msg = table["err_msg"] as string;
                GetManager().ShowHint(msg);
            }

            UpdateRankInfo(data_rank_up);
        }

        private void OnStoreClose()
        {
            GetManager().GetUIUtil().Action(CommonalityAction.Turret);
        }

        /// <summary>
        /// An owned turret is upgraded without confirmation. A locked one first asks, showing its
        /// name and price, and passes the slot to OnBuyDialog.
        /// </summary>
        private void ShowBuyInfo(int buy_index)
        {
            DataTurret buy_turret = turrets[buy_index];
            int price = buy_turret.GetPrice();

            if (buy_turret.level > 0)
            {
                GetManager().GetRequest().RequestBuyWeapon(buy_index);
            }
            else
            {
                string name = buy_turret.turret_name;
                string msg = string.Format(GetManager().GetUIUtil().GetText("Turret_Buy_Info"), name, price);
                GetManager().ShowSelectMessage(msg, new CallbackSelect(OnBuyDialog, buy_index), false);
            }

            if (is_curr_panel)
            {
                // The secret effect is hidden while a dialog is up. OnBuyDialog shows it again if
                // slot 6 is still locked.
                GetView().ShowSecret(false);
            }
        }

        private void OnBuyDialog(SelectMessageBox box, bool b, object[] objs)
        {
            box.Destroy();
            if (b)
            {
                int param = (int)objs[0];
                GetManager().GetRequest().RequestBuyWeapon(param);
            }

            if (is_curr_panel)
            {
                GetView().ShowSecret(turrets[6].level == 0);
            }
        }


        /// <summary>
        /// Shows an activity marker for each slot whose level is above 0.
        /// </summary>
        private void UpdateOtherInfo()
        {
            for (int i = 0; i < turrets.Length; i++)
            {
                GetView().ShowActivity(i, turrets[i].level > 0);
            }
        }

        private void OnMessageClose(MessageBox box, object[] objs)
        {
            box.Destroy();
            GetView().resetFocusBg();
        }

        /// <summary>
        /// Called with turret equal to turrets[index], so price and o_price match. With 500
        /// diamonds against a price of 800, buy_limited is true. A price of 0 is passed as the rich
        /// flag.
        /// </summary>
        private void UpdateTurret(int index, DataTurret turret)
        {
            int price = turret.GetPrice();
            int o_price = turrets[index].GetPrice();
            bool buy_limited = GetManager().GetGameAssets().GetGameMoney().rmb < o_price;
            GetView().UpdateTurret(index, turret.level > 0, index == curr_equip, turret.spname_turret, price, turret.GetPrice() == 0, turret.spname_turret_title, buy_limited);
        }

        /// <summary>
        /// Slot 6 levels up only while it is still at 0 and slots 0 to 5 all have levels above 0.
        /// For example, if one of slots 0 to 5 is at 0, nothing changes.
        /// </summary>
        private void CheckFinalTurret()
        {
            if (turrets[6].level == 0)
            {
                bool create = true;

                for (int i = 0; i < 6; i++)
                {
                    if (turrets[i].level == 0)
                    {
                        create = false;
                        break;
                    }
                }

                if (create)
                {
                    DataTurret turret = turrets[6];
                    turret.LevelUp();
                }
            }
        }

        /// <summary>
        /// Builds a text key, so rank 3 gives Rank_Title_3.
        /// </summary>
        private string GetRank(int rank)
        {
            return "Rank_Title_" + rank;
        }
        /// <summary>
        /// Fills each slot from dictionaries looked up by the slot's key, with skill_param taken by
        /// slot index. curr_equip stays -1 when no key equals payload.curr_equip.
        /// </summary>
        public void ShowTurret(PayloadQueryWeapon payload, PayloadDictionary payload_rank)
        {
            GetManager().ShowConnect(false, string.Empty);
            is_curr_panel = true;

            var turret_level = payload.turret_level;
            var target_price = payload.price;
            var power = payload.paopower;

            curr_equip = -1;
            for (int i = 0; i < turrets.Length; i++)
            {
                string key = turrets[i].key;
                turrets[i].SetTurret(turret_level[key], target_price[key], payload.skill_param[i], power[key]);
                if (payload.curr_equip == key)
                {
                    curr_equip = i;
                }
            }

            GetView().ShowTurret();
            UpdateTurret();

            power_change = false;

            IComminalityRequest req = GetManager().GetRequest();
            GameMoney money = GetManager().GetGameAssets().GetGameMoney();

            PayloadGameInfo.ExtConfig ext_config = req.GetGameInfo().ext_config;
            GameAccount account = GetManager().GetGameAssets().GetGameAccount();

            GetView().UpdateUserInfo(account.avatar, ext_config.e8_vip, ext_config.e8_rich == 1);
            GetView().UpdateUserDiamond(money.rmb);
            GetView().ShowDiamondInfo(false);
            // The secret effect shows only while the final turret is locked.
            GetView().ShowSecret(turrets[6].level == 0);

            data_rank_up = new DataRankUp(payload_rank);
            UpdateRankInfo(data_rank_up);

            use_pea = false;
            GetView().SetPeaUse(use_pea);
        }

        /// <summary>
        /// Does the same record refresh as ShowTurret, but only redraws the rank info; it does not
        /// open the panel.
        /// </summary>
        public void UpdateTurretData(PayloadQueryWeapon payload, PayloadDictionary payload_rank)
        {

            var turret_level = payload.turret_level;
            var target_price = payload.price;
            var power = payload.paopower;

            curr_equip = -1;
            for (int i = 0; i < turrets.Length; i++)
            {
                string key = turrets[i].key;
                turrets[i].SetTurret(turret_level[key], target_price[key], payload.skill_param[i], power[key]);
                if (payload.curr_equip == key)
                {
                    curr_equip = i;
                }
            }
            data_rank_up = new DataRankUp(payload_rank);

            UpdateRankInfo(data_rank_up);
        }

        private void UpdateRankInfo(DataRankUp data_rank_up)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            GetView().UpdateRank(GetRank(data_rank_up.rank_curr));

            // Rank 10 or higher is full, and the multiplier shown is the rank times 1000, so rank
            // 10 shows 10000.
            if (data_rank_up.rank_curr >= 10)
            {
                GetView().SetRankFull();
                string mul_text_2 = GetManager().GetUIUtil().GetText("Rank_Turret_Mul_2");
                mul_text_2 = string.Format(mul_text_2, data_rank_up.rank_curr * DataRankUp.Tueert_Mul_Rank);
                GetView().UpdateTurrentMul(mul_text_2);
            }
            else
            {
                string enough = ui_util.GetText("Rank_Material_Enough");
                string limite = ui_util.GetText("Rank_Material_Limited");
                DataTurret tur = GetTurret(data_rank_up.turret);
                // level_full is true when the required turret is owned, meaning its level is above
                // 0. That together with all three materials enables rank-up; pea5 is not required.
                bool level_full = tur.level > 0;

                bool m1 = true;
                bool m2 = true;
                bool m3 = true;
                bool pea;

                string material1 = string.Empty;
                string material2 = string.Empty;
                string material3 = string.Empty;
                string pea_str = string.Empty;

                m1 = data_rank_up.material1_curr >= data_rank_up.material1;
                // Each material line shows the held and needed counts, using the enough text when
                // enough is held and the limited text otherwise.
                material1 = string.Format(m1 ? enough : limite, data_rank_up.material1_curr, data_rank_up.material1);

                m2 = data_rank_up.material2_curr >= data_rank_up.material2;
                material2 = string.Format(m2 ? enough : limite, data_rank_up.material2_curr, data_rank_up.material2);

                m3 = data_rank_up.material3_curr >= data_rank_up.material3;
                material3 = string.Format(m3 ? enough : limite, data_rank_up.material3_curr, data_rank_up.material3);

                pea = data_rank_up.pea_curr >= data_rank_up.pea_use;

                string v_str = StringTool.Format(ui_util.GetText("Rank_Pea_Use"));
                // The third argument is a hex colour: white when enough pea5 are held, red
                // otherwise.
                pea_str = string.Format(v_str, data_rank_up.pea_use, data_rank_up.pea_curr, pea ? "ffffff" : "ff0000");

                string turret_info = string.Format(ui_util.GetText(level_full ? "Rank_Turret_Need1" : "Rank_Turret_Need2"), tur.turret_name);
                string diamond_cost = string.Format(ui_util.GetText("Rank_Up_Diamond"), data_rank_up.diamond);

                GetView().UpdateRankInfo(data_rank_up.rank_curr, turret_info, level_full && m1 && m2 && m3, material1, material2, material3,
                    pea_str, diamond_cost);

                string mul_text = GetManager().GetUIUtil().GetText("Rank_Turret_Mul_1");
                // The current multiplier is 900 at rank 0 and the rank times 1000 otherwise, and
                // the next one is one rank up. Rank 0 shows 900 and 1000; rank 4 shows 4000 and
                // 5000.
                mul_text = string.Format(mul_text, data_rank_up.rank_curr == 0 ? DataRankUp.Turret_Mul_Base : data_rank_up.rank_curr * DataRankUp.Tueert_Mul_Rank,
                    (data_rank_up.rank_curr + 1) * DataRankUp.Tueert_Mul_Rank);
                GetView().UpdateTurrentMul(mul_text);

                bool show_anniu = (data_rank_up.rank_curr <= 0 && level_full && m1 && m2 && m3);

                // While the view is hidden, the outer rank guide follows rank_curr <= 0. While it
                // is shown, the in-panel button guide follows show_anniu.
                if (GetView().gameObject.activeSelf == false)
                {
                    GetManager().GetUIUtil().SetGuideActive(ArrowGuideType.DuanWeiShengJi, data_rank_up.rank_curr <= 0);
                }
                else
                {
                    GetManager().SetGuideActive(ArrowGuideType.DuanWeiShengJiAnNiu, show_anniu);
                }
            }
        }

        /// <summary>
        /// Linear search by key that returns null when no slot matches.
        /// </summary>
        private DataTurret GetTurret(string key)
        {
            for (int i = 0; i < turrets.Length; i++)
            {
                if (turrets[i].key == key)
                    return turrets[i];
            }
            return null;
        }

        private void TutorialCallBack(TutorialType type, int id)
        {
            GetView().Hide();
            GetManager().GetUIUtil().OnUIViewState(false, CommonalityAction.Turret);
            GetManager().SetGuideActive(ArrowGuideType.DuanWeiShengJiAnNiu, false);
        }

        /// <summary>
        /// Refreshes every slot, then the info child for curr_select unless curr_select is -1 after
        /// an unequip, and finally resets view navigation.
        /// </summary>
        private void UpdateTurret()
        {
            for (int i = 0; i < turrets.Length; i++)
            {
                UpdateTurret(i, turrets[i]);
            }
            if (curr_select >= 0)
            {
                controller_info.UpdateInfo(curr_select, turrets[curr_select]);
            }
            GetView().resetNavigation();
        }

        /// <summary>
        /// Returning from the info child restores the main-list state: activity markers are shown,
        /// diamond info is hidden and the secret effect follows slot 6's lock.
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
        }

        /// <summary>
        /// Display fields come from the text record. Level, price, power and skill_param come from
        /// the server through SetTurret.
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
            int price;
            public int power;
            public int size_turret;
            public string turret_name;
            public string turret_element;
            public string spname_turret_info;
            public float skill_param;

            /// <summary>
            /// Needs at least 13 pipe-separated fields, with field 9 an integer turret size. Fewer
            /// fields, or a non-integer size, throw.
            /// </summary>
            public DataTurret(string param)
            {
                string[] p = param.Split('|');
                key = p[0];
                spname_turret = p[1];
                spname_turret_bullet = p[2];
                spname_turret_title = p[3];
                desc_turret_1 = p[4];
                desc_turret_2 = p[5];
                spname_skill = p[6];
                skill_title = p[7];
                skill_desc_orn = p[8];
                size_turret = int.Parse(p[9]);
                turret_name = p[10];
                turret_element = p[11];
                spname_turret_info = p[12];
            }

            public void SetTurret(int level, int price, string skill_param, int power)
            {
                this.level = level;
                this.price = price;
                this.power = power;
                // skill_param arrives as text and is parsed to float here.
                this.skill_param = float.Parse(skill_param);
            }

            /// <summary>
            /// Adds one level unless IsLevelFull reports full. IsLevelFull returns false, so each
            /// call adds one.
            /// </summary>
            public void LevelUp()
            {
                if (IsLevelFull())
                    return;
                level++;
            }

            internal int GetPrice()
            {
                return price;
            }

            public bool IsLevelFull()
            {
                return false;
            }

            internal void SetPrice(int p)
            {
                price = p;
            }
        }

        /// <summary>
        /// Holds the next rank's requirements from paoRank and the current holdings from data.
        /// Materials are keyed gemr, gemy, gemg and pea5.
        /// </summary>
        private class DataRankUp
        {
            public const int Tueert_Mul_Rank = 1000;
            public const int Turret_Mul_Base = 900;

            public int rank_curr;
            public int pea_use;
            public int material1;
            public int material2;
            public int material3;
            public string turret;
            public int diamond;

            public int pea_curr;
            public int material1_curr;
            public int material2_curr;
            public int material3_curr;

            public DataRankUp(PayloadDictionary payload_rank)
            {
                var table = payload_rank.Serialize();
                var table_material = table["paoRank"] as System.Collections.Generic.Dictionary<string, object>;
                turret = table_material["paoId"] as string;
                material1 = (int)table_material["gemr"];
                material2 = (int)table_material["gemy"];
                material3 = (int)table_material["gemg"];
                pea_use = (int)table_material["pea5"];

                // paoMul is the turret multiplier, and integer division turns it into the rank:
                // 3000 gives 3, and the base 900 gives 0.
                rank_curr = (int)table["paoMul"] / Tueert_Mul_Rank;
                diamond = (int)table["expend"];

                var table_current = table["data"] as System.Collections.Generic.Dictionary<string, object>;
                material1_curr = (int)table_current["gemr"];
                material2_curr = (int)table_current["gemy"];
                material3_curr = (int)table_current["gemg"];
                pea_curr = (int)table_current["pea5"];
            }

            /// <summary>
            /// Refreshes only the held amounts. The requirements, rank and diamond cost keep their
            /// earlier values.
            /// </summary>
            public void UpdateMaterial(System.Collections.Generic.Dictionary<string, object> data)
            {
                material1_curr = (int)data["gemr"];
                material2_curr = (int)data["gemy"];
                material3_curr = (int)data["gemg"];
                pea_curr = (int)data["pea5"];
            }
        }
    }
}
