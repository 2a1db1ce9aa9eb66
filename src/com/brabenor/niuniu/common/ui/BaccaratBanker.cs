/*
 * Fills one row of the banker list. Index 0 is the current banker, shown with the banker icon and
 * background; higher indices are queue places showing their number and the queue background. Name
 * and formatted coins are set in both cases.
 */
namespace com.brabenor.niuniu.common.ui {
    public class BaccaratBanker : UnityEngine.MonoBehaviour{

        [UnityEngine.SerializeField]
        private UILabel label_index;
        [UnityEngine.SerializeField]
        private UILabel label_name;
        [UnityEngine.SerializeField]
        private UILabel label_coin;
        [UnityEngine.SerializeField]
        private UISprite sprite_banker;
        [UnityEngine.SerializeField]
        private UISprite sprite_bg;
        [UnityEngine.SerializeField]
        private string spname_bg_banker;
        [UnityEngine.SerializeField]
        private string spname_bg_queue;


        public void SetBanker(string name, int index, int coin) {
            // Index 0 hides the number label because the banker row uses the icon instead.
            if (index == 0) {
                label_index.gameObject.SetActive(false);
                sprite_banker.gameObject.SetActive(true);
                sprite_bg.spriteName = spname_bg_banker;
            } else {
                label_index.gameObject.SetActive(true);
                sprite_banker.gameObject.SetActive(false);
                label_index.text = index + "";
                sprite_bg.spriteName = spname_bg_queue;
            }
            label_name.text = name;
            label_coin.text = StringTool.GetCoinText(coin, false);
        }
    }
}
