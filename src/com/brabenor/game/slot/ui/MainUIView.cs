/*
 * Main-screen bar with back, shop, setting and help buttons. Each click raises the matching Event
 * through CallEvent and then plays the same click sound. Shop and help also save the clicked
 * button in StoreUIView and HelpUIView, so focus returns to it when those views close. OnBack lets
 * other code trigger the back path as if the button were clicked. The getButton methods expose the
 * buttons to outside focus handling.
 */
using com.brabenor.game.slot.game;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.inter;

namespace com.brabenor.game.slot.ui
{
    public class MainUIView : UIViewM
    {
      
   

        public enum Event
        {
            backmenu = 0,
            setting = 1,
            help = 2,
            shop = 3,
        }

  
        [SerializeField]
        GameObject BackBtn;
        [SerializeField]
        GameObject ShopBtn;
        [SerializeField]
        GameObject SettingBtn;
        [SerializeField]
        GameObject HelpBtn;

        public void Init()
        {
            UITool.RegistClickFun(BackBtn, BackMenu);
            UITool.RegistClickFun(ShopBtn, OpenShop);
            UITool.RegistClickFun(SettingBtn, Setting);
            UITool.RegistClickFun(HelpBtn, OpenHelp);
        }

        public GameObject getButtonHelp() 
        {
            return HelpBtn;

        }

        public GameObject getButtonShop()
        {
            return ShopBtn;
        }

        public GameObject getButtonSetting()
        {
            return SettingBtn;
        }

        void OpenSound(bool open)
        {

        }
        void BackMenu(GameObject go)
        {
            CallEvent(Event.backmenu);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,39);
        }
        public void OnBack()
        {
            BackMenu(BackBtn);
        }
        void OpenShop(GameObject go)
        {


            CallEvent(Event.shop);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,39);

            // Saved after the event is raised, so the store view can put focus back on the shop
            // button when it closes.
            StoreUIView.lastFousObj = go;
        }
        void Setting(GameObject go)
        {
            CallEvent(Event.setting);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,39);
        }
        void OpenHelp(GameObject go)
        {

            CallEvent(Event.help);

            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,39);
            // HelpUIView.Close reads this to put the hover back on the help button, then clears
            // it.
            HelpUIView.lastFocusView = go;
        }
    
    }
}
