/*
 * The network side of the treasure game: OnStart sends request 2601, and OnRigist maps server
 * message ids to handlers. Table info (2610) parses the gun list, turret skin and XML config and
 * keeps the first GameData. Scene fish (2611) then fills that data's fish group ids and starts the
 * game; catches, box items, finish and table-missing messages follow. Each handler reads its
 * payload from objs[1], and state such as CURR_ROOM_TYPE_GUNS_LIST, game_ui_ and timer_into is
 * shared with the base scene.
 */
using System;
using System.Collections.Generic;
using com.brabenor.account;
using UnityEngine;
using com.brabenor.socket;
using com.brabenor.ui;
using com.brabenor.fish.protocal;
using System.Text;
using System.Net;
using System.IO;
using com.brabenor.game.fish;
using com.brabenor.fish;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using com.brabenor.config;

namespace com.brabenor.game.treasure {
    public class TreasureScene : GameScene {
        [SerializeField]
        TreasureGame game;

        protected override void OnStart() {
            SendData(string.Empty, (ushort)2601);
        }

        protected override void OnRigist() {
            listener.Regist(2610, CBTTableInfo);  //桌子信息，配置信息存放在Payload里
            listener.Regist(2611, CBTTableSSceneFish);
            listener.Regist(2612, OnCBTTableGotFish);  //鱼获信息
            listener.Regist(2613, OnCBTTableGotItem); //宝箱获得珍珠
            listener.Regist(2614, OnCBTTableFinish); // 游戏结束
            listener.Regist(2621, OnTableNotExists); //进入游戏失败
        }

        /// <summary>
        /// The payload is split on '|' into three parts: a comma-separated gun list, the turret
        /// skin name and the config XML. With fewer than three parts nothing changes. For example,
        /// "10,20,10|skin|xml" yields the gun list [10, 20]. A non-numeric gun entry makes
        /// int.Parse throw, and the rest of the handler is skipped.
        /// </summary>
        private void CBTTableInfo(object[] objs) {
            PayloadString payload = objs[1] as PayloadString;
            TestTool.Log(tag_gamescene, "CBTTableInfo--------" + payload.p);
            string[] strs = payload.p.Split(new char[] { '|' });
            if (strs.Length < 3)
                return;
            string[] split = strs[0].Split(new char[] { ',' });
            // The list is cleared before it is filled, so a repeated 2610 replaces the old gun
            // list instead of appending to it.
            CURR_ROOM_TYPE_GUNS_LIST.Clear();
            for (int i = 0; i < split.Length; i++) {
                int room_gun = int.Parse(split[i]);
                if (!CURR_ROOM_TYPE_GUNS_LIST.Contains(room_gun)) {
                    CURR_ROOM_TYPE_GUNS_LIST.Add(room_gun);
                }
            }

            // The config is cleared before parsing so that a second table-info message does not
            // add to the earlier entries.
            TreasureConfig.ClearConfigList();
            TreasureConfig.ParseXml(strs[2]);
            List<TreasureGame.GameData> datas = TreasureConfig.GetTreasureGameAllData();
            // If the XML yields no data, player setup, hiding the loading screen and stopping
            // timer_into are all skipped.
            if (datas.Count > 0) {
                // The local player is always placed in chair 0; SwitchView maps that chair to the
                // index of its view slot in players.
                int chairId = 0;
                PlayerManager.instance.MECHAIRID = chairId;
                int index = PlayerManager.SwitchView(chairId);
                PlayerManager.instance.players[index].PlayerChairID = chairId;
                PlayerManager.instance.players[index].ChangeTurretSkin(strs[1]);
                GameAccount account = GlobalObject.instance.GetCurrentAccount();
                if (account != null) {
                    PlayerManager.instance.players[index].PlayerUserID = account.id.ToString();
                    PlayerManager.instance.players[index].PlayerUserName = account.nickname;
                    PlayerManager.instance.players[index].SetPlayerIcon(account.avatar);
                    PlayerManager.instance.players[index].SetCoupon(GlobalUI.instance.UerMoney.coupon);
                    PlayerManager.instance.players[index].SetRMB(GlobalUI.instance.UerMoney.rmb);
                }
                game_ui_.PlayMatchIn();
                GlobalUI.instance.com.HideLoading();
                timer_into.TimerEnabled = false;
                // Only the first config entry is used; CBTTableSSceneFish later fills in its
                // yuqun_list.
                game.game_data = datas[0];
                game_ui_.RegisterAutoFire();
            }
        }

        /** 桌子中的所有鱼 */
        private void CBTTableSSceneFish(object[] objs) {
            PayloadString payload = objs[1] as PayloadString;
            TestTool.Log(tag_gamescene, "---CBTTableSSceneFish---------str = " + payload.p);
            // Segment i of the '|' list becomes the fish ids of yuqun_list[i]. If there are more
            // segments than groups, or if 2611 arrives before 2610 has set game_data, the indexing
            // throws and the exception is only logged, so StartGame is not called.
            string[] fish_ids = payload.p.Split(new char[] { '|' });
            try {
                for (int i = 0; i < fish_ids.Length; i++) {
                    game.game_data.yuqun_list[i].fish_ids = fish_ids[i];
                }
                if (game.game_data != null)
                    game.StartGame();
            }
            catch (Exception ex) {
                TestTool.LogWarning(tag_gamescene, ex.ToString());
            }
        }

        private void OnCBTTableGotFish(object[] objs) {
            try {
                // Binary layout: 8 skipped bytes, the UTF-8 fish id, then the added score and
                // the new total as big-endian int32s.
                byte[] bytesData = objs[1] as byte[];
                TestTool.LogWarning(tag_gamescene, "-----OnCBTTableGotFish----------str= " + bytesData + "    objs[0] =" + objs[0] + "         objs[1]=" + objs[1]);
                TestTool.LogWarning(tag_gamescene, "-----OnCBTTableGotFish----------str.Length= " + bytesData.Length);
                using (MemoryStream mStream = new MemoryStream(bytesData)) {
                    using (BinaryReader bReader = new BinaryReader(mStream)) {
                        bReader.ReadBytes(8);
                        // The id length is the total length minus the 8 skipped bytes and the two
                        // 4-byte ints. For example, a 20-byte message holds a 4-byte id. A message
                        // shorter than 16 bytes gives a negative count, and ReadBytes throws into
                        // the catch below.
                        byte[] fishIdBytes = bReader.ReadBytes(bytesData.Length - 16);
                        string fish_id = Encoding.UTF8.GetString(fishIdBytes);
                        // NetworkToHostOrder converts the big-endian values to the machine's byte
                        // order.
                        int addscore = IPAddress.NetworkToHostOrder(bReader.ReadInt32());
                        int NewScore = IPAddress.NetworkToHostOrder(bReader.ReadInt32());
                        // The new total always goes to the local player's view slot.
                        int index = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
                        PlayerManager.instance.players[index].SetPlayerScore(NewScore);
                        TestTool.LogWarning(tag_gamescene, "-----OnCBTTableGotFish----------add_score= " + addscore + "         new_score=" + NewScore + "         fish_id=" + fishIdBytes);
                        // The fish is matched by the hash of its id string, so
                        // FishManager must key fish by the same GetHashCode value.
                        FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID, fish_id.GetHashCode(), addscore);
                    }
                }
            }
            catch (System.Exception e) {
                TestTool.LogWarning(tag_gamescene, e + "---OnCBTTableGotFish----info-serverdata err" + objs);
            }
        }

        private void OnCBTTableGotItem(object[] objs) {
            PayloadString payload = objs[1] as PayloadString;
            TestTool.LogWarning(tag_gamescene, "OnCBTTableGotItem         str.p=" + payload.p);
            // The box is caught under the hash of "BX", the same id-hash scheme as 2612; item
            // playback runs only when the payload is non-empty.
            FishManager.Instance.CatchFish("BX".GetHashCode());
            if (!string.IsNullOrEmpty(payload.p)) {
                FishManager.Instance.PlayBoxItems(PlayerManager.instance.MECHAIRID, payload.p);
            }
        }

        private void OnCBTTableFinish(object[] objs) {
            TestTool.LogWarning(tag_gamescene, "OnCBTTableFinish ");
            // The as cast yields null when objs[1] is not a dictionary, and that null is handed to
            // GameResultData.
            Dictionary<string, object> dic = objs[1] as Dictionary<string, object>;
            game.SetGameResult(new TreasureGame.GameResultData(dic));
        }

        private void OnTableNotExists(object[] objs) {
            TestTool.Log(tag_gamescene, "-------OnTableNotExists------str");
            // When entry fails, the scene returns to the menu.
            BackMenu();
        }

        public class TreasureData {
            public string table_info;
            public string table_scene_fishs;
        }
    }
}
