/*
 * Holds a shared string code in a static field and pushes it to the message box, gift, global UI
 * and menu code that reads it. Awake re-applies the current value, so it is broadcast again
 * whenever the component wakes. The other two setters write the player id and token into
 * PlayerMsg.
 */
using UnityEngine;

namespace com.brabenor.game.fish
{
    public class IsShieldPlayForPhone : MonoBehaviour
    {
        public static string isshiled = "1" ;
        private void Awake()
        {
            Debug.Log("Awake");
            setShiledPlayForPhone(isshiled);
        }

        public void setShiledPlayForPhone(string code)
        {
            IsShieldPlayForPhone.isshiled = code;
            Debug.Log("0613:code:setShiledPlayForPhone:"+ IsShieldPlayForPhone.isshiled);
            // Each receiver gets the same code; Menu is notified only when its instance exists.
            ui.MessageBoxUIView.IsShieldSelectForPhone(IsShieldPlayForPhone.isshiled);
            commonality.inter.GiftReguarUIController.IsShieldSelectForPhone(IsShieldPlayForPhone.isshiled);
            ui.GlobalUI.IsShieldSelectForPhone(IsShieldPlayForPhone.isshiled);
            
            if (null != Menu.instance)
            {
                Menu.instance.SwitchForIsShiledPlayForPhone(IsShieldPlayForPhone.isshiled);
            }
        }

        //打0613对应的条件
        public static string getIsShiled()
        {   
            return IsShieldPlayForPhone.isshiled;
        }

        public void setMatchUserID(string  userid)
        {
            // int.Parse throws on text that is not a whole number.
            PlayerMsg.PlayerId = int.Parse(userid);
        }
        public void setMatchUserToken(string usertoken)
        {
            PlayerMsg.Token = usertoken;
        }
    }
}
