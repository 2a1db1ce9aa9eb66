/*
 * Shows one mall purchase record as a row: SetHistory keeps the record and copies its order id,
 * name, purchase time and state into four labels.
 */
using UnityEngine;

namespace com.brabenor.commonality.inter
{
	public class ExchangeHistoryItem : MonoBehaviour {

		[SerializeField]
		UILabel label_order_id;
		[SerializeField]
		UILabel label_name;
		[SerializeField]
		UILabel label_buy_at;
		[SerializeField]
		UILabel label_state;

		protocol.PayloadMallItemBuyHistory.BuyHistory item;


		void Start () {
		
		}
		
		void Update () {
		
		}

		internal void SetHistory( protocol.PayloadMallItemBuyHistory.BuyHistory item)
		{
			this.item = item;
			// Strings are shown as received, with no formatting.
			label_order_id.text = item.order_id;
			label_name.text = item.name;
			label_buy_at.text = item.buy_at;
			label_state.text =item.state;
		}
	}

}
