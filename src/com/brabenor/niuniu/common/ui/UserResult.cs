/*
 * Displays one player's outcome as an icon, name and coin-change label, and lets a caller place it
 * horizontally or hide it; SetPostion and SetResult each make the object active.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    public class UserResult : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprite_icon;
        [SerializeField]
        private UILabel label_name;
        [SerializeField]
        private UILabel label_change;

        internal void SetPostion(float pos)
        {
            gameObject.SetActive(true);
            // Keeps the existing local y so only x moves; z is always reset to 0.
            float tempY = transform.localPosition.y;
            transform.localPosition = new Vector3(pos, tempY, 0);
        }

        internal void SetResult(string name, int coin, string icon)
        {
            gameObject.SetActive(true);
            sprite_icon.spriteName = icon;
            label_name.text = name;
            label_change.text = StringTool.GetCoinText(coin, false);
        }

        internal void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
