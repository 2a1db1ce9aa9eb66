/*
 * Unity component that starts a table session and drives it each frame. Start builds the client,
 * the server and the request wrapper in order, and Update ticks the server before the client.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.niuniu.common;

namespace com.brabenor.niuniu.game4
{
    public class BullGame : MonoBehaviour
    {
        [SerializeField]
        BullUIManager ui_bull;
        IBullServer server;
        BullClient client;

        void Start()
        {
            GlobalObject.instance.sound.StopBGM();
            GlobalObject.instance.sound.PlayBGM(BackGrourdType.ZhaJinHua, "ZJH/bg-room", true);
            var account = GlobalObject.instance.GetCurrentAccount();
            UserID user_id = new UserID(account.id);
            // The client must exist first, because the server is built with it; the request
            // wrapper is passed in afterwards.
            client = new BullClient(this, new BullUIRequest(ui_bull));
            server = new BullServer(client, GlobalObject.instance.socket, user_id);

            client.RequestStart(new BullServerRequest(server, user_id));
            GameAnalytics.LevelStart("ZJHMode");
        }

        void Update()
        {
            if (server != null)
                server.Update();
            // Called without a null check; Unity runs Start before the first Update, so client is
            // already set.
            client.Update(Time.deltaTime);
        }


        /// <summary>
        /// Destroys the server only once and clears it, so Update stops ticking it.
        /// </summary>
        public void OnDestroy()
        {
            if (server != null)
            {
                server.Destroy();
                server = null;
            }
            GameAnalytics.LevelEnd("ZJHMode");
        }

    }
}
