/*
 * Shows one player's account panel: avatar sprite, name, three balances, a VIP badge and a second
 * badge, plus scale animations for balance changes. Callers push data in through SetAccount,
 * SetAccountMoney, SetVipData and SetGuiZuData. These write straight into the serialized widgets
 * through the Player* properties. Every widget access uses Unity's object truth test, so a prefab
 * lacking a widget still works, and getters then fall back to String.Empty or Vector3.zero.
 */
using System;
using com.brabenor.account;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;

[Serializable]
public class AccountInfoView : UIView
{
    #region Variables

    [SerializeField] private UISprite icon;
    [SerializeField] private UILabel name;
    [SerializeField] private UILabel coupon;
    [SerializeField] private UILabel money;
    [SerializeField] private UILabel rmb;
    [SerializeField] private UISprite vip_icon;
    [SerializeField] private UISprite guizu_icon;

    [SerializeField] private UIPlayAnimationController ctl_money;
    [SerializeField] private UIPlayAnimationController ctl_rmb;
    [SerializeField] private UIPlayAnimationController ctl_coupon;

    /// <summary>
    /// VipIconActive sets the badge visibility and one of these two name colours in the same call,
    /// so badge state and name colour stay paired.
    /// </summary>
    [SerializeField] private UnityEngine.Color normal_name_col = UnityEngine.Color.white;
    [SerializeField] private UnityEngine.Color vip_name_col = UnityEngine.Color.red;

    /// <summary>
    /// player_name is written twice by SetAccount, once directly and once through PlayerName.
    /// vip_type keeps the last value passed to SetVipData.
    /// </summary>
    int player_id;
    string player_name;
    VIPType vip_type = VIPType.None;

    #endregion

    /// <summary>
    /// The badge half and the colour half are each skipped on their own if their widget is missing,
    /// so a panel without a badge still recolours the name.
    /// </summary>
    void VipIconActive(bool active)
    {
        if (vip_icon)
        {
            vip_icon.gameObject.SetActive(active);
        }
        if (name)
        {
            if (active)
            {
                name.color = vip_name_col;
            }
            else
            {
                name.color = normal_name_col;
            }
        }
    }

    /// <summary>
    /// A null account leaves the panel untouched. The avatar goes through PlayerIcon, so a sprite
    /// name absent from the atlas falls back to the default sprite. The warning log records agent,
    /// avatar and nickname on every non-null call.
    /// </summary>
    internal void SetAccount(GameAccount account)
    {
        if (account != null)
        {
            player_name = account.nickname;
            PlayerName = account.nickname;
            PlayerIcon = account.avatar;
            PlayerId = account.id;

            TestTool.LogWarning("---AccountInfoView--------GameAccount---agent=" + account.agent + "----avatar=" + account.avatar + "-----nickname=" + account.nickname);
        }
    }

    /// <summary>
    /// Each balance is shown as the raw ToString of its value, with no grouping or formatting. A
    /// null argument keeps the previous text.
    /// </summary>
    internal void SetAccountMoney(GameMoney game_money)
    {
        if (game_money != null)
        {
            PlayerMoney = game_money.money.ToString();
            PlayerCoupon = game_money.coupon.ToString();
            PlayerRMB = game_money.rmb.ToString();
        }
    }

    /// <summary>
    /// None hides the badge and restores the normal name colour. Vip1 to Vip6 each get their own
    /// sprite, while Vip7 and any other non-None value share one sprite, so a new level needs its
    /// own branch here.
    /// </summary>
    internal void SetVipData(VIPType type)
    {
        vip_type = type;
        if (type == VIPType.None)
        {
            VipIconActive(false);
        }
        else
        {
            VipIconActive(true);
            String spName = String.Empty;
            if (type == VIPType.Vip1)
            {
                spName = "zdjm_44";
            }
            else if (type == VIPType.Vip2)
            {
                spName = "zdjm_45";
            }
            else if (type == VIPType.Vip3)
            {
                spName = "zdjm_46";
            }
            else if (type == VIPType.Vip4)
            {
                spName = "zdjm_47";
            }
            else if (type == VIPType.Vip5)
            {
                spName = "zdjm_48";
            }
            else if (type == VIPType.Vip6)
            {
                spName = "zdjm_49";
            }
            else if (type == VIPType.Vip7)
            {
                spName = "zdjm_72";
            }
            else
            {
                spName = "zdjm_72";
            }

            // The colour has already been switched by VipIconActive at this point; only the sprite
            // change depends on the badge widget existing.
            if (vip_icon)
            {
                vip_icon.spriteName = spName;
            }
        }
    }

    /// <summary>
    /// Any non-zero value, negative included, shows the badge and zero hides it. The size of the
    /// value beyond that is not used.
    /// </summary>
    internal void SetGuiZuData(int rich)
    {
        if (rich == 0)
        {
            //没有贵族，隐藏
            if (guizu_icon)
            {
                guizu_icon.gameObject.SetActive(false);
            }
        }
        else
        {
            if (guizu_icon)
            {
                guizu_icon.gameObject.SetActive(true);
            }
        }
    }

    #region Properties

    internal int PlayerId
    {
        get
        {
            return player_id;
        }
        set
        {
            this.player_id = value;
        }
    }

    /// <summary>
    /// The balance getters return the label text, that is the string last written by
    /// SetAccountMoney, not a number.
    /// </summary>
    internal string PlayerCoupon
    {
        get
        {
            return coupon ? coupon.text : String.Empty;
        }
        set
        {
            if (coupon)
            {
                coupon.text = value;
            }
        }
    }

    internal string PlayerMoney
    {
        get
        {
            return money ? money.text : String.Empty;
        }
        set
        {
            if (money)
            {
                money.text = value;
            }
        }
    }

    /// <summary>
    /// Unlike the other text setters, this also caches the value in player_name, even when the
    /// label is missing.
    /// </summary>
    internal string PlayerName
    {
        get
        {
            return name ? name.text : String.Empty;
        }
        set
        {
            this.player_name = value;
            if (name)
            {
                name.text = this.player_name;
            }
        }
    }

    internal string PlayerRMB
    {
        get
        {
            return rmb ? rmb.text : String.Empty;
        }
        set
        {
            if (rmb)
            {
                rmb.text = value;
            }
        }
    }

    internal string PlayerIcon
    {
        get
        {
            return icon ? icon.spriteName : String.Empty;
        }
        // If the atlas has no sprite with the given name, the sprite becomes "0". For example,
        // setting a name missing from the atlas leaves spriteName equal to "0", and the getter
        // then returns "0" rather than the requested name.
        set
        {
            if (icon)
            {
                icon.spriteName = value;
                if (icon.GetAtlasSprite() == null)
                {
                    icon.spriteName = "0";
                }
            }
        }
    }

    /// <summary>
    /// When the widget is missing, these getters return Vector3.zero, which cannot be told apart
    /// from a real origin position, and the setters do nothing.
    /// </summary>
    internal Vector3 PlayerNameLocalPosition
    {
        get { return name ? name.transform.localPosition : Vector3.zero; }
        set { if (name) { name.transform.localPosition = value; } }
    }
    internal Vector3 PlayerIconLocalPosition
    {
        get { return icon ? icon.transform.localPosition : Vector3.zero; }
        set { if (icon) { icon.transform.localPosition = value; } }
    }
    internal Vector3 PlayerCouponLocalPosition
    {
        get { return coupon ? coupon.transform.localPosition : Vector3.zero; }
        set { if (coupon) { coupon.transform.localPosition = value; } }
    }
    internal Vector3 PlayerMoneyLocalPosition
    {
        get { return money ? money.transform.localPosition : Vector3.zero; }
        set { if (money) { money.transform.localPosition = value; } }
    }
    internal Vector3 PlayerRMBLocalPosition
    {
        get { return rmb ? rmb.transform.localPosition : Vector3.zero; }
        set { if (rmb) { rmb.transform.localPosition = value; } }
    }
    /// <summary>
    /// World-space position, unlike the local positions above.
    /// </summary>
    internal Vector3 PlayerIconPosition
    {
        get
        {
            return icon ? icon.transform.position : Vector3.zero;
        }
        set
        {
            if (icon)
            {
                icon.transform.position = value;
            }
        }
    }

    internal void SetPlayerIconFlip(UIBasicSprite.Flip flip)
    {
        if (icon)
        {
            icon.flip = flip;
        }
    }

    #endregion

    /// <summary>
    /// Starts the matching balance animation only if it is not already running, so several awards
    /// in quick succession do not restart it. Award types other than Money, RMB and Coupon, or a
    /// missing controller, do nothing.
    /// </summary>
    internal void PlayScaleAnim(AwardType type)
    {
        if (type == AwardType.Money && ctl_money != null)
        {
            if (!ctl_money.Playing())
            {
                ctl_money.Play();
            }
        }
        else if (type == AwardType.RMB && ctl_rmb != null)
        {
            if (!ctl_rmb.Playing())
            {
                ctl_rmb.Play();
            }
        }
        else if (type == AwardType.Coupon && ctl_coupon != null)
        {
            if (!ctl_coupon.Playing())
            {
                ctl_coupon.Play();
            }
        }
    }
}
