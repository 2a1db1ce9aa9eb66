/*
 * Shows or hides a result row and sets its name and coin text, prefixing 赢 (win) for zero or
 * positive coins and 输 (loss) for negatives. The active state changes only when it differs.
 */
namespace com.brabenor.niuniu.common.ui {
    public class BaccaratResultItem : UnityEngine.MonoBehaviour {

        [UnityEngine.SerializeField]
        private UILabel label_name;
        [UnityEngine.SerializeField]
        private UILabel label_coin;

        public void SetResultItem(string name, int coin, bool isShow) {
            if (isShow != gameObject.activeSelf) {
                gameObject.SetActive(isShow);
            }
            label_name.text = name;
            string str_win = (coin >= 0) ? "赢 " : "输 ";
            label_coin.text = str_win + StringTool.GetCoinText(coin, false);
        }
    }
}
