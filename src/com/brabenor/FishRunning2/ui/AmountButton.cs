/*
 * One bet button tied to a RateData. Regist shows the number pair and the rate and makes a click
 * pass data.id to the registered callback. SetMoney shows the bet amount and switches the button
 * sprite depending on whether the checked amount is above zero.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.FishRunning2.config;

namespace com.brabenor.FishRunning2.ui
{
	public class AmountButton :MonoBehaviour
	{
		[SerializeField]
		private UISprite btn_spr;
		[SerializeField]
		private UILabel label_rate;
		[SerializeField]
		private UILabel label_number;
		[SerializeField]
		private UILabel label_money;

		private RateData data;
		private System.Action<string> fun;


		public void Regist(System.Action<string> fun, RateData data)
		{
			this.data = data;
			this.fun = fun;
			if (label_number)
			{
				label_number.text = data.number_1 + "-" + data.number_2;
			}
			if (label_rate)
			{
				label_rate.text = "X" + data.rate;
			}
			if (label_money)
			{
				label_money.text = string.Empty;
			}
			gameObject.RegistClickFun(Amount);
		}


		public void MoneyClear()
		{
			SetMoney(0);
		}

		public void SetMoney(int money)
		{
			// The amount first goes through MyMath.IntValueTest; zero or less clears the label.
			money = MyMath.IntValueTest(money, true);
			if (label_money)
			{
				if (money > 0)
				{
					label_money.text = money.ToString();
				}
				else
				{
					label_money.text = string.Empty;
				}
			}
			if (btn_spr)
			{
				if (money > 0)
				{
					btn_spr.spriteName = "zd-23";

				}
				else
				{
					btn_spr.spriteName = "py-1";
				}

			}
		}

		/// <summary>
		/// Regist must run before any click, since both fun and data come from it.
		/// </summary>
		private void Amount(GameObject go)
		{
			this.fun(data.id);
		}

		public string ID()
		{
			return data.id;
		}
	}
}
