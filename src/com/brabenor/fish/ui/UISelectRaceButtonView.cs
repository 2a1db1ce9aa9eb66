/*
 * Runs the race-selection menu from two server replies. Show sends request 0 for the match list
 * and request 1 for the player's race record through KOWebRequest, with this view as the
 * RequestCallback. The request code picks the branch in onSuccess and onFailed. The view becomes
 * visible only when reply 0 succeeds; that reply labels each race button with its match status,
 * locks buttons for missing modes and moves focus to an available race. Reply 1 looks for
 * unclaimed race results and may open one win notice, while a failed reply 0 shows a hint and
 * returns to the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.brabenor.ui;
using com.brabenor.commonality.inter;
using com.brabenor.commonality;
using LitJson;
using SelectType = com.brabenor.fish.ui.UISelectGameButtonView.SelectType;

using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class UISelectRaceButtonView : UIViewM ,RequestCallback
    {

        [SerializeField]
        private UIPlayAnimationController ctl;

        [SerializeField]
        private Color col_select;

        [SerializeField]
        private Color col_unselect;

        /// <summary>
        /// The IDs of these buttons decide lock and focus handling, while their positions in the
        /// array decide which status label each one gets in onSuccess.
        /// </summary>
        [SerializeField]
        private UIGameButton[] gbs;

        /// <summary>
        /// Default selection; Init sets the same value again through InitButtonState.
        /// </summary>
        SelectType type = SelectType.Race_Daily;

        private Action<SelectType> fun;

        private string clip_name1 = "SelectButtonAnim1";
        private string clip_name2 = "SelectButtonAnim2";

        private string clip_name3 = "SelectButtonAnim3";
        private string clip_name4 = "SelectButtonAnim4";

        public void Init()
        {
            // Falls back to a controller on the same GameObject when none is assigned in the
            // inspector.
            if (ctl == null)
            {
                ctl = this.GetComponent<UIPlayAnimationController>();
            }
            if (ctl != null)
            {
                ctl.SetFinished(AnimEnd);
            }
            foreach (var item in gbs)
            {
                if (item)
                {
                    item.RegistDragFun(OnDrag);
                    item.RegistClickFun(OnSelectButton);
                }
            }
            InitButtonState(SelectType.Race_Daily);
            // Init leaves the view hidden; it is shown only when the match list reply arrives in
            // onSuccess.
            Hide();
        }

        public void reSetFocus()
        {
            // Focuses the second button in the array, regardless of which races are open.
            if (gbs[1] != null)
            {
                UICamera.hoveredObject = gbs[1].gameObject;
            }
        }

        public void OnUpdate(float deltaTime)
        {
        }

        public void RegistClickFun(Action<SelectType> fun)
        {
            this.fun = fun;
        }

        public void InitButtonState(SelectType type)
        {
            this.type = type;
            if (type == SelectType.Race_Week)
            {
                SetButtonPosition(type, SelectType.Race_Vip, SelectType.Race_Daily);
            }
            else if (type == SelectType.Race_Daily)
            {
                SetButtonPosition(type, SelectType.Race_Week, SelectType.Race_Vip);
            }
            else if (type == SelectType.Race_Vip)
            {
                SetButtonPosition(type, SelectType.Race_Daily, SelectType.Race_Week);
            }
        }

        private void OnDrag(Vector2 delta)
        {
        }

        private void PlayAnim(Vector2 delta, string clipname1, string clipname2, SelectType type1, SelectType type2)
        {
            if (delta.x > 0)
            {
                ctl.SetClipName(clipname1);
                type = type1;
                ctl.Play(false, false);
            }
            else if (delta.x < 0)
            {
                ctl.SetClipName(clipname2);
                type = type2;
                ctl.Play(true, false);
            }
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
        }

        private void AnimEnd()
        {

        }

        private void OnSelectButton(SelectType id)
        {
            // Clicks that arrive before RegistClickFun are dropped.
            if (fun != null)
            {
                fun(id);
            }
        }

        private IEnumerator WaitAndPrint(float waitTime, GameObject gameObject)
        {
            yield return new WaitForSeconds(waitTime);

            UICamera.hoveredObject = gameObject;
        }

        public GameObject getButtonByMode(GameInfo.Mode mode)
        {
            // Only SINGLE maps to a button, the first one; other modes return null.
            if (mode == GameInfo.Mode.SINGLE)
            {
                return gbs[0].gameObject;
            }
            return null;
        }

        private void SetChildrenState()
        {
            
            foreach (var item in gbs)
            {
                if (item && type == item.ID)
                {
                    item.SetChildrenColor(col_select);
                    item.SetChildrensActive(true);
                    item.PlayAnim();

                }
            }
        }


        #region UrlRequest
        public void onSuccess(int requestCode, string json)
        {
            if (requestCode == 0)
            {
                // base.Show is reached only on a successful match list reply, so a failed request
                // never displays the menu.
                base.Show();
                PlayerMsg.instance.AnalysisJson(json);
                // The array index doubles as the button index: gbs[i] gets the label for
                // modelist[i], so the daily, weekly and VIP buttons must come first in gbs, in
                // that order.
                GameInfo.Mode[] modelist = { GameInfo.Mode.ROOM_TYPE_DAILYMATCH, GameInfo.Mode.ROOM_TYPE_WEEKMATCH, GameInfo.Mode.ROOM_TYPE_VIPMATCH };

                for (int i = 0;i<modelist.Length;i++)
                {
                    // Modes absent from the match info leave their button's label unchanged.
                    if (MenuUIManager.GetMatchInfo().ContainsKey(modelist[i]))
                    {
                        MatchInfo match_info = MenuUIManager.GetMatchInfo()[modelist[i]];
                        // A match that lacks a begin or finish time gets an empty label; otherwise
                        // the label comes from Status2SpriteName, so status 2 gives "ing".
                        if (match_info.finish_time == null || match_info.begin_time == null)
                        {
                            gbs[i].SetRaceLabel(string.Empty);
                            
                        }
                        else
                        {
                            if (i == 1)
                            {
                                gbs[i].SetRaceLabel(Status2SpriteName(match_info.game_status));
                            }
                            else
                            {
                                gbs[i].SetRaceLabel(Status2SpriteName(match_info.game_status));
                            }
                        }
                    }
                }
                // Locking and focus run after labelling and use the same match info, even when
                // none of the three modes is present.
                RaceButtonStateSwitch(MenuUIManager.GetMatchInfo());
                reSetFocusRaceButton(MenuUIManager.GetMatchInfo());
            }

            if (requestCode == 1)
            {
                var dic = new Dictionary<GameInfo.Mode, List<Dictionary<String, object>>>();
                JsonData jsonData = JsonMapper.ToObject(json);
                // The status must be 0 for any race to be considered; any other value leaves dic
                // empty, so no notice appears. LitJson's int cast throws if status is not an
                // integer.
                if ((int)jsonData["status"] == 0)
                {
                    List<Dictionary<String, object>> Daylist = new List<Dictionary<String, object>>();
                    List<Dictionary<String, object>> Weeklist = new List<Dictionary<String, object>>();
                    List<Dictionary<String, object>> Viplist = new List<Dictionary<String, object>>();
                    JsonData data_jsond = jsonData["data"];
                    int int_list = data_jsond["list"].Count;
                    for (int i = 0; i < int_list; i++)
                    {
                        JsonData temp_jsond = data_jsond["list"][i];            //每日/活动/月充值  的赛事
                        // Entries without the isReceived key are skipped too, not only entries
                        // with a nonzero value.
                        if (!((IDictionary)temp_jsond).Contains("isReceived") || (int)temp_jsond["isReceived"] != 0)           //过滤已领取的赛事
                        {
                            continue;
                        }
                        string str_rece_tag = temp_jsond["raceTag"].ToString();
                        // Tags other than "1", "2" and "3" are ignored. Each match appends to its
                        // list and re-stores that list under its mode, so dic ends up holding the
                        // full list for each tag that occurred.
                        switch (str_rece_tag)
                        {
                            case "1": Daylist.Add(SetListInfo(GameInfo.Mode.ROOM_TYPE_DAILYMATCH, temp_jsond));          //每日赛
                                dic[GameInfo.Mode.ROOM_TYPE_DAILYMATCH] = Daylist;
                                break;
                            case "2": Weeklist.Add(SetListInfo(GameInfo.Mode.ROOM_TYPE_WEEKMATCH, temp_jsond));          //活动赛
                                dic[GameInfo.Mode.ROOM_TYPE_WEEKMATCH] = Weeklist;
                                break;
                            case "3": Viplist.Add(SetListInfo(GameInfo.Mode.ROOM_TYPE_VIPMATCH, temp_jsond));           //月充值
                                dic[GameInfo.Mode.ROOM_TYPE_VIPMATCH] = Viplist;
                                break;
                        }
                    }
                }
                // At most one notice is shown, chosen in the order VIP, then weekly, then daily.
                // Because of the else-if chain, a lower tier is not checked once a higher tier has
                // entries: with an unclaimed VIP race and an unclaimed daily race, only the VIP
                // race is considered, whatever its flag.
                if (dic.Count > 0)
                {
                    if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_VIPMATCH))
                    {
                        List<Dictionary<String, object>> Viplist = dic[GameInfo.Mode.ROOM_TYPE_VIPMATCH];
                        if (Viplist.Count > 0)
                        {
                            Dictionary<String, object> race_info = Viplist[0];
                            // Only the first entry of the chosen list is checked; its notice opens
                            // when RoundIdManager reports flag 0 for its raceID.
                            int showflag = RoundIdManager.GetRaceShowgFlag((int)race_info["raceID"]);
                            if (showflag == 0)
                            {
                                UICommonality.instance.ShowNoticeRaceWinView(race_info);
                            }
                        }
                    }
                    else if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_WEEKMATCH))
                    {
                        List<Dictionary<String, object>> Weeklist = dic[GameInfo.Mode.ROOM_TYPE_WEEKMATCH];
                        if (Weeklist.Count > 0)
                        {
                            Dictionary<String, object> race_info = Weeklist[0];
                            int showflag = RoundIdManager.GetRaceShowgFlag((int)race_info["raceID"]);
                            if (showflag == 0)
                            {
                                UICommonality.instance.ShowNoticeRaceWinView(race_info);
                            }
                        }
                    }
                    else if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_DAILYMATCH))
                    {
                        List<Dictionary<String, object>> Daylist = dic[GameInfo.Mode.ROOM_TYPE_DAILYMATCH];
                        if (Daylist.Count > 0)
                        {
                            Dictionary<String, object> race_info = Daylist[0];
                            int showflag = RoundIdManager.GetRaceShowgFlag((int)race_info["raceID"]);
                            if (showflag == 0)
                            {
                                UICommonality.instance.ShowNoticeRaceWinView(race_info);
                            }
                        }
                    }
                }
            }
        }

        public void onFailed(int type, int status, string error)
        {
            // Only a failed match list request (type 0) is handled: the hint shows the status code
            // and the lobby home buttons come back. Failures of the race record request are
            // ignored.
            if (type == 0)
            {
                UICommonality.instance.ShowHint("抱歉!赛事状态获取异常." + status);
                MenuUIManager.instance.BackToLobbyHomeButtons();
            }
        }

        /// <summary>
        /// Maps a match status to a sprite name: 0 and 1 give "wait", 2 gives "ing", 3 and 4 give
        /// "end", and any other value, such as 7, gives "no".
        /// </summary>
        public string Status2SpriteName(int status)
        {
            string strname = "no";
            switch (status)
            {
                case 0:
                    strname = "wait";
                    break;
                case 1:
                    strname = "wait";
                    break;
                case 2:
                    strname = "ing";
                    break;
                case 3:
                    strname = "end";
                    break;
                case 4:
                    strname = "end";
                    break;
            }
            return strname;
        }

        //赛事数据转换
        private Dictionary<String, object> SetListInfo(GameInfo.Mode mode, JsonData jsond)
        {
            // Builds the dictionary that ShowNoticeRaceWinView receives: rank, raceID and
            // rankValue as ints and raceTag as a string, each of which must be present in the JSON
            // entry.
            Dictionary<String, object> Dic_raceinfo = new Dictionary<String, object>();
            Dic_raceinfo.Add("rank", (int)jsond["rank"]);
            Dic_raceinfo.Add("raceID", (int)jsond["raceID"]);
            Dic_raceinfo.Add("raceTag", jsond["raceTag"].ToString());
            Dic_raceinfo.Add("rankValue", (int)jsond["rankValue"]);
            // Only the first reward is read, and rewards needs at least one element; when that
            // reward has no "name" key, the "rewardname" entry is left out.
            JsonData reward_jsond = jsond["rewards"][0];
            if (reward_jsond != null && ((IDictionary)reward_jsond).Contains("name"))
            {
                Dic_raceinfo.Add("rewardname", (string)reward_jsond["name"]);
            }
            return Dic_raceinfo;
        }
        #endregion

        /// <summary>
        /// Weekly and daily buttons are locked when their mode is missing from dic and unlocked
        /// when it is present. The VIP button is only ever locked here, when the VIP mode is
        /// missing, so unlocking it is left to SetRaceButtonLockVipActive. Buttons with other IDs
        /// are untouched.
        /// </summary>
        public void RaceButtonStateSwitch(Dictionary<GameInfo.Mode, MatchInfo> dic)
        {
            foreach (var item in gbs)
            {
                if (item)
                {
                    if (item.ID == SelectType.Race_Week)
                    {
                        if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_WEEKMATCH))
                        {
                            item.LockButton(false, col_unselect);
                        }
                        else
                        {
                            item.LockButton(true, col_unselect);
                        }
                    }
                    else if (item.ID == SelectType.Race_Daily)
                    {
                        if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_DAILYMATCH))
                        {
                            item.LockButton(false, col_unselect);
                        }
                        else
                        {
                            item.LockButton(true, col_unselect);
                        }
                    }
                    else if (item.ID == SelectType.Race_Vip)
                    {
                        if (!dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_VIPMATCH))
                        {
                            item.LockButton(true, col_unselect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Focus goes to the first button in gbs order that passes its check, and the method then
        /// returns; if no button passes, focus stays where it was.
        /// </summary>
        public void reSetFocusRaceButton(Dictionary<GameInfo.Mode, MatchInfo> dic)
        {
            foreach (var item in gbs)
            {
                if (item)
                {
                    if (item.ID == SelectType.Race_Daily)
                    {
                        if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_DAILYMATCH))
                        {
                            UICamera.hoveredObject = item.gameObject;
                            return;
                        }
                    }
                    else if (item.ID == SelectType.Race_Week)
                    {
                        if (dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_WEEKMATCH))
                        {
                            UICamera.hoveredObject = item.gameObject;
                            return;
                        }
                    }
                    else if (item.ID == SelectType.Race_Vip)
                    {
                        if (!dic.ContainsKey(GameInfo.Mode.ROOM_TYPE_VIPMATCH))
                        {
                            UICamera.hoveredObject = item.gameObject;
                            return;
                        }
                    }
                }
            }
            return;
        }

        public void Show()
        {
            // Both requests are sent one after the other without waiting for a reply; the first
            // argument is the request code that comes back to onSuccess or onFailed.
            Dictionary<String, object> dy = new Dictionary<String, object>();
            dy.Add("gameID", PlayerMsg.GameID);
            dy.Add("version", 1800);
            dy.Add("channel", "baidu");
            dy.Add("pid", 13);
            dy.Add("versionName", "1.8.0.3");
            KOWebRequest.instance.requestKoServerGet(0, KOWebRequest.GET_MATCH_LIST, dy, this);

            Dictionary<String, object> dy2 = new Dictionary<String, object>();
            dy2.Add("gameID", PlayerMsg.GameID);
            dy2.Add("userID", PlayerMsg.PlayerId);
            // Unlike the match list request, the record request also carries the player id and
            // token, which tie it to the current player.
            dy2.Add("token", PlayerMsg.Token);
            dy2.Add("version", 1800);
            dy2.Add("channel", "baidu");
            dy2.Add("pid", 13);
            dy2.Add("versionName", "1.8.0.3");
            KOWebRequest.instance.requestKoServerGet(1, KOWebRequest.GET_USER_RACE_RECORD, dy2, this);
        }

        private void SetButtonPosition(SelectType type, SelectType type_left, SelectType type_right)
        {
        }

        /// <summary>
        /// Unlocks the weekly and daily buttons whatever gm holds; VIP and other buttons are
        /// untouched.
        /// </summary>
        public void SetRaceButtonLockNormalActive(GameMoney gm)
        {
            foreach (var item in gbs)
            {
                if (item)
                {
                    if (item.ID == SelectType.Race_Week)
                    {
                        item.LockButton(false, col_unselect);
                    }
                    else if (item.ID == SelectType.Race_Daily)
                    {
                        item.LockButton(false, col_unselect);
                    }
                }
            }
        }

        public void SetRaceButtonLockVipActive(int vip)
        {
            foreach (var item in gbs)
            {
                if (item && item.ID == SelectType.Race_Vip)
                {
                    // A VIP level of 1 or more unlocks the VIP race button, so level 0 keeps it
                    // locked; the loop stops at the first VIP button.
                    if (vip >= 1)
                    {
                        item.LockButton(false, col_unselect);
                    }
                    else
                    {
                        item.LockButton(true, col_unselect);
                    }

                    break;
                }
            }
        }
    }
}
