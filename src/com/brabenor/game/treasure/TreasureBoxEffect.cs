/*
 * A treasure box opening effect driven by animation events. Event 0 swaps the sprite and shows the
 * circle, event 1 asks CoinMngr to spawn items flying from the box's local position toward
 * coin_pos, and event 2 destroys the object. SetData must be called before event 1 fires, because
 * that event reads the stored position, item string and sound flag.
 */
using UnityEngine;
using com.brabenor.game.fish;
using com.brabenor.tool;

namespace com.brabenor.game.treasure{
    public class TreasureBoxEffect : MonoBehaviour {
        [SerializeField]
        AnimEventCallback ae;
        [SerializeField]
        UISprite sprite;
        [SerializeField]
        UISprite circle;

        private Vector3 coin_pos;
        string items;
        bool sound;

        void Awake() {
            // Registering in Awake puts the handler in place before any animation event can fire;
            // the circle stays hidden until event 0.
            ae.Regist(OnAnimEvent);
            CircleActive(false);
        }

        void CircleActive(bool active ) {
            if(circle){
                circle.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Event numbers other than 0, 1 and 2 are ignored.
        /// </summary>
        void OnAnimEvent(int obj) {
            switch (obj) {
                case 0:
                    if (sprite) {
                        sprite.spriteName = "cbx_51";
                    }
                    CircleActive(true);
                    break;
                case 1:
                    CoinMngr.Instance.CreateItem(transform.localPosition, coin_pos, items, sound);
                    break;
                case 2://结束 
                    if(gameObject){
                        Destroy(gameObject);
                    }
                    break;
            }
        }

        public void SetData(Vector3 coin_pos, string items, bool sound) {
            this.coin_pos = coin_pos;
            this.items = items;
            this.sound = sound;
        }
    }
}
