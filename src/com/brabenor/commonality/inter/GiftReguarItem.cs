/*
 * One row in the timed gift list: shows a collected marker, the wait time and the coin reward.
 */
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class GiftReguarItem : MonoBehaviour
    {
        [SerializeField]
        UILabel time_label;
        [SerializeField]
        UILabel coin_label;
        [SerializeField]
        GameObject get_go;

        internal void SetData(bool get, int time, int coin)
        {
            if (get_go != null)
            {
                get_go.SetActive(get);
            }
            // Time arrives in seconds and is shown as whole minutes, truncated: 90 gives 1 and 59
            // gives 0.
            time_label.text = (time / 60).ToString();
            coin_label.text = coin.ToString();
        }
    }
}
