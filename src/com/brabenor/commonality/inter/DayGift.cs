/*
 * Displays one day's tile in a daily gift strip. SetData switches between the current and normal
 * look, shows the claimed marker, sets the two day sprites and the coin text from the gift's
 * money. Regist attaches the caller's handler to the claim button. The vip sprite is hidden on
 * Awake and again on every SetData.
 */
using UnityEngine;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class DayGift : MonoBehaviour {
    
        [SerializeField]
        GameObject go_normal;
        [SerializeField]
        GameObject go_curr;
        [SerializeField]
        GameObject go_get;
        [SerializeField]
        UISprite[] sprite_day;
        [SerializeField]
        UILabel label_coin;
        [SerializeField]
        GameObject btn_get;
        [SerializeField]
        UISprite vip;

        private void Awake()
        {
            VipGiftActive(false);
        }

        private void VipGiftActive(bool active)
        {
            // Guards against an unassigned vip reference, so a tile without one still works.
            if(vip)
            {
                vip.gameObject.SetActive(active);
            }
        }

        internal void Regist(UIEventListener.VoidDelegate OnGet)
        {
            com.brabenor.ui.UITool.RegistClickFun(btn_get, OnGet);
        }

        internal void SetData(int day, bool curr, bool get, string name1, string name2, PayloadGameInfo.DailyGift dailyGift)
        {
            // go_curr and go_normal are opposite states, so exactly one of them shows.
            go_curr.SetActive(curr);
            go_normal.SetActive(!curr);
            go_get.SetActive(get);

            // sprite_day needs at least two entries, filled from name1 and name2.
            sprite_day[0].spriteName = name1;
            sprite_day[1].spriteName = name2;

            label_coin.text = StringTool.GetCoinText(dailyGift.money, false);


            VipGiftActive(false);
        }
    }
}
