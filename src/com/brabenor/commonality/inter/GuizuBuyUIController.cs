/*
 * Controller for the guizu purchase dialog. SetValidTime stores the player's ext_config and passes
 * it to the view. The Buy event reads e8_rich from that stored config to pick the analytics event,
 * so SetValidTime has to run before a purchase is raised. When the purchase response arrives,
 * ResponseBuyGuizu refreshes the view with animation, hides and closes the dialog, and asks the
 * request callback to sync power.
 */
using System;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class GuizuBuyUIController : UIControllerM<GuizuBuyUIView, UICommonality>
    {
        PayloadGameInfo.ExtConfig ext_config;
        public GuizuBuyUIController(GuizuBuyUIView view, UICommonality manager) : base(view, manager)
        {
            view.SetEventDelegate<GuizuBuyUIView.Event>(OnGuizuEvent);
        }

        void OnGuizuEvent(GuizuBuyUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case GuizuBuyUIView.Event.Close:
                    Hide();
                    // While a game is running, closing calls the Android activity's static
                    // changeToGameMode with 1 through AndroidJavaClass, which needs the Android
                    // player.
                    if(GameUIManager.isInGame == true){
                        Debug.Log("GameUIManager.isInGame");
                        AndroidJavaClass javaClass = new AndroidJavaClass ("cn.lanretra.game.tv.wwby.FishHunterActivity");
                        javaClass.CallStatic("changeToGameMode" , 1);		
                    }
                   
                    GetManager().GetUIUtil().Close(CommonalityAction.Guizu);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                case GuizuBuyUIView.Event.Buy:
                    // The view must pass the chosen item index as a boxed int in objs[0]; any
                    // other type makes the cast throw.
                    int index = (int)objs[0];
                    GetManager().GetRequest().RequestPayRich(index);
                    // An e8_rich of zero is logged as a first purchase, any other value as a
                    // renewal.
                    if (ext_config.e8_rich == 0)
                    {
                        YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Guizu_Pay);
                    }
                    else
                    {
                        YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Guizu_Renewalfee);
                    }
                    break;
            }
        }


        public void PlayAnim()
        {
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 1);
            GetView().PlayAnim();
        }

        public void SetValidTime(PayloadGameInfo.ExtConfig ext_config, bool anim)
        {
            this.ext_config = ext_config;
            GetView().SetValidTime(ext_config, anim);
        }

        internal void ResponseBuyGuizu(PayloadGameInfo.ExtConfig ext_config)
        {
            this.SetValidTime(ext_config, true);
            Hide();
            GetManager().GetUIUtil().Close(CommonalityAction.Guizu);
            // Runs after the dialog is closed; what OnSyncPower(true) does is left to the
            // callback.
            this.GetManager().GetRequest().GetCallback().OnSyncPower(true);
        }
    }
}
