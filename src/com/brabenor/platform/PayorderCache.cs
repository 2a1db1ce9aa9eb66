/*
 * Plain record of a purchase as kept in the local order cache: user, pay type, order id, receipt
 * and pay string.
 */
using UnityEngine;

//从本地保存，读取出来的订单
namespace com.brabenor.platform
{
	public class PayorderCache
	{
		public int user_id;
		public int pay_type2;
		public string order_id;
		public string receipt;
		public string pay_str;

		public PayorderCache (int user_id,int pay_type2,string order_id,string receipt,string pay_str)
		{
			this.user_id=user_id;
			this.pay_type2 = pay_type2;
			this.order_id = order_id;
			this.receipt = receipt;
			this.pay_str = pay_str;
		}	
	}
}
