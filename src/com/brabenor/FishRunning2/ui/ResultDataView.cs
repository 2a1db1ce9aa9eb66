/*
 * Shows the end-of-race result panel. ShowResult receives the data and a ResultPointType, which
 * combines the room mode (FACC or FACC1v1), the player's role (spectator, win, lost) and whether
 * the bet data is a tip. The type then decides which info widgets are visible, which sounds and
 * effect play, which win/lost sprite shows and where every positioned element moves, using
 * ResultTypePoint tables with a spectator fallback. Regist must run first to hook the close button
 * to the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.tool.timer;
using com.brabenor.effect;
using com.brabenor.FishRunning2.config;

namespace com.brabenor.FishRunning2.ui
{
    public class ResultDataView : UIViewM
    {
        [SerializeField]
        private GameObject player;
        [SerializeField]
        private List<AccountInfoView> win_players;
        [SerializeField]
        private List<FishData> fishs;
        [SerializeField]
        private ResultInfoSetting other_info_setting;
        [SerializeField]
        private UILabel bet_money;
        [SerializeField]
        private UILabel bonus_money;
        [SerializeField]
        private UISprite tip_spr;
        [SerializeField]
        private UISprite win_lost_spr;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private Transform effect_pos;

        /// <summary>
        /// Callback run after the panel hides on close; it is set only by Regist.
        /// </summary>
        private Action fun;
        /// <summary>
        /// Horizontal width per winner slot, used to re-centre the player group when fewer winners
        /// than slots are shown.
        /// </summary>
        private float player_point = 200;

        /// <summary>
        /// Binds the close button, stores the callback and starts hidden, so the panel appears only
        /// through ShowResult.
        /// </summary>
        public void Regist(Action fun)
        {
            this.fun = fun;
            UITool.RegistClickFun(btn_close,Close);
            Hide();
        }

        /// <summary>
        /// Hides first, then runs the callback, then plays the close sound.
        /// </summary>
        private void Close(GameObject go)
        {
            Hide();
            fun();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }

        /// <summary>
        /// Positions are set before SetData fills in the content. Sound plays whatever the data is,
        /// while SetData returns early when data is null.
        /// </summary>
        public void ShowResult(ResultData data, ResultPointType type)
        {
            Show();
            TestTool.Log("tag_fishrunning2","ShowResult()----data= "+data+"---type="+type);
            SetOtherInfoPosition(type);
            PlaySound(type);
            SetData(data, type);
        }

        /// <summary>
        /// Own bet and bonus labels show only for the win types, and only when the player is not
        /// the banker. The tip sprite shows for every _Tip type.
        /// </summary>
        private void InfoGameObjectActive(ResultPointType type,bool banker)
        {
            switch(type)
            {
                case ResultPointType.FACC_Spectator:
                case ResultPointType.FACC_Lost:
                case ResultPointType.FACC1v1_Spectator:
                case ResultPointType.FACC1v1_Lost:
                    MeBetInfoActive(false);
                    TipSpriteActive(false);
                    break;
                case ResultPointType.FACC_Spectator_Tip:
                case ResultPointType.FACC_Lost_Tip:
                case ResultPointType.FACC1v1_Spectator_Tip:
                case ResultPointType.FACC1v1_Lost_Tip:
                    MeBetInfoActive(false);
                    TipSpriteActive(true);
                    break;
                case ResultPointType.FACC_Win:
                case ResultPointType.FACC1v1_Win:
                    if(banker)
                    {
                        MeBetInfoActive(false);
                    } else {
                        MeBetInfoActive(true);
                    }
                    TipSpriteActive(false);
                    break;
                case ResultPointType.FACC_Win_Tip:
                case ResultPointType.FACC1v1_Win_Tip:
                    if(banker)
                    {
                        MeBetInfoActive(false);
                    } else {
                        MeBetInfoActive(true);
                    }
                    TipSpriteActive(true);
                    break;
            }
        }

        /// <summary>
        /// Win types add sound 4 and lost types add sound 5; sound 6 plays for every type, so
        /// spectators hear only sound 6.
        /// </summary>
        private void PlaySound(ResultPointType type)
        {
            switch(type)
            {
                case ResultPointType.FACC_Spectator:
                case ResultPointType.FACC_Spectator_Tip:
                case ResultPointType.FACC1v1_Spectator:
                case ResultPointType.FACC1v1_Spectator_Tip:
                    break;
                case ResultPointType.FACC_Win:
                case ResultPointType.FACC_Win_Tip:
                case ResultPointType.FACC1v1_Win:
                case ResultPointType.FACC1v1_Win_Tip:
                    if(GlobalObject.instance)
                    {
                        GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 4);
                    }
                    break;
                case ResultPointType.FACC_Lost:
                case ResultPointType.FACC_Lost_Tip:
                case ResultPointType.FACC1v1_Lost:
                case ResultPointType.FACC1v1_Lost_Tip:
                    if(GlobalObject.instance)
                    {
                        GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 5);
                    }
                    break;
            }
            if(GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 6);
            }
        }

        /// <summary>
        /// Only the win types create an effect; SetData calls this only when the player is not the
        /// banker.
        /// </summary>
        private void PlayEffect(ResultPointType type)
        {
            switch(type)
            {
                case ResultPointType.FACC_Spectator:
                case ResultPointType.FACC_Spectator_Tip:
                case ResultPointType.FACC1v1_Spectator:
                case ResultPointType.FACC1v1_Spectator_Tip:
                    break;
                case ResultPointType.FACC_Win:
                case ResultPointType.FACC_Win_Tip:
                case ResultPointType.FACC1v1_Win:
                case ResultPointType.FACC1v1_Win_Tip:
                    CreateEffect(EffectType.Boss);
                    break;
                case ResultPointType.FACC_Lost:
                case ResultPointType.FACC_Lost_Tip:
                case ResultPointType.FACC1v1_Lost:
                case ResultPointType.FACC1v1_Lost_Tip:
                break;
            }
        }

        private void ShowWinLostSprite(ResultPointType type,bool banker)
        {
            switch(type)
            {
                case ResultPointType.FACC_Spectator:
                case ResultPointType.FACC_Spectator_Tip:
                case ResultPointType.FACC1v1_Spectator:
                case ResultPointType.FACC1v1_Spectator_Tip:
                    SetWinLostSprite(2,banker);
                    break;
                case ResultPointType.FACC_Win:
                case ResultPointType.FACC_Win_Tip:
                case ResultPointType.FACC1v1_Win:
                case ResultPointType.FACC1v1_Win_Tip:
                    SetWinLostSprite(0,banker);
                    break;
                case ResultPointType.FACC_Lost:
                case ResultPointType.FACC_Lost_Tip:
                case ResultPointType.FACC1v1_Lost:
                case ResultPointType.FACC1v1_Lost_Tip:
                    SetWinLostSprite(1,banker);
                    break;
            }
        }

        /// <summary>
        /// state 0 is win, 1 is lost and 2 is spectator. The sprite is hidden for a banker or a
        /// spectator. For 0 and 1 the sprite name is still set even when it stays hidden.
        /// </summary>
        private void SetWinLostSprite(int state,bool banker)
        {
            if (win_lost_spr)
            {
                if(banker == true || state == 2)
                {
                    win_lost_spr.gameObject.SetActive(false);
                } else {
                    win_lost_spr.gameObject.SetActive(true);
                }
                switch(state)
                {
                    case 0:
                        win_lost_spr.spriteName = "zd-21";
                        win_lost_spr.MakePixelPerfect();
                        break;
                    case 1:
                        win_lost_spr.spriteName = "zd-17";
                        win_lost_spr.MakePixelPerfect();
                        break;
                    case 2:
                        break;
                }
            }
        }

        /// <summary>
        /// Money above the threshold is shown in ten-thousands with two decimals. Example: 123456
        /// becomes 1234 after the floor and then 12.34 followed by the localized ten-thousand text;
        /// 9999 prints as is. The bracketed hex tags are label colour markup that ends at [-].
        /// </summary>
        private void SetData(ResultData data, ResultPointType type)
        {
            if(data == null)
            {
                return ;
            }
            if(data.banker == false)
            {
                PlayEffect(type);
            }
            InfoGameObjectActive(type,data.banker);
            ShowWinLostSprite(type,data.banker);
            ShowWinningPlayerInfo(data.players_result_info);
            ShowFishInfo(data.banker,data.result,type);
            string bet = data.player_bet >= 10000 ? Mathf.FloorToInt ((float)(data.player_bet / 100)) / 100f + GlobalUI.instance.GetText("Ten_Thousand_Text") : data.player_bet.ToString();
            string win = data.player_win >= 10000 ? Mathf.FloorToInt ((float)(data.player_win / 100)) / 100f + GlobalUI.instance.GetText("Ten_Thousand_Text") : data.player_win.ToString();
            if(bet_money)
            {
                bet_money.text = GlobalUI.instance.GetText("FishRun_Bet_Text")+":[FCDE62FF]"+bet+"[-]";
            }
            if(bonus_money)
            {
                bonus_money.text = GlobalUI.instance.GetText("FishRun_Bouns_Text")+":[FCDE62FF]"+win+"[-]";
            }
        }

        private void MeBetInfoActive(bool active)
        {
            if(bet_money)
            {
                bet_money.gameObject.SetActive(active);
            }
            if(bonus_money)
            {
                bonus_money.gameObject.SetActive(active);
            }
        }

        private void TipSpriteActive(bool active)
        {
            if(tip_spr)
            {
                tip_spr.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Fills the slot views in order from the winner list and hides the slots left over, then
        /// shifts the player group by half a slot width for each empty slot. Example: 4 slots and 1
        /// winner give x = 3 * 200 * 0.5 = 300.
        /// </summary>
        private void ShowWinningPlayerInfo(List<FaccGamePlayerInfo> wining_players)
        {
            if(win_players != null && wining_players != null)
            {
                int i= 0;
                int p_length = wining_players.Count;
                int w_length = win_players.Count;
                foreach(AccountInfoView view in win_players)
                {
                    if(i < p_length)
                    {
                        FaccGamePlayerInfo info = wining_players[i];
                        string win = info.rmb >= 10000 ? Mathf.FloorToInt ((float)(info.rmb / 100)) / 100f + GlobalUI.instance.GetText("Ten_Thousand_Text") : info.rmb.ToString();
                        // An empty nickname falls back to the player label followed by a fixed
                        // placeholder.
                        view.PlayerName = string.IsNullOrEmpty(info.nickname) ? GlobalUI.instance.GetText("FishRun_Player_Text")+":[4EFF01FF]无[-]" : "[4EFF01FF]"+info.nickname+"[-]";
                        view.PlayerIcon = info.avatar;
                        view.PlayerRMB = GlobalUI.instance.GetText("FishRun_Bouns_Text")+": [FCDE62FF]"+win+"[-]";
                        view.Show();
                        i++;
                    }
                    else
                    {
                        view.Hide();
                    }
                }
                if(player)
                {
                    Vector3 pos = player.transform.localPosition;
                    pos.x = (w_length - i) * player_point * 0.5f;
                    player.transform.localPosition = pos;
                }
            }
            else  if(wining_players == null)
            {
                foreach(AccountInfoView view in win_players)
                {
                    view.Hide();
                }
            } 
        }

        /// <summary>
        /// The first fish entry always shows the result's fish type and number. The other entries
        /// show only when the bet data is a tip, and are hidden otherwise. Every entry is then
        /// repositioned for the result type.
        /// </summary>
        private void ShowFishInfo(bool banker,string result,ResultPointType type)
        {
            if(fishs == null)
            {
                return ;
            }
            BetData temp = FishRunningConfig.GetBetData(result);
            List<FishData>.Enumerator it = fishs.GetEnumerator();
            bool first = false;
            while(it.MoveNext())
            {
                FishData data = it.Current;
                if(first == false)
                {
                    data.SetData(temp.fish_type, temp.fish_num);
                    data.Show();
                    first = true;
                }
                else if(temp.tip)
                {
                    data.Show();
                }
                else
                {
                    data.Hide();
                }
                // Plain FACC types look up their own positions. FACC1v1 types reuse the matching
                // FACC position, except that a banker on a 1v1 win or loss looks up the 1v1 type
                // itself. The fallback is always the spectator position of the same tip kind.
                switch(type)
                {
                    case ResultPointType.FACC_Win_Tip:
                        data.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                        break;
                    case ResultPointType.FACC_Spectator_Tip:
                        data.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                        break;
                    case ResultPointType.FACC_Lost_Tip:
                        data.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                        break;
                    case ResultPointType.FACC_Win:
                        data.ResumePosition(type,ResultPointType.FACC_Spectator);
                        break;
                    case ResultPointType.FACC_Spectator:
                        data.ResumePosition(type,ResultPointType.FACC_Spectator);
                        break;
                    case ResultPointType.FACC_Lost:
                        data.ResumePosition(type,ResultPointType.FACC_Spectator);
                        break;
                    case ResultPointType.FACC1v1_Spectator_Tip:
                        data.ResumePosition(ResultPointType.FACC_Spectator_Tip,ResultPointType.FACC_Spectator_Tip);
                        break;
                    case ResultPointType.FACC1v1_Win_Tip:
                        if(banker)
                        {
                            data.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                        } else {
                            data.ResumePosition(ResultPointType.FACC_Win_Tip,ResultPointType.FACC_Spectator_Tip);
                        }
                        break;
                    case ResultPointType.FACC1v1_Lost_Tip:
                        if(banker)
                        {
                            data.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                        } else {
                            data.ResumePosition(ResultPointType.FACC_Lost_Tip,ResultPointType.FACC_Spectator_Tip);
                        }
                        break;
                    case ResultPointType.FACC1v1_Spectator:
                        data.ResumePosition(ResultPointType.FACC_Spectator,ResultPointType.FACC_Spectator);
                        break;
                    case ResultPointType.FACC1v1_Win:
                        if(banker)
                        {
                            data.ResumePosition(type,ResultPointType.FACC_Spectator);
                        } else {
                            data.ResumePosition(ResultPointType.FACC_Win,ResultPointType.FACC_Spectator);
                        }
                        break;
                    case ResultPointType.FACC1v1_Lost:
                        if(banker)
                        {
                            data.ResumePosition(type,ResultPointType.FACC_Spectator);
                        } else {
                            data.ResumePosition(ResultPointType.FACC_Lost,ResultPointType.FACC_Spectator);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same mapping as the fish positions, but FACC1v1 types always reuse the FACC positions,
        /// with no banker case.
        /// </summary>
        private void SetOtherInfoPosition(ResultPointType type)
        {
            switch(type)
            {
                case ResultPointType.FACC_Win_Tip:
                    other_info_setting.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                    break;
                case ResultPointType.FACC_Spectator_Tip:
                    other_info_setting.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                    break;
                case ResultPointType.FACC_Lost_Tip:
                    other_info_setting.ResumePosition(type,ResultPointType.FACC_Spectator_Tip);
                    break;
                case ResultPointType.FACC_Win:
                    other_info_setting.ResumePosition(type,ResultPointType.FACC_Spectator);
                    break;
                case ResultPointType.FACC_Spectator:
                    other_info_setting.ResumePosition(type,ResultPointType.FACC_Spectator);
                    break;
                case ResultPointType.FACC_Lost:
                    other_info_setting.ResumePosition(type,ResultPointType.FACC_Spectator);
                    break;
                case ResultPointType.FACC1v1_Spectator_Tip:
                    other_info_setting.ResumePosition(ResultPointType.FACC_Spectator_Tip,ResultPointType.FACC_Spectator_Tip);
                    break;
                case ResultPointType.FACC1v1_Win_Tip:
                    other_info_setting.ResumePosition(ResultPointType.FACC_Win_Tip,ResultPointType.FACC_Spectator_Tip);
                    break;
                case ResultPointType.FACC1v1_Lost_Tip:
                    other_info_setting.ResumePosition(ResultPointType.FACC_Lost_Tip,ResultPointType.FACC_Spectator_Tip);
                    break;
                case ResultPointType.FACC1v1_Spectator:
                    other_info_setting.ResumePosition(ResultPointType.FACC_Spectator,ResultPointType.FACC_Spectator);
                    break;
                case ResultPointType.FACC1v1_Win:
                    other_info_setting.ResumePosition(ResultPointType.FACC_Win,ResultPointType.FACC_Spectator);
                    break;
                case ResultPointType.FACC1v1_Lost:
                    other_info_setting.ResumePosition(ResultPointType.FACC_Lost,ResultPointType.FACC_Spectator);
                    break;
            }
        }

        /// <summary>
        /// Converts the marker's world position into this panel's local space before passing it in,
        /// together with this transform.
        /// </summary>
        public void CreateEffect(EffectType effect_type)
        {
            if(effect_pos)
            {
                Vector3 point = transform.InverseTransformPoint(effect_pos.position);
                EffectManager.PlayEffect(transform,effect_type,point);
            }
        }
        /// <summary>
        /// One inspector entry that pairs a result type with a local position.
        /// </summary>
        [System.Serializable]
        public class ResultTypePoint
        {
            public ResultPointType type;
            public Vector3 point;
        }

        [System.Serializable]
        public class TranfromPoint
        {
            public Transform tran;
            public List<ResultTypePoint> points;
            /// <summary>
            /// Looks for an exact type match first; if none exists, it uses the first default_type
            /// entry; if neither exists, the transform stays where it is.
            /// </summary>
            public void ResumePosition(ResultPointType type,ResultPointType default_type)
            {
                if(tran == null)
                {
                    return;
                }
                foreach(ResultTypePoint point in points)
                {
                    if(point.type == type)
                    {
                        tran.localPosition = point.point;
                        return;
                    }
                }
                foreach(ResultTypePoint point in points)
                {
                    if(point.type == default_type)
                    {
                        tran.localPosition = point.point;
                        break;
                    }
                }
            }
        }

        [System.Serializable]
        public class FishData : UIView
        {
            public List<ResultTypePoint> points;
            public UISprite fish_type;
            public UISprite fish_num;
            private string default_fish_type;
            private string default_fish_num;
            /// <summary>
            /// The first call records the sprite's current name as its default, and later calls
            /// with an empty type or number restore that default.
            /// </summary>
            public void SetData(string type,string num)
            {
                if(fish_type)
                {
                    if(string.IsNullOrEmpty(default_fish_type))
                    {
                        default_fish_type = fish_type.spriteName;
                    }
                    fish_type.spriteName = string.IsNullOrEmpty(type) ? default_fish_type : type;
                }
                if(fish_num)
                {
                    if(string.IsNullOrEmpty(default_fish_num))
                    {
                        default_fish_num = fish_num.spriteName;
                    }
                    fish_num.spriteName = string.IsNullOrEmpty(num) ? default_fish_num : num;
                }
            }

            /// <summary>
            /// Same lookup as TranfromPoint: an exact match, then the default, otherwise no move.
            /// </summary>
            public void ResumePosition(ResultPointType type,ResultPointType default_type)
            {
                if(this.GetTransform() == null)
                {
                    return;
                }
                foreach(ResultTypePoint point in points)
                {
                    if(point.type == type)
                    {
                        this.GetTransform().localPosition = point.point;
                        return;
                    }
                }
                foreach(ResultTypePoint point in points)
                {
                    if(point.type == default_type)
                    {
                        this.GetTransform().localPosition = point.point;
                        break;
                    }
                }
            }
        }
        [System.Serializable]
        public class ResultInfoSetting
        {
            public List<TranfromPoint> tps;

            /// <summary>
            /// Applies one lookup to every entry that has a transform; a null list does nothing.
            /// </summary>
            public void ResumePosition(ResultPointType type,ResultPointType default_type)
            {
                if(tps == null)
                {
                    return;
                }
                foreach(TranfromPoint tp in tps)
                {
                    if(tp.tran)
                    {
                        tp.ResumePosition(type,default_type);
                    }
                }
            }
        }
    }
}
