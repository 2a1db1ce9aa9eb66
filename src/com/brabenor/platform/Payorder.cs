/*
 * Holds one purchase in progress: item, user and pay type set at creation, an order id attached
 * later by SetOrder, a receipt filled in after payment, and prepared pay data read back through
 * the two getters.
 */
using UnityEngine;

namespace com.brabenor.platform
{
		//每一次购买新生成的订单
	public class Payorder
	{
		public string item_id;
		public string order_id;
		public string item_subject;
		public string item_body;
		public float item_price;
		public int user_id;
		public int pay_type2;
		/// <summary>
		/// Parsed pay-prepare reply; GetPaystr and GetPayEX read its Pay_Str and Pay_EX entries and
		/// return null when an entry is absent.
		/// </summary>
		JSONOutput pay_dic;
		public string receipt;

		public Payorder (int user_id,string item_id,int pay_type2,string item_subject,string item_body, float item_price,JSONOutput pay_dic)
		{
			this.user_id=user_id;
			this.item_id=item_id;
			this.pay_type2 = pay_type2;
			this.item_subject = item_subject;
			this.item_body = item_body;
			this.item_price = item_price;
			this.pay_dic=pay_dic;
		}
		public void SetOrder(string order_id)
		{
			this.order_id=order_id;
		}

		internal string GetPaystr()
		{
			return this.pay_dic.GetData<string>(JSONOutput.Key.Pay_Str);
		}
		internal string GetPayEX()
		{
			return this.pay_dic.GetData<string>(JSONOutput.Key.Pay_EX);
		}
	}
}
