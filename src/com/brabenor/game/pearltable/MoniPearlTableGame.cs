/*
 * Sets up a local table for one player from fixed values rather than server data. Start publishes
 * the component through Instance and then fills the scene straight away. It loads a fixed list of
 * room gun ranks into GameScene. It then seats the current account at chair 0 with a preset score,
 * turret skin, turret rank and skill counts. Last, it places the subsidy button and shows the
 * account's money.
 */
using UnityEngine;
using com.brabenor;
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.game;
using com.brabenor.game.fish;
using com.brabenor.account;
namespace com.brabenor.game.pearltable
{
    public class MoniPearlTableGame : MonoBehaviour
    {
        public GameUIManager game_ui_;

        public static MoniPearlTableGame Instance;

        // Use this for initialization
        void Start()
        {
            // Instance is assigned in Start, so code that reads it earlier does not see this
            // object yet.
            Instance = this;
            OnTableInfo();
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTableInfo()
        {
            game_ui_.PlayMatchIn();
            GlobalUI.instance.com.HideLoading();
             
            // Each value is parsed and added only if it is absent, so duplicates would shorten the
            // list. With these five distinct values the count is 5 and IsFiveLevels becomes true.
            string[] roomGuns = { "1000", "2000", "3000", "4000", "5000" };
            GameScene.CURR_ROOM_TYPE_GUNS_LIST.Clear();
            for (int i = 0; i < roomGuns.Length; i++)
            {
                int gun_rank = int.Parse(roomGuns[i]);
                if (!GameScene.CURR_ROOM_TYPE_GUNS_LIST.Contains(gun_rank))
                {
                    GameScene.CURR_ROOM_TYPE_GUNS_LIST.Add(gun_rank);
                }
            }

            GameScene.IsFiveLevels = GameScene.CURR_ROOM_TYPE_GUNS_LIST.Count == 5; //经典场开分模式
            PlayerManager.instance.MECHAIRID = 0;

            GameAccount account = GlobalObject.instance.GetCurrentAccount();
            int player_id = account.id;
            string player_name = account.nickname;
            string player_icon = account.avatar;
            int chair = 0;
            int player_score = 100000;
            string turretSkinName = "p0";
            int turret_rank = 1000;
            int turropt_count = 10;
            int turropt_time = 10;
            int x8_time = 10;
            int vip = GlobalUI.instance.com.GetGameInfo().ext_config.e8_vip;

            VIPType vip_type = VIPType.None;
            int rich_time = 0;

            // Chair 0 is converted to a view slot, and every later call addresses the player at
            // that slot rather than at the chair number.
            int playerViewID = PlayerManager.SwitchView(chair);
            PlayerManager.instance.players[playerViewID].SetVipData(vip_type);
            PlayerManager.instance.players[playerViewID].SetGuizuData(rich_time);
            PlayerManager.instance.players[playerViewID].ChangeTurretSkin(turretSkinName);
            PlayerManager.instance.players[playerViewID].SetPlayerIcon(player_icon);
            PlayerManager.instance.players[playerViewID].PlayerChairID = chair;
            PlayerManager.instance.players[playerViewID].SetPlayerScore(player_score);

            PlayerManager.instance.players[playerViewID].PlayerUserID = player_id.ToString();
            PlayerManager.instance.players[playerViewID].PlayerUserName = player_name;
            // turret_rank is kept in thousands, so 1000 becomes rank 1.
            PlayerManager.instance.players[playerViewID].SetTurretRank(turret_rank / 1000);
            PlayerManager.instance.players[playerViewID].ShowArrow();
            PlayerManager.instance.players[playerViewID].ResumePlayerLevel(player_score, 0);
            // The shield flag decides which subsidy button is placed. Both receive rich_time,
            // which is 0 here.
            if (GlobalUI.instance.getIs_shield())
            {
                GlobalUI.instance.subsidies_shield.SetButtonPosition(rich_time);
            }
            else
            {
                GlobalUI.instance.subsidies.SetButtonPosition(rich_time);
                Debug.Log("rich:" + rich_time);
            }

            // The skill items get the preset values: 10 turret-option uses, a time of 10 and an x8
            // time of 10.
            game_ui_.InitSkillItem(turropt_count, turropt_time, x8_time);
            PlayerManager.instance.players[playerViewID].SetRMB(GlobalUI.instance.UerMoney.rmb);
        }
    }
}
