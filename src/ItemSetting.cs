/*
 * Fills one record row from a dictionary and sends its award button's clicks to the record window.
 * SetInfo stores the row's type and race id and picks the button sprite. A later click reads that
 * same type to choose between requesting the award, reporting it as already received, or reporting
 * that none was obtained.
 */
using LitJson;
using System;
using System.Security.Cryptography;
using com.brabenor.ui;
using com.brabenor.commonality.inter;
using com.brabenor.commonality;

using UnityEngine;
using System.Collections.Generic;
public class ItemSetting : MonoBehaviour {
    public UILabel game_mode;
    public UILabel player_name;
    public UILabel player_position;
    public UILabel time;
    public int raceid;
    public UIButton Awardbtn;
    public UISprite AwardSprite;
    /// <summary>
    /// 0 means claimable, 1 received, 2 not won, and 3 hides the button. Only SetInfo sets it, so a
    /// click before SetInfo takes case 0 with raceid 0.
    /// </summary>
    int typ;

    private void Awake()
    {
        EventDelegate.Add(Awardbtn.onClick, AwardbtnClick);
    }

    private void AwardbtnClick()
    {
        switch (typ)
        {
            case 0://领取奖励
                UICommonality.instance.GetRecordWin().ShowGetAward(raceid);
                break;
            case 1://已领取
                UICommonality.instance.GetRecordWin().ShowReceived();
                break;
            case 2://未获取到奖励
                UICommonality.instance.GetRecordWin().ShowNotObtain();
                break;
            default:
                break;
        }
    }

    public void SetInfo(Dictionary<string, object> dictionary)
    {
        // An empty dictionary leaves every label and the stored type as they were.
        if (dictionary.Count == 0)
        {
            return;
        }
        game_mode.text = UICommonality.instance.recordwin.GetGameType(RecordWin.game_mode);
        player_name.text = PlayerMsg.PlayerName;
        player_position.text = "第 " + (string)dictionary["play_position"] + "名";
        // time is parsed as Unix seconds from its string form, so any boxed numeric type works,
        // and only the date part is displayed.
        long seconds = long.Parse(dictionary["time"].ToString());
        time.text = GameTimeHelper.instance.UnixTimestampToDateTime(default(DateTime), seconds).ToString("yyyy/MM/dd");
        // type and raceID are unboxed directly, so they must be stored as int, not as long or
        // string.
        typ = (int)dictionary["type"];
        raceid = (int)dictionary["raceID"];
        SetSpriteName();
    }

    private void SetSpriteName()
    {
        string name=null;
        switch (typ)
        {
            case 0:
                name = "btn_received_199x78_3";
                break;
            case 1:
                name = "btn_has_received_150x78_2";
                break;
            case 2:
                name = "btn_nowin_137x60_4";
                break;
            case 3:
                Awardbtn.gameObject.SetActive(false);
                break;
        }
        // For type 3, or any unknown type, name stays null and is still assigned to the sprite.
        AwardSprite.spriteName = name;
    }
}
