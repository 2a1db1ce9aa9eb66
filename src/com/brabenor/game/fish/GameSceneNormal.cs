/*
 * Drives one normal fishing table from server messages. OnRigist binds each message code to a
 * handler, and every handler reads its payload from objs[1]: a '|'-separated PayloadString, a
 * big-endian byte array or a dictionary. Handlers update the four seats in
 * PlayerManager.instance.players. They create, catch, lock or pause fish through
 * FishManager.Instance, and drive the UI through game_ui_ and GlobalUI. OnTableInfo sets MECHAIRID
 * and fills each seat's PlayerUserID; later handlers find a player either by searching those user
 * ids or by mapping a chair through PlayerManager.SwitchView. The boss_appear flag is shared by
 * every BuildOneFish call and is cleared when a new scene opens.
 */
using System;
using UnityEngine;
using com.brabenor.cmd_fish;
using com.brabenor.fish;
using com.brabenor.fish.protocal;
using com.brabenor.fish.ui;
using com.brabenor.tool;
using com.brabenor.socket;
using com.brabenor.commonality;
using com.brabenor.game.fish;
using com.brabenor.ui;

using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using com.brabenor.commonality.inter;
namespace com.brabenor.game.fish
{
    /// <summary>
    /// Fills in the OnStart and OnRigist hooks of GameScene. Every handler below is private, so it
    /// is reached only through the listener registrations made in OnRigist.
    /// </summary>
    public class GameSceneNormal : GameScene
    {
        /// <summary>
        /// Passed by ref to every FishManager.BuildOneFish call in this class, so a value set there
        /// carries over between fish messages. OnStateOpening clears it to false at the start of
        /// each new scene.
        /// </summary>
        private bool boss_appear = false;

        public GameSceneNormal()
            : base()
        {
        }

        protected override void OnStart()
        {
            // Sends the current room id under code 1001 to SendData as soon as the scene starts.
            SendData(GlobalObject.instance.Room_ID, (ushort)1001);
        }

        protected override void OnRigist()
        {
            // Codes 1061 to 1063 each lead only to BackMenu. Each remaining registration routes a
            // code to the handler named beside it, which receives the message as object[] and
            // reads its payload from objs[1].
            listener.Regist((ushort)1061, OnTableNotExists);
            listener.Regist((ushort)1062, OnNotEnoughMoney);
            listener.Regist((ushort)1063, OnIdleTooLong);



            listener.Regist((ushort)1120, OnTableInfo);      //桌子详细信息
            listener.Regist((ushort)1121, OnSitAtTable);     //某人加入了游戏
            listener.Regist((ushort)1022, OnTableLeft);      //某人离开了游戏
            listener.Regist((ushort)1122, OnSomeOneEnter);   //玩家进入
            listener.Regist((ushort)1024, OnSomeOneLeave);
            // OnMeShotFish, OnOtherFire, OnOtherShotFish and OnFishAppear cast their payload to
            // byte[], and OnPirateEvent casts it to a Dictionary. All other handlers cast it to
            // PayloadString, so a code bound to a handler expecting another payload type fails at
            // its cast.
            listener.Regist((ushort)1026, OnMeShotFish);     //某人击中鱼
            listener.Regist((ushort)1027, OnMeItemEffect);   //道具的作用
            listener.Regist((ushort)1028, OnOtherFire);
            listener.Regist((ushort)1029, OnOtherShotFish);
            listener.Regist((ushort)1030, OnOtherItemEffect);
            listener.Regist((ushort)1031, OnFishAppear);
            listener.Regist((ushort)1033, OnAutoFireOn);
            listener.Regist((ushort)1034, OnAutoFireOff);
            listener.Regist((ushort)1035, OnLockOn);
            listener.Regist((ushort)1036, OnLockOff);
            listener.Regist((ushort)1032, OnFishGroupAppear);
            listener.Regist((ushort)1040, OnStateOpening);
            listener.Regist((ushort)1041, OnStateFishing);
            listener.Regist((ushort)1123, OnV2MeProgress);
            listener.Regist((ushort)1124, OnV2SomeOneSwitch);
            listener.Regist((ushort)1125, OnV2SomeOneFinalFire);
            listener.Regist((ushort)1126, OnV2SomeOneSyncVipPao);
            listener.Regist((ushort)1127, OnV2SomeOneFirePao6);
            listener.Regist((ushort)1128, OnPirateEvent);
            listener.Regist((ushort)1129, OnResistant);
            listener.Regist((ushort)1130, OnSkillActive);
            listener.Regist((ushort)1037, OnV2SyncMoney);
            listener.Regist((ushort)1131, OnCangBaoTu);
            listener.Regist((ushort)1132, OnCangBaoTuGot);
            listener.Regist((ushort)1134, OnBagItem);
            listener.Regist((ushort)1135, OnMeUseSkill);
            listener.Regist((ushort)1136, OnOtherUseSkill);
            listener.Regist((ushort)1140, OnPearlTableNotify);
            listener.Regist((ushort)1141, OnSeckillNotify);
        }

        /// <summary>
        /// 告知已经长时间没有发射炮弹
        /// </summary>
        /// <param name="objs"></param>
        private void OnIdleTooLong(object[] objs)
        {
            TestTool.Log(tag_gamescene, "-------OnIdleTooLong------");
            // None of these three menu handlers reads objs; the message code alone triggers
            // BackMenu.
            BackMenu();
        }

        /// <summary>
        /// 桌子不存在,返回菜单
        /// </summary>
        /// <param name="objs"></param>
        private void OnTableNotExists(object[] objs)
        {
            TestTool.Log(tag_gamescene, "-------OnTableNotExists------str");
            BackMenu();
        }

        /// <summary>
        /// 余额不足,返回菜单
        /// </summary>
        /// <param name="objs"></param>
        private void OnNotEnoughMoney(object[] objs)
        {
            TestTool.Log(tag_gamescene, "-------OnNotEnoughMoney------");
            BackMenu();
        }

        /// <summary>
        /// Builds the whole table from one message: scene state, the room's gun levels, the own
        /// chair and every seated player's data, then mode-specific extras. Any parse or index
        /// error jumps to the catch and aborts the rest, and steps already applied stay applied.
        /// </summary>
        private void OnTableInfo(object[] objs)
        {
            try
            {
                // With `as`, a payload that is not a PayloadString becomes null and the next line
                // throws, which lands in the catch below.
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene, "OnTableInfo--------" + psobj.p);

                // Field 0 is the table state, field 1 a comma list of gun levels, and each field
                // from 2 on is one seated player as '#'-separated values. With fewer than three
                // fields the method returns before touching the UI, the loading screen or the
                // entry timer.
                string[] arry_str = psobj.p.Split('|');
                if ( arry_str.Length < 3 )
                {
                    return;
                }
                // These UI steps run before any number is parsed, so a later parse error still
                // leaves the loading screen hidden and the entry timer disabled.
                game_ui_.PlayMatchIn();
                GlobalUI.instance.com.HideLoading();
                timer_into.TimerEnabled = false;
                if (GameGuideManager.Instance != null)
                {
                    GameGuideManager.Instance.StartLockOrRageGuide();
                }
                // State 1 marks the scene as Into_Scene and shows the flag UI; any other number,
                // e.g. 0, sets Nomal. A non-numeric state throws into the catch.
                int state = int.Parse(arry_str[0]);
                if (state == 1)
                {
                    GameScene.flag = GameSceneState.Into_Scene;
                    game_ui_.Flag(true);
                }
                else
                {
                    GameScene.flag = GameSceneState.Nomal;
                }
                // The list is cleared first, so it holds only the latest table's levels.
                // Duplicates are dropped: "1,2,2,3,4,5" gives five distinct levels and sets
                // IsFiveLevels, while "1,2,3,4" gives four and clears it.
                string[] szRoomGuns = arry_str[1].Split(',');
                GameScene.CURR_ROOM_TYPE_GUNS_LIST.Clear();
                for (int i = 0; i < szRoomGuns.Length; i++)
                {
                    int nLevel = int.Parse(szRoomGuns[i]);
                    if (!GameScene.CURR_ROOM_TYPE_GUNS_LIST.Contains(nLevel))
                    {
                        GameScene.CURR_ROOM_TYPE_GUNS_LIST.Add(nLevel);
                    }
                }
                GameScene.IsFiveLevels = (GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count == 5);

                // The first pass only finds the record whose user id equals curr_acconut_id and
                // stores its chair in MECHAIRID. The second pass then maps every chair through
                // SwitchView with MECHAIRID already set for this table. If no record matches,
                // MECHAIRID keeps its earlier value.
                for (int i = 2; i < arry_str.Length; i++)
                {
                    string info = arry_str[i];
                    string[] match = info.Split('#');
                    int mechar_userid = int.Parse(match[0]);
                    int nChairId = int.Parse(match[3]);

                    if (mechar_userid == curr_acconut_id)
                    {
                        PlayerManager.instance.MECHAIRID = nChairId;
                        break;
                    }
                }

                // Record fields: 0 user id, 1 nickname, 2 face id, 3 chair, 4 score, 5 coupon, 6
                // vip text, 7 turret skin id. The first pass needed only fields 0 and 3.
                for (int i = 2; i < arry_str.Length; i++)
                {
                    string info = arry_str[i];
                    string[] match = info.Split('#');
                    int mechar_userid = int.Parse(match[0]);
                    string mechar_nikename = match[1];
                    string mechar_faceid = match[2];
                    int nChairId = int.Parse(match[3]);
                    int mechar_score = int.Parse(match[4]);
                    int mechar_coupon = int.Parse(match[5]);
                    string mechar_vip = match[6].Trim();
                    string mechar_turret_id = match[7].Trim();
                    // Fields 8 to 11 are read only when the record has more than eight fields;
                    // otherwise all four default to 0.
                    int mechar_userid_normal = match.Length > 8 ? int.Parse(match[8].Trim()) : 0;
                    int arrow_level = match.Length > 8 ? int.Parse(match[9].Trim()) : 0;
                    int rage_skill = match.Length > 8 ? int.Parse(match[10].Trim()) : 0;
                    int cancio_skill = match.Length > 8 ? int.Parse(match[11].Trim()) : 0;


                    VIPType vipType = VIPType.None;
                    int level = 0;
                    // VipAndGuizuTest fills vipType and level through ref from the vip text. Level
                    // is applied to the seat and, for the own seat, sets the supply button
                    // position.
                    VipAndGuizuTest(mechar_vip, ref vipType, ref level);
                    // Chairs 4 and above are skipped. Every seat lookup in this class treats
                    // players as four seats, and this check comes after VipAndGuizuTest, so only
                    // the seat updates are skipped.
                    if (nChairId >= 4) continue;
                    int view_index = PlayerManager.SwitchView(nChairId);
                    PlayerManager.instance.players[view_index].SetVipData(vipType);
                    PlayerManager.instance.players[view_index].SetGuizuData(level);
                    PlayerManager.instance.players[view_index].ChangeTurretSkin(mechar_turret_id);
                    PlayerManager.instance.players[view_index].SetPlayerIcon(mechar_faceid);
                    PlayerManager.instance.players[view_index].PlayerChairID = nChairId;
                    PlayerManager.instance.players[view_index].SetPlayerScore(mechar_score);
                    PlayerManager.instance.players[view_index].PlayerUserID = mechar_userid.ToString();
                    PlayerManager.instance.players[view_index].PlayerUserName = mechar_nikename;
                    // Integer division: a field 8 value of 12345 gives turret rank 12, and a short
                    // record gives 0.
                    PlayerManager.instance.players[view_index].SetTurretRank(mechar_userid_normal / 1000);

                    // Only the own record sets coupon, arrow, level cap, supply button, skill
                    // items and RMB. Other seats instead get is_matchin cleared and
                    // InitPlayerLevel set to 0.
                    if (mechar_userid == curr_acconut_id)
                    {
                        // The level cap depends on room mode: 0 for primary, thousand and pearl
                        // table, 500000 for normal, and int.MaxValue for any other mode. It is
                        // passed with the record's score to ResumePlayerLevel.
                        int max = int.MaxValue;
                        GameInfo.Mode mode = GlobalObject.instance.GameMode;
                        if (mode == GameInfo.Mode.ROOM_TYPE_PRIMARY)
                        {
                            max = 0;
                        }
                        else if (mode == GameInfo.Mode.ROOM_TYPE_NORMAL)
                        {
                            max = 500000;
                        }
                        else if (mode == GameInfo.Mode.ROOM_TYPE_THOUSAND)
                        {
                            max = 0;
                        }
                        else if (mode == GameInfo.Mode.ROOM_TYPE_PEARL_TABLE)
                        {
                            max = 0;
                        }
                        PlayerManager.instance.players[view_index].SetCoupon(mechar_coupon);
                        PlayerManager.instance.players[view_index].ShowArrow();

                        PlayerManager.instance.players[view_index].ResumePlayerLevel(mechar_score, max);
                        // Shield mode decides which of the two supply widgets receives the
                        // position derived from level.
                        if (GlobalUI.instance.getIs_shield())//如果是手遮蔽模式更新补给
                        {
                            GlobalUI.instance.subsidies_shield.SetButtonPosition(level);
                        }
                        else
                        {
                            GlobalUI.instance.subsidies.SetButtonPosition(level);
                        }
                        // The three skill values come from fields 9 to 11, so they are 0 for short
                        // records. OnV2SyncMoney later calls the same method with wallet fields.
                        game_ui_.InitSkillItem(arrow_level,rage_skill,cancio_skill);
                        // RMB is taken from the global wallet, not from the record.
                        PlayerManager.instance.players[view_index].SetRMB(GlobalUI.instance.UerMoney.rmb);
                    }
                    else
                    {
                        PlayerManager.instance.players[view_index].is_matchin = false;
                        PlayerManager.instance.players[view_index].InitPlayerLevel = 0;
                    }
                    TestTool.Log(tag_gamescene, "--OnTableInfo------" + i + "---" + PlayerManager.instance.players[view_index].PlayerChairID + "|" + int.Parse(match[3]) + "|" + PlayerManager.instance.players[view_index].PlayerUserID + "|" + PlayerManager.instance.players[view_index].PlayerUserName + "--turret_id=" + mechar_turret_id + "----user_name=" + mechar_nikename);
                }

                // Reached only after every record parses. A parse error in any record skips auto
                // fire registration, the pearl table start and the guide flag.
                game_ui_.RegisterAutoFire();
                if (GameScene.Instance.gamescene_type == GameSceneType.PearlTable)
                {
                    com.brabenor.game.pearltable.PearlTableGame.instanse.StartGame();
                }
                
                if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_THOUSAND)
                {
                    GlobalUI.instance.SaveArrowGuidHasFlag(ArrowGuideType.ZhenZhuHaiWan);
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnTableInfo----info-serverdata err" + objs);
            }
        }

        /// <summary>
        /// 某人加入了游戏
        /// </summary>
        /// <param name="objs"></param>
        private void OnSitAtTable(object[] objs)
        {
            try
            {
                // isOnConnect is set before any parsing, so even a malformed payload sets it.
                // Beyond that, the payload is only logged.
                GlobalObject.isOnConnect = true;
                PayloadString psobj = objs[1] as PayloadString;
                string[] arry_str = psobj.p.Split('|');
                TestTool.LogWarning(tag_gamescene, "-------OnSitAtTable------str.p=" + psobj.p);
                if (arry_str.Length < 3)
                {
                    return;
                }
                TestTool.Log(tag_gamescene, "OnSitAtTable--------str.p =" + psobj.p);
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnSitAtTable----info-serverdata err" + objs);
            }
        }

        /// <summary>
        /// 自己离开桌子
        /// </summary>
        /// <param name="objs"></param>
        private void OnTableLeft(object[] objs)
        {
            try
            {
                // Every payload is handled the same way. BackMenu sits inside the try, so an
                // exception from it is logged instead of reaching the listener.
                BackMenu();
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnTableLeft----info-serverdata err" + objs);
            }

        }

        /// <summary>
        /// 新人进来
        /// </summary>
        /// <param name="objs"></param>
        private void OnSomeOneEnter(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene, "OnSomeOneEnter--------" + psobj.p + "----this.curr_acconut_id =" + curr_acconut_id + "----PlayerManager.instance.MECHAIRID = " + PlayerManager.instance.MECHAIRID);
                // Field 1 holds one player record in the same '#' layout used by OnTableInfo;
                // field 0 is not read.
                string[] arry_str = psobj.p.Split('|');
                string[] match = arry_str[1].Split('#');

                int mechar_userid = int.Parse(match[0]);
                int mechar_chair_id = int.Parse(match[3]);
                // The seat is chosen from the chair in field 3 through SwitchView, not by
                // searching user ids.
                int index = PlayerManager.SwitchView(mechar_chair_id);
                string mechar_vip = match[6].Trim();
                VIPType vipType = VIPType.None;
                int level = 0;
                VipAndGuizuTest(mechar_vip, ref vipType, ref level);

                int mechar_userid_normal = match.Length > 8 ? int.Parse(match[8].Trim()) : 0;
                int arrow_level = match.Length > 8 ? int.Parse(match[9].Trim()) : 0;
                int rage_skill = match.Length > 8 ? int.Parse(match[10].Trim()) : 0;
                int cancio_skill = match.Length > 8 ? int.Parse(match[11].Trim()) : 0;

                TestTool.Log(tag_gamescene_enterOrleave, "OnSomeOneEnter------str.p=" + psobj.p + "----use_id" + mechar_userid + "---curr_acconut_id=" + curr_acconut_id +"---chair_id=" + mechar_chair_id + "---PlayerManager.instance.MECHAIRID=" + PlayerManager.instance.MECHAIRID);

                // Coupon and InitPlayerLevel are set only when the entering user is someone else.
                // For the own account they are left as they are.
                if (mechar_userid != curr_acconut_id)
                {
                    PlayerManager.instance.players[index].SetCoupon(int.Parse(match[5]));
                    PlayerManager.instance.players[index].InitPlayerLevel = 0;
                }
                // is_matchin is set for every entering player, the opposite of OnTableInfo, which
                // clears it for other seats.
                PlayerManager.instance.players[index].is_matchin = true;
                PlayerManager.instance.players[index].SetVipData(vipType);
                PlayerManager.instance.players[index].SetGuizuData(level);

                PlayerManager.instance.players[index].SetTurretRank(mechar_userid_normal / 1000);
                PlayerManager.instance.players[index].SetPlayerIcon(match[2]);
                PlayerManager.instance.players[index].PlayerChairID = mechar_chair_id;
                PlayerManager.instance.players[index].SetPlayerScore(int.Parse(match[4]));
                PlayerManager.instance.players[index].PlayerUserID = match[0];
                PlayerManager.instance.players[index].PlayerUserName = match[1];
                PlayerManager.instance.players[index].ChangeTurretSkin(match[7].Trim());
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnSomeOneEnter----info-serverdata err" + objs);
            }
        }

        /// <summary>
        /// 玩家离开
        /// </summary>
        /// <param name="objs"></param>
        private void OnSomeOneLeave(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene_enterOrleave, "OnSomeOneLeave--------" + psobj.p + "----this.curr_acconut_id =" + curr_acconut_id + "----PlayerManager.instance.MECHAIRID = " + PlayerManager.instance.MECHAIRID);
                string[] arry_str = psobj.p.Split('|');
                // Field 1 is the leaving user id, compared as text with PlayerUserID, so "42" and
                // "042" do not match.
                string mechar_userid = arry_str[1];
                // The loop has no break, so every seat holding that id is reset and its bullets
                // are freed through BulletManager.
                for (int i = 0; i < 4; i++)
                {
                    if (PlayerManager.instance.players[i].PlayerUserID == mechar_userid)
                    {
                        TestTool.Log(tag_gamescene_enterOrleave, "OnSomeOneLeave-------player_id=" + mechar_userid + "----PlayerManager.instance.players[i]=" + PlayerManager.instance.players[i].PlayerChairID);
                        PlayerManager.instance.players[i].ResetData();
                        BulletManager.Instance.FreePlayerBullet(mechar_userid);
                    }
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnSomeOneLeave----info-serverdata err" + objs);
            }
        }

        /// <summary>
        /// 玩家命中
        /// </summary>
        /// <param name="objs"></param>
        private void OnMeShotFish(object[] objs)
        {
            try
            {
                // After an 8-byte header that is skipped come 1 byte chair, a 4-byte score, a
                // 4-byte coupon, then 10-byte hit records. IPAddress.NetworkToHostOrder turns each
                // big-endian integer into host order.
                byte[] result = objs[1] as byte[];
                TestTool.LogWarning(tag_gamescene, "-----OnMeShotFish----------str= " + result.Length);
                MemoryStream memStream = new MemoryStream(result);
                BinaryReader reader = new BinaryReader(memStream);
                reader.ReadBytes(8);

                byte player_chair_index = reader.ReadByte();
                int me_score = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                int user_coupon = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                // Score and coupon go to the own seat, found through MECHAIRID; the chair byte
                // from the message is only logged.
                int switchviewid = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
                PlayerManager.instance.players[switchviewid].SetCoupon(user_coupon);
                PlayerManager.instance.players[switchviewid].SetPlayerScore(me_score);
                // There are 17 header bytes (8 + 1 + 4 + 4) before the records. A 37-byte message
                // gives (37 - 17) / 10 = 2 hits, and integer division ignores a trailing partial
                // record.
                int nLen = (result.Length - 17)/10;
                for (int i = 0; i < nLen; i++)
                {
                    byte[] b = reader.ReadBytes(2);
                    // The two id bytes are decoded as UTF-8 text and the string's hash is the fish
                    // key. Text handlers such as OnLockOn and OnResistant hash their fish ids the
                    // same way, so the same id string reaches the same fish.
                    string fish_id = UTF8Encoding.UTF8.GetString(b);
                    int fish_base_coupon = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    int add_coupon = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    // Base and added coupons are passed through to the catch. The last argument is
                    // 0 in every five-argument CatchFish call in this class.
                    FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID, fish_id.GetHashCode(), fish_base_coupon, add_coupon, 0);
                    TestTool.LogWarning(tag_gamescene, "-----OnMeShotFish-----------add_coupon=" + add_coupon);
                }
                TestTool.LogWarning(tag_gamescene, "-----OnMeShotFish-------player_chair_index=" + player_chair_index + "--me_score=" + me_score);
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnMeShotFish----info-serverdata err" + objs);
            }

        }

        /// <summary>
        /// 自己使用道具
        /// </summary>
        /// <param name="objs"></param>
        private void OnMeItemEffect(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                // Field 0 is a fish id, field 1 the item letter, field 2 an "x,y" position, and
                // optional field 3 a list of fish ids. With fewer than three fields the method
                // returns with no effect.
                string[] arry_str = psobj.p.Split('|');
                if ( arry_str.Length < 3 )
                {
                    return;
                }
                string strFishDeathId = string.Empty;
                string item_type = arry_str[1];
                string[] tmpPos = arry_str[2].Split(',');
                // Without both coordinates the position stays at 640, 360; a non-numeric
                // coordinate throws into the catch.
                Vector2 pos = new Vector2( 640f, 360f);
                if ( tmpPos.Length >= 2 )
                {
                    pos.x = float.Parse( tmpPos[0] );
                    pos.y = float.Parse( tmpPos[1] );
                }
                int switchview = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
                // Letters b, a, c, f and g catch the field 0 fish for the own chair with zero
                // coupons. Letters d and e switch rage on and off. Letter g also pauses all fish
                // and starts the effect, h ends both, and unknown letters do nothing.
                switch (item_type)
                {
                    case "b":
                        strFishDeathId = arry_str[0];
                        Debug.LogWarning("OnMeItemEffectPlayer:" + PlayerManager.instance.MECHAIRID + "item_id.GetHashCode():" + strFishDeathId.GetHashCode());
                        FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID, strFishDeathId.GetHashCode(), 0, 0, 0);
                        // Only b converts the position with SwitchViewPosition, and only when a
                        // fish list is present; f passes the raw position to BuildSkillFish.
                        if (arry_str.Length >= 4)
                        {
                            string fishIDs = arry_str[3];
                            TestTool.LogWarning(tag_gamescene, "----OnMeItemEffect-----ME_ITEM_EFFECT_ZD----------");
                            FishManager.Instance.BombEvent("b", arry_str[0], fishIDs, FishManager.Instance.SwitchViewPosition(pos));
                        }
                        break;
                    case "a":
                    case "c":
                        strFishDeathId = arry_str[0];
                        Debug.LogWarning("ME_ITEM_EFFECT_DSNH:PlayerManager.instance.MECHAIRID:" + PlayerManager.instance.MECHAIRID);
                        FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID, strFishDeathId.GetHashCode(), 0, 0, 0);


                        break;
                    case "d":
                        // game_ui_.rage_state_temp is kept in step with the own turret's rage
                        // state in both d and e.
                        game_ui_.rage_state_temp = true;
                        PlayerManager.instance.CurrPlayer().SetRageState(true);
                        break;
                    case "e":
                        game_ui_.rage_state_temp = false;
                        PlayerManager.instance.CurrPlayer().SetRageState(false);
                        break;
                    case "f":
                        {
                            strFishDeathId = arry_str[0];
                            Debug.LogWarning("CatchFish:ME_ITEM_EFFECT_YJSD");
                            FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID, strFishDeathId.GetHashCode(), 0, 0, 0);
                            if (arry_str.Length >= 4)
                            {
                                string fishIDs = arry_str[3];
                                FishManager.Instance.BuildSkillFish(pos, fishIDs);
                            }
                        }
                        break;
                    case "g":
                        {
                            strFishDeathId = arry_str[0];
                            Debug.LogWarning("G1Consts.ME_ITEM_EFFECT_DPKSg");
                            FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID, strFishDeathId.GetHashCode(), 0, 0, 0);
                            // The pause from g lasts until an h message arrives. Both this handler
                            // and OnOtherItemEffect call FishPause(false) for h.
                            FishManager.Instance.FishPause(true);
                            game_ui_.Effect_DHSZ(true);
							TestTool.LogWarning(tag_gamescene, "-----OnMeItemEffect---FishPause----start");
                        }
                        break;
                    case "h":
                        FishManager.Instance.FishPause(false);
                        game_ui_.Effect_DHSZ(false);
                        TestTool.LogWarning(tag_gamescene, "-----OnMeItemEffect---FishPause----end");
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnMeItemEffect----info-serverdata err" + objs);
            }
        }

        private void OnOtherFire(object[] objs)
        {
            // Ignored unless back_state reports the game in progress, so shots that arrive outside
            // play are dropped before parsing.
            if (!back_state.GameIng())
                return;

            try
            {
                byte[] result = objs[1] as byte[];
                TestTool.Log(tag_gamescene, "-----OnOtherFire----------str= " + result.Length);
                MemoryStream memStream = new MemoryStream(result);
                BinaryReader reader = new BinaryReader(memStream);
                // After the 8 skipped bytes come 1 byte chair, 1 byte gun level, then a big-endian
                // 16-bit angle in whole degrees.
                reader.ReadBytes(8);

                byte player_chair_index = reader.ReadByte();
                byte gun_level = reader.ReadByte();
                // NetworkToHostOrder returns a signed short; masking with 0xFFFF before the cast
                // keeps all 16 bits, so bytes 0x01 0x2C give 300 and 0xFF 0xFF give 65535.
                ushort angle_degree = (ushort)(IPAddress.NetworkToHostOrder(reader.ReadInt16()) & 0xFFFF);

                int switch_view_id = PlayerManager.SwitchView(player_chair_index);
                // The angle is turned to fixed point, shifted by ANGLE_SWEEK, then adjusted for
                // the sender's chair by ReceiverSwicthViewAngle.
                int fix_angle = PlayerManager.ReceiverSwicthViewAngle(player_chair_index, MathFix.DegreesToFix(angle_degree) + PlayerManager.ANGLE_SWEEK);
                // For these three turret skins the message only records the gun level;
                // OnV2SomeOneFirePao6 fires them. A raging turret fires at its own current level
                // instead of gun_level.
                if (PlayerManager.instance.players[switch_view_id].GetCurrTurretSkinType == TurretSkin.TurretType.DianCiPao
                    || PlayerManager.instance.players[switch_view_id].GetCurrTurretSkinType == TurretSkin.TurretType.SanGuanPao
                    || PlayerManager.instance.players[switch_view_id].GetCurrTurretSkinType == TurretSkin.TurretType.ShouLijian)
                {
                    PlayerManager.instance.players[switch_view_id].InitPlayerLevel = gun_level;
                }
                else if (PlayerManager.instance.players[switch_view_id].IsRage())
                {
                    PlayerManager.instance.players[switch_view_id].NetOtherRigeFire(fix_angle, PlayerManager.instance.players[switch_view_id].GetCurrTurretLevel, true);
                }
                else
                {
                    PlayerManager.instance.players[switch_view_id].NetOtherFire(fix_angle, gun_level, true);
                }

            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnOtherFire----info-serverdata err" + objs);
            }
        }

        private void OnOtherShotFish(object[] objs)
        {
            try
            {
                // Same byte layout as OnMeShotFish, but the two integers are the shooter's score
                // and added score. The score goes to the seat found from the chair byte.
                byte[] result = objs[1] as byte[];
                TestTool.Log(tag_gamescene, "-----OnOtherShotFish----------str= " + result.Length);
                MemoryStream memStream = new MemoryStream(result);
                BinaryReader reader = new BinaryReader(memStream);
                reader.ReadBytes(8);

                byte player_chair_index = reader.ReadByte();
                int player_score = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                int add_score = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                int switch_id = PlayerManager.SwitchView(player_chair_index);
                PlayerManager.instance.players[switch_id].SetPlayerScore(player_score);
                // The same 17-byte header and 10-byte records apply: a 27-byte message gives one
                // hit.
                int nLen = (result.Length - 17) / 10;
                for (int i = 0; i < nLen; i++)
                {
                    byte[] b = reader.ReadBytes(2);
                    string fish_id = UTF8Encoding.UTF8.GetString(b);
                    int fish_base_coupon = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    int add_coupon = IPAddress.NetworkToHostOrder(reader.ReadInt32());
                    TestTool.Log(tag_gamescene, "-----OnOtherShotFish----------add_coupon= " + add_coupon);
                    // The chair byte from the message is passed to CatchFish here, while
                    // OnMeShotFish always passes MECHAIRID.
                    FishManager.Instance.CatchFish(player_chair_index, fish_id.GetHashCode(), fish_base_coupon, add_coupon, 0);
                }
                TestTool.Log(tag_gamescene, "-----OnOtherShotFish----------coupon= " + add_score);
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnOtherShotFish----info-serverdata err" + objs);
            }
        }

        private void OnOtherItemEffect(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_ITEM_EFFECT, "OnOtherItemEffect------------str.p=" + psobj.p);
                // Field 0 is used as a chair index: it goes to SwitchView and into the first
                // CatchFish argument, the slot MECHAIRID fills elsewhere. Field 1 is a fish id,
                // field 2 the item letter, field 3 "x,y", and optional field 4 a fish list. With
                // fewer than four fields the method returns.
                string[] arry_str = psobj.p.Split('|');
                if (arry_str.Length < 4)
                {
                    return;
                }
                string str_fish_death = string.Empty;
                string item_type = arry_str[2];
                string[] tmp_pos = arry_str[3].Split(',');
                Vector2 pos = new Vector2( 640, 360 );
                int play_id = -1;
                // For h, field 0 is not parsed and play_id stays -1. The h case only resumes fish
                // and clears the effect, so it never uses the seat.
                if (item_type != "h")
                {
                    play_id = int.Parse(arry_str[0]);
                }
                int switchview = PlayerManager.SwitchView(play_id);
                
                if (tmp_pos.Length >= 2)
                {
                    pos.x = float.Parse(tmp_pos[0]);
                    pos.y = float.Parse(tmp_pos[1]);
                }
                switch (item_type)
                {
                    // For another player, b, a and c only catch the fish, without the bomb event
                    // the own b message can trigger.
                    case "b":
                    case "a":
                    case "c":
                        str_fish_death = arry_str[1];
                        FishManager.Instance.CatchFish(play_id, str_fish_death.GetHashCode(), 0, 0, 0);
                        break;
                    case "d":
                        PlayerManager.instance.players[switchview].SetRageState(true);
                        break;
                    case "e":
                        PlayerManager.instance.players[switchview].SetRageState(false);
                        break;
                    case "f":
                        {
                            str_fish_death = arry_str[1];
                            FishManager.Instance.CatchFish(play_id, str_fish_death.GetHashCode(), 0, 0, 0);
                            // The fish list sits in field 4 here, one later than in
                            // OnMeItemEffect, because field 0 carries the player.
                            if (arry_str.Length >= 5)
                            {
                                string fishIDs = arry_str[4];
                                TestTool.Log(tag_gamescene, "---OnOtherItemEffect------------fishs_id=" + fishIDs);
                                FishManager.Instance.BuildSkillFish(pos, fishIDs);
                            }
                        }
                        break;
                    case "g":
                        {
                            str_fish_death = arry_str[1];
                            FishManager.Instance.CatchFish(play_id, str_fish_death.GetHashCode(), 0, 0, 0);
                            FishManager.Instance.FishPause(true);
                            game_ui_.Effect_DHSZ(true);
							TestTool.LogWarning(tag_gamescene, "-----OnOtherItemEffect---FishPause----start");
                        }
                        break;
                    case "h":
                        FishManager.Instance.FishPause(false);
                        game_ui_.Effect_DHSZ(false);
                        TestTool.LogWarning(tag_gamescene, "-----OnOtherItemEffect---FishPause----end");
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnOtherItemEffect----info-serverdata err" + objs);
            }

        }

        private void OnFishAppear(object[] objs)
        {
            // Fish creation is dropped unless back_state reports the game in progress.
            if (!back_state.GameIng())
                return;

            try
            {
                byte[] result = objs[1] as byte[];
                TestTool.Log(tag_gamescene, "-----OnFishAppear----------str= " + result.Length + "   bytes:" + BitConverter.ToString(result));
                MemoryStream memStream = new MemoryStream(result);
                BinaryReader reader = new BinaryReader(memStream);
                reader.ReadBytes(8);
                // After the 8-byte header come 5-byte records: a 2-byte id, then kind, path id and
                // trace type bytes. An 18-byte message gives (18 - 8) / 5 = 2 fish.
                int nLen = ( result.Length - 8 ) / 5;
                for (int i = 0; i < nLen; i++)
                {
                    byte[] b = reader.ReadBytes(2);
                    string fish_id = UTF8Encoding.UTF8.GetString(b);
                    byte fish_kind = reader.ReadByte();
                    byte path_id = reader.ReadByte();
                    byte fish_trace_type = reader.ReadByte();
                    // The trace-type byte is cast to a char and passed to BuildOneFish as a
                    // one-character string.
                    char type = (char)fish_trace_type;
                    TestTool.LogWarning(tag_gamescene, "---OnFishAppear------fish_id =" + fish_id + "-------fish_kind = " + fish_kind + "---path_id= " + path_id + "---type= " + type);
                    // Building is skipped when FishManager.Instance tests false. boss_appear is
                    // passed by ref, so BuildOneFish may change it for later calls.
                    if (FishManager.Instance)
                        FishManager.Instance.BuildOneFish((FishKind)fish_kind, fish_id, path_id, type.ToString(), ref boss_appear);
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnFishAppear----info-serverdata err" + objs);
            }
        }

        private void OnAutoFireOn(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                // Field 0 is a user id, field 1 the turret type, field 2 an angle in whole
                // degrees. The angle goes through the same fixed-point, ANGLE_SWEEK and chair
                // conversion as OnOtherFire, using the matched seat's chair.
                string[] arry_str = psobj.p.Split('|');
                if (arry_str.Length < 3)
                {
                    return;
                }
                string play_id = arry_str[0];
                int turret_type = int.Parse(arry_str[1]);
                int angle = int.Parse(arry_str[2]);
                // Seats are matched by PlayerUserID, so a user not seated here is ignored; the
                // first match ends the search.
                for (int i = 0; i < 4; i++)
                {
                    if (PlayerManager.instance.players[i].PlayerUserID == play_id)
                    {
                        int fix_angle = PlayerManager.ReceiverSwicthViewAngle(PlayerManager.instance.players[i].PlayerChairID, MathFix.DegreesToFix(angle) + PlayerManager.ANGLE_SWEEK);
                        PlayerManager.instance.players[i].AutoFire(true, turret_type, fix_angle);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnAutoFireOn----info-serverdata err" + objs);
            }
        }

        private void OnAutoFireOff(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene, "-------OnAutoFireOff--------str.p =" + psobj.p);
                // The whole payload is the user id. AutoFire(false, -1, -1) switches auto fire off
                // with no turret type or angle.
                string play_id = psobj.p;
                for (int i = 0; i < 4; i++)
                {
                    if (PlayerManager.instance.players[i].PlayerUserID == play_id)
                    {
                        PlayerManager.instance.players[i].AutoFire(false, -1, -1);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnAutoFireOff----info-serverdata err" + objs);
            }
        }

        private void OnLockOn(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                string[] arry_str = psobj.p.Split('|');
                if (arry_str.Length < 2)
                {
                    return;
                }
                // Field 0 is the user id and field 1 the fish id. The fish is looked up by the
                // id's string hash, and its kind is passed with the seat's chair and the raw id to
                // SetLockInfo.
                string play_id = arry_str[0];
                string fish_id = arry_str[1];
                for (int i = 0; i < 4; i++)
                {
                    TestTool.Log("tag_playermgr", i + "-------OnLockOn--------PlayerManager.instance.players[i].PlayerUserID =" + PlayerManager.instance.players[i].PlayerUserID + "----player_id=" + play_id);
                    if (PlayerManager.instance.players[i].PlayerUserID == play_id)
                    {
                        PlayerManager.instance.players[i].SetLockState(true);
                        int fish_id_hash = fish_id.GetHashCode();
                        Fish fish = FishManager.Instance.GetFish(fish_id_hash);
                        FishManager.Instance.SetLockInfo(PlayerManager.instance.players[i].PlayerChairID, fish_id, fish.fish_kind);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e.ToString());
            }
        }

        private void OnLockOff(object[] objs)
        {
            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene, "-------OnLockOff--------str.p =" + psobj.p);
                string play_id = psobj.p;
                for (int i = 0; i < 4; i++)
                {
                    if (PlayerManager.instance.players[i].PlayerUserID == play_id)
                    {
                        // The whole payload is the user id; only the first matching seat leaves
                        // lock state.
                        PlayerManager.instance.players[i].SetLockState(false);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e.ToString());
            }
        }

        private void OnFishGroupAppear(object[] objs)
        {
            if (!back_state.GameIng())
                return;

            try
            {
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene, "---OnFishGroupAppear---------str = " + psobj.p + "----FishManager.Instance= " + FishManager.Instance);
                // The whole text goes to DistributeYuqunFish unchanged; nothing is split here.
                FishManager.Instance.DistributeYuqunFish(psobj.p);
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnFishGroupAppear----info-serverdata err" + objs);
            }

        }

        private void OnStateOpening(object[] objs)
        {
            try
            {
                // boss_appear is cleared and the state set to Waiting before the length check, so
                // even a short payload resets both.
                boss_appear = false;
                PayloadString psobj = objs[1] as PayloadString;
                TestTool.Log(tag_gamescene, "---OnStateOpening---------str = " + psobj.p);
                string[] arry_str = psobj.p.Split('|');
                GameScene.flag = GameSceneState.Waiting;
                if (arry_str.Length < 2)
                {
                    return;
                }
                // Field 0 is an integer cast to SceneKind; field 1 is passed unchanged to
                // BuildSceneFish.
                SceneKind scene_kind = (SceneKind)(int.Parse(arry_str[0]));
                string scene_fish = arry_str[1];
                // The map advances and the lock on every seat's chair is cancelled before the new
                // scene's fish are built.
                GameMap.Instance.NextGameMap();
                for (int i = 0; i < 4; i++)
                {
                    FishManager.Instance.CancelLock(PlayerManager.instance.players[i].PlayerChairID);//取消锁定
                }
                Debug.LogWarning("OnStateOpeningOnStateOpeningFishManagerFishManagerFishManager");
                FishManager.Instance.BuildSceneFish(scene_kind, scene_fish);
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnStateOpening----info-serverdata err" + objs);
            }
        }

        private void OnStateFishing(object[] objs)
        {
            try
            {
                // Returns the scene to Nomal and hides the flag that OnTableInfo shows for state
                // 1.
                GameScene.flag = GameSceneState.Nomal;
                game_ui_.Flag(false);
            }
            catch (Exception e)
            {
                TestTool.LogWarning(tag_gamescene, e + "---OnStateFishing----info-serverdata err" + objs);
            }
        }

        private void OnV2MeProgress(object[] objs)
        {
            // There is no try block here, so a bad payload throws out of the handler. Field 0 is
            // the current progress and field 1 the total for the own seat.
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 2)
            {
                return;
            }
            int currProgress = int.Parse(arry_str[0]);
            int totalProgress = int.Parse(arry_str[1]);
            // For 45 of 60 the ratio is 0.75 and only the power bar updates. For 60 of 60 it is
            // 1.0, and the tutorial also shows, open boxes close and sound 7 plays. A total of 0
            // with a positive current gives infinity, which also counts as full.
            float progress = (float)currProgress / (float)totalProgress;

            int view_id = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);

            PlayerManager.instance.players[view_id].SetPower(currProgress, totalProgress);

            if (progress >= 1.0f)
            {
                TutorialUIManager.ShowTutorialBack(OnTutorialCallBack, TutorialType.PFE, 0);
                GlobalUI.instance.CloseAllBox();
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 7);
            }
            TestTool.Log(tag_gamescene, "-------currProgress=" + arry_str[0] + "----totalProgress = " + arry_str[1]);
        }

        private void OnV2SomeOneSwitch(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 3)
            {
                return;
            }
            // Field 0 is a user id, field 1 a turret skin id, field 2 the turret level. The level
            // is stored before the skin changes; an id matching no seat changes nothing but is
            // still logged.
            string player_id = arry_str[0];
            for (int i = 0; i < 4; i++)
            {
                if (PlayerManager.instance.players[i].PlayerUserID == player_id)
                {
                    TestTool.Log(tag_gamescene, "-------id=" + arry_str[0] + "----angle = " + arry_str[1]);
                    string turret_id = arry_str[1].Trim();
                    int turret_level = int.Parse(arry_str[2]);
                    PlayerManager.instance.players[i].InitPlayerLevel = turret_level;
                    PlayerManager.instance.players[i].ChangeTurretSkin( turret_id );
                    break;
                }
            }
            TestTool.Log(tag_gamescene, "-------id=" + arry_str[0] + "----turret_id = " + arry_str[1] + "---turret_level=" + arry_str[2]);
        }

        private void OnV2SomeOneFinalFire(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 2)
            {
                return;
            }
            string player_id = arry_str[0];
            for (int i = 0; i < 4; i++)
            {
                if (PlayerManager.instance.players[i].PlayerUserID == player_id)
                {
                    TestTool.Log(tag_gamescene, "-------id=" + arry_str[0] + "----angle = " + arry_str[1]);
                    // The angle field is whole degrees, converted the same way as in OnOtherFire,
                    // then fired once through NetFinalFire.
                    int fix_angle = PlayerManager.ReceiverSwicthViewAngle(PlayerManager.instance.players[i].PlayerChairID, MathFix.DegreesToFix(int.Parse(arry_str[1])) + PlayerManager.ANGLE_SWEEK);
                    PlayerManager.instance.players[i].NetFinalFire(fix_angle, true);
                    break;
                }
            }
        }

        private void OnV2SomeOneSyncVipPao(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');
            // Four fields are required although field 3 is only logged. Fields 1 and 2 are applied
            // as in OnV2SomeOneSwitch, with the level set before the skin.
            if (arry_str.Length < 4)
            {
                return;
            }
            string player_id = arry_str[0];
            for (int i = 0; i < 4; i++)
            {
                if (PlayerManager.instance.players[i].PlayerUserID == player_id)
                {
                    int turret_level = int.Parse(arry_str[2]);
                    string turret_id = arry_str[1].Trim();
                    PlayerManager.instance.players[i].InitPlayerLevel = turret_level;
                    PlayerManager.instance.players[i].ChangeTurretSkin( turret_id );
                    break;
                }
            }
            TestTool.Log(tag_gamescene, "-------id=" + arry_str[0] + "----turret_skin = " + arry_str[1] + "---turret_level=" + arry_str[2] + "---vip =" + arry_str[3]);
        }

        private void OnV2SomeOneFirePao6(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 2)
            {
                return;
            }
            string player_id = arry_str[0];
            for (int i = 0; i < 4; i++)
            {
                if (PlayerManager.instance.players[i].PlayerUserID == player_id)
                {
                    int fix_angle = PlayerManager.ReceiverSwicthViewAngle(PlayerManager.instance.players[i].PlayerChairID, MathFix.DegreesToFix(int.Parse(arry_str[1])) + PlayerManager.ANGLE_SWEEK);
                    // A raging turret always fires through NetOtherRigeFire. Otherwise DianCiPao
                    // fires through JiGuangPaoFire, SanGuanPao and ShouLijian through
                    // NetOtherFire, and any other skin does not fire.
                    if (!PlayerManager.instance.players[i].IsRage())
                    {
                        if (PlayerManager.instance.players[i].GetCurrTurretSkinType == TurretSkin.TurretType.DianCiPao)
                        {
                            PlayerManager.instance.players[i].JiGuangPaoFire(fix_angle, true, GuideType.None);
                        }
                        else if (PlayerManager.instance.players[i].GetCurrTurretSkinType == TurretSkin.TurretType.SanGuanPao
                              || PlayerManager.instance.players[i].GetCurrTurretSkinType == TurretSkin.TurretType.ShouLijian)
                        {
                            PlayerManager.instance.players[i].NetOtherFire(fix_angle, PlayerManager.instance.players[i].GetCurrTurretLevel, true);
                        }
                    }
                    else
                    {
                        PlayerManager.instance.players[i].NetOtherRigeFire(fix_angle, PlayerManager.instance.players[i].GetCurrTurretLevel, true);
                    }
                    break;
                }
            }
        }

        private void OnPirateEvent(object[] objs)
        {
            TestTool.Log(tag_game_v2, "OnPirateEvent()");
            // The payload is a dictionary, and this method has no try block. Missing keys leave an
            // empty string or 0. Numbers are unboxed with (int), so a value boxed as another
            // numeric type throws.
            Dictionary<string, object> dic = objs[1] as Dictionary<string, object>;
            string TYPE = "event";
            string PLAYER_ID = "userid";
            
            string PATH_ID = "pathid";
            string MONEY = "money";
            string COUPON = "coupon";
            string RMB = "rmb";
            string tmp_type = string.Empty;
            string tmp_player_id = string.Empty;

            int tmp_path_id = 0;
            int tmp_money = 0;
            int tmp_coupon = 0;
            int tmp_rmb = 0;

            if (dic.ContainsKey(TYPE))
            {
                tmp_type = dic[TYPE] as string;
            }
            if (dic.ContainsKey(PLAYER_ID))
            {
                tmp_player_id = dic[PLAYER_ID] as string;
            }
            if (dic.ContainsKey(PATH_ID))
            {
                tmp_path_id = (int)dic[PATH_ID];
            }
            if (dic.ContainsKey(MONEY))
            {
                tmp_money = (int)dic[MONEY];
            }
            if (dic.ContainsKey(COUPON))
            {
                tmp_coupon = (int)dic[COUPON];
            }
            if (dic.ContainsKey(RMB))
            {
                tmp_rmb = (int)dic[RMB];
            }

            // The event text picks the branch. Appear builds a FISH_30 fish with id "PR" on the
            // given path, None does nothing, and every other state settles the event for the seat
            // whose user id matches.
            FishPirate.EventState event_state = FishPirate.GetPirateEventState(tmp_type);
            TestTool.Log(tag_game_v2, "OnPirateEvent()-----type=" + tmp_type +
                "---player_id=" + tmp_player_id + "---path_id=" + tmp_path_id + "---money=" + tmp_money +
                "---coupon=" + tmp_coupon + "---rmb=" + tmp_rmb);
            if (event_state == FishPirate.EventState.Appear)
            {
                //海盗上线
                FishManager.Instance.BuildOneFish(FishKind.FISH_30, "PR", tmp_path_id, string.Empty,ref boss_appear);
            }
            else if (event_state != FishPirate.EventState.None)
            {
                //海盗下线及被抓
                for (int i = 0; i < 4; i++)
                {
                    if (PlayerManager.instance.players[i].PlayerUserID == tmp_player_id)
                    {
                        int chair_id = PlayerManager.instance.players[i].PlayerChairID;
                        FishManager.Instance.CatchPriateFish(event_state, chair_id, tmp_player_id, tmp_money, tmp_coupon, tmp_rmb);
                        
                        if (dic.ContainsKey(MONEY))
                        {
                            // Money is added to the seat's shown score: a score of 1000 and money
                            // 200 give 1200.
                            PlayerManager.instance.players[i].SetPlayerScore((int)dic[MONEY] + PlayerManager.instance.players[i].GetScore());
                        }
                        // Coupon and RMB are credited only for the own chair, and they are added
                        // to the global wallet values rather than the seat's.
                        if (chair_id == PlayerManager.instance.MECHAIRID)
                        {
                            if (dic.ContainsKey(COUPON))
                            {
                                PlayerManager.instance.players[i].SetCoupon((int)dic[COUPON] + GlobalUI.instance.UerMoney.coupon);
                            }
                            if (dic.ContainsKey(RMB))
                            {
                                int rmb = (int)dic[RMB] + GlobalUI.instance.UerMoney.rmb;
                                PlayerManager.instance.players[i].SetRMB(rmb);
                                // The trumpet message number is set to the new RMB total.
                                GlobalUI.instance.SetTrumpetMessageNumber(rmb);
                            }
                        }
                        break;
                    }
                }
            }
        }

        private void OnResistant(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            TestTool.Log(tag_game_v2, "OnResistant()----str.p" + psobj.p);
            // An empty or null payload is ignored. Otherwise the text is a fish id, keyed by its
            // string hash like the other handlers.
            if (!string.IsNullOrEmpty(psobj.p))
            {
                FishManager.Instance.FishMissShow(psobj.p.GetHashCode());
            }
        }

        private void OnSkillActive(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            int switchview = PlayerManager.SwitchView(PlayerManager.instance.MECHAIRID);
            // Only the own seat is affected, and the 0 to 3 check guards the index. The sound
            // plays even when the check fails.
            if (switchview >= 0 && switchview < 4)
            {
                PlayerManager.instance.players[switchview].ItemSkillActive(psobj.p);
            }
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 8);
        }

        private void OnV2SyncMoney(object[] objs)
        {
            // When receive_relie is set, the relief query opens before the payload is read, even
            // if the payload then proves too short.
            if (receive_relie)
            {
                GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Relief_Query);
            }
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');

            // Six fields: money, coupon, RMB, vip score, card parts left and fish light left.
            if (arry_str.Length < 6)
            {
                return;
            }
            int money = int.Parse(arry_str[0]);
            int coupon = int.Parse(arry_str[1]);
            int rmb = int.Parse(arry_str[2]);
            int vip_score = int.Parse(arry_str[3]);
            int card_part_left = int.Parse(arry_str[4]);
            int fish_light_left = int.Parse(arry_str[5]);
            for (int i = 0; i < 4; i++)
            {
                // The own seat is found by comparing PlayerUserID with curr_acconut_id as text;
                // the PlayerManager.instance check repeats for each seat.
                if (PlayerManager.instance &&
                    PlayerManager.instance.players[i].PlayerUserID == curr_acconut_id.ToString())
                {
                    // Gains are measured against the global wallet before the seat is updated:
                    // 1000 stored and 1500 received shows +500 at the fire position, and a drop or
                    // no change shows nothing. Coupon gains show only when g_switch.app_switch is
                    // on.
                    int add_money = money - GlobalUI.instance.UerMoney.money;
                    int add_coupon = coupon - GlobalUI.instance.UerMoney.coupon;
                    Vector3 add_money_pos = PlayerManager.instance.players[i].FirePos();
                    Vector3 add_coupon_pos = MyMath.ConvertToUI(PlayerManager.instance.players[i].TurretPos());
                    if (add_money > 0)
                        GlobalUI.instance.ShowScore(add_money_pos, add_money);
                    if (GlobalObject.g_switch.app_switch && add_coupon > 0)
                        GlobalUI.instance.ShowScore(add_coupon_pos, add_coupon);
                    PlayerManager.instance.players[i].SetPlayerScore(money);
                    PlayerManager.instance.players[i].SetRMB(rmb);
                    PlayerManager.instance.players[i].SetCoupon(coupon);
                    GlobalUI.instance.SetTrumpetMessageNumber(rmb);
                    // InitSkillItem takes the last three fields here, while OnTableInfo passes the
                    // skill values from the player record.
                    game_ui_.InitSkillItem(vip_score, card_part_left, fish_light_left);
                    break;
                }
            }
        }

        private void OnCangBaoTu(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            // Field 0 is a number string, field 1 a fish id, field 2 a path id. The number string
            // fills the argument that OnFishAppear uses for the trace type, and the kind is fixed
            // at FISH_31.
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 3)
            {
                return;
            }
            string no = arry_str[0];
            string fish_id = arry_str[1];
            int path_id = int.Parse(arry_str[2]);
            if (FishManager.Instance)
            {
                FishManager.Instance.BuildOneFish(FishKind.FISH_31, fish_id, path_id, no, ref boss_appear);
            }
        }

        private void OnCangBaoTuGot(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            if (FishManager.Instance)
            {
                // The whole payload is the fish id; its string hash goes to the one-argument
                // CatchFish.
                FishManager.Instance.CatchFish(psobj.p.GetHashCode());
            }
        }

        private void OnBagItem(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            // Field 0 is a user id. Field 1 is a comma list of item#count#first entries, where
            // first is "1" for a first-time item. Only the first entry is parsed here, and the
            // whole list is passed on.
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 2)
            {
                return;
            }
            string player_id = arry_str[0];
            string get_item = arry_str[1];
            for (int i = 0; i < 4; i++)
            {
                if (PlayerManager.instance.players[i].PlayerUserID == player_id)
                {
                    string[] arry_result = get_item.Split(',');
                    string[] arry_goods = arry_result[0].Split('#');
                    string item_id = arry_goods[0];
                    int count = int.Parse(arry_goods[1]);
                    bool first_get = arry_goods[2] == "1";
                    // A single entry with count 1 plays the item effect at the seat. Anything
                    // else, such as two entries or a count of 5, sends items from this object's
                    // local position to the seat's coin position.
                    if (arry_result.Length == 1 && count == 1)
                    {
                        FishManager.Instance.PlayEffectItem(PlayerManager.instance.players[i].PlayerChairID, item_id, first_get);
                    }
                    else
                    {
                        CoinMngr.Instance.CreateItems(transform.localPosition, PlayerManager.instance.players[i].coin_pos, get_item,true);
                    }
                    // On a pearl table the whole item list also builds the game result, for each
                    // seat matching the user id.
                    if (GameScene.Instance.gamescene_type == GameSceneType.PearlTable )
                    {
                        com.brabenor.game.pearltable.PearlTableGame.instanse.BuildGameResult( get_item );
                    }
                }
            }
        }

        private void OnMeUseSkill(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            string[] arry_str = psobj.p.Split('|');
            // Four fields: item id, current count, vip score and previous count, all handed to
            // game_ui_. A non-numeric count throws out of the handler.
            if (arry_str.Length < 4)
            {
                return;
            }
            string item_id = arry_str[0];
            int current_item_count = int.Parse(arry_str[1]);
            int vip_score = int.Parse(arry_str[2]);
            int last_item_count = int.Parse(arry_str[3]);
			game_ui_.ResponseMeUseSkill(item_id, current_item_count, vip_score, last_item_count);
        }

        private void OnOtherUseSkill(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            // Field 0 is a user id and field 1 an item id, both passed as text to game_ui_.
            string[] arry_str = psobj.p.Split('|');
            if (arry_str.Length < 2)
            {
                return;
            }
            string player_id = arry_str[0];
            string item_id = arry_str[1];
            game_ui_.ResponseOtherUseSkill(player_id, item_id);
        }

        private void OnPearlTableNotify(object[] objs)
        {
            PayloadString psobj = objs[1] as PayloadString;
            // The whole payload is a command word. close ends the pearl table game, illegal
            // returns to the menu, and gen_D1 and gen_D2 create a small monster of that kind;
            // other words are ignored.
            switch (psobj.p)
            {
                case "close":
                    com.brabenor.game.pearltable.PearlTableGame.instanse.ResponseGameClose();
                    break;
                case "illegal":
                    BackMenu();
                    break;
                case "gen_D1":
                    com.brabenor.game.pearltable.PearlTableGame.instanse.CreateSmallPeaMonster( pea.D1 );
                    break;
                case "gen_D2":
                    com.brabenor.game.pearltable.PearlTableGame.instanse.CreateSmallPeaMonster( pea.D2 );
                    break;
            }
        }

        private void OnSeckillNotify(object[] objs)
        {

            PayloadString psobj = objs[1] as PayloadString;
            TestTool.Log(tag_game_v2, "OnSeckillNotify()----str.p" + psobj.p);
            // Same shape as OnResistant: an empty payload is ignored, otherwise the fish id's
            // string hash goes to FishSeckillNotify.
            if (!string.IsNullOrEmpty(psobj.p))
            {
                FishManager.Instance.FishSeckillNotify(psobj.p.GetHashCode());
            }
        }
    }
}
