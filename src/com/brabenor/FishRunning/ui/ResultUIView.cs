/*
 * Shows one of three result panels (spectator, win or lost), hides the other two and fills the
 * shown one from a RateData and plain strings, then plays sounds, plus an effect on a win. Init
 * must run first: it gives each panel Close as its callback, so a panel's close button hides that
 * panel and then this whole view. Money amounts are shortened through MyMath.ToChangTenThousand
 * and get a localized suffix when GreaterThanTenThousand is true.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.FishRunning.config;
using System;
using com.brabenor.effect;

namespace com.brabenor.FishRunning.ui
{
	public class ResultUIView : BaseDialogUIView
	{

		[SerializeField]
		private ResultData result_spectator;
		[SerializeField]
		private ResultData result_win;
		[SerializeField]
		private ResultData result_lost;


		public void Init()
		{
			result_spectator.Regist(Close);
			result_win.Regist(Close);
			result_lost.Regist(Close);
			Hide();
		}



		// 显示 观众 信息
		public void ShowSpectatorResult(RateData data, string player_name, int money)
		{
			result_spectator.Show();
			result_win.Hide();
			result_lost.Hide();
			// The spectator panel gets the player name and the formatted money; its bet field is
			// left empty.
			string money_t = MyMath.ToChangTenThousand(money, 0).ToString() + (MyMath.GreaterThanTenThousand(money) ? GlobalUI.instance.GetText("Ten_Thousand_Text") : string.Empty);
			result_spectator.SetData(data, player_name, money_t, string.Empty);
			GlobalObject.instance.PlaySound(SoundGroupType.FishRun,6);
		}


		// 显示 中奖 信息
		public void ShowWinResult(RateData data, int money, int bet_money)
		{
			result_win.Show();
			result_spectator.Hide();
			result_lost.Hide();
			string money_t = MyMath.ToChangTenThousand(money, 0).ToString() + (MyMath.GreaterThanTenThousand(money) ? GlobalUI.instance.GetText("Ten_Thousand_Text") : string.Empty);
			string bet_money_t = MyMath.ToChangTenThousand(bet_money, 0).ToString() + (MyMath.GreaterThanTenThousand(bet_money) ? GlobalUI.instance.GetText("Ten_Thousand_Text") : string.Empty);
			// 奖金： //下注：
			string a = GlobalUI.instance.GetText("FishRun_Bouns_Text") + ":[FCDE62FF]" + money_t + "[-]";
			// The bracketed pairs are NGUI color markup, so only the value is tinted and the
			// localized caption is not.
			string b = GlobalUI.instance.GetText("FishRun_Bet_Text") + ":[FCDE62FF]" + bet_money_t + "[-]";
			// On the win panel the money label shows the bonus line and the bet label shows the
			// bet line. The name is empty, so it shows the placeholder text.
			result_win.SetData(data, string.Empty, a, b);

			// Without an effect anchor the effect plays at this view's local origin; with one, the
			// anchor's world position is converted into this view's local space.
			Vector3 effect_pos = new Vector3();
			if (result_win.effect_pos)
			{
				effect_pos = transform.InverseTransformPoint(result_win.effect_pos.position);
			}
			EffectManager.PlayEffect(transform, EffectType.Boss, effect_pos);

			GlobalObject.instance.PlaySound(SoundGroupType.FishRun,6);
			GlobalObject.instance.PlaySound(SoundGroupType.FishRun,4);
		}

		// 没有中奖
		public void ShowLostResult(RateData data)
		{
			result_lost.Show();
			result_spectator.Hide();
			result_win.Hide();
			result_lost.SetData(data, string.Empty, string.Empty, string.Empty);

			GlobalObject.instance.PlaySound(SoundGroupType.FishRun,6);
			GlobalObject.instance.PlaySound(SoundGroupType.FishRun,5);
		}

		public void Close()
		{
			Hide();

		}

		/// <summary>
		/// One result panel. Regist stores the close callback and wires btn_close, and SetData sets
		/// each sprite or label only if it is assigned.
		/// </summary>
		[Serializable]
		public class ResultData : UIView
		{
			public UISprite fish1;
			public UISprite fish2;

			public UISprite fish1_icon;
			public UISprite fish2_icon;

			public UILabel player_name;
			public UILabel bet_money;
			public UILabel money_l;

			public GameObject btn_close;

			public UISprite name_sp;
			public UISprite money_sp;

			public Transform effect_pos;

			public System.Action fun;

			public void Regist(System.Action fun)
			{
				this.fun = fun;
				btn_close.RegistClickFun(Close);
				Hide();
			}

			/// <summary>
			/// Hides this panel before calling fun, which here is the outer view's Close.
			/// </summary>
			private void Close(GameObject go)
			{
				Hide();
				fun();
				GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,40);
			}

			public void SetData(RateData data, string player_name, string money, string bet_money)
			{
				if (fish1)
				{
					fish1.spriteName = data.fish_name1;
				}
				if (fish2)
				{
					fish2.spriteName = data.fish_name2;

				}
				if (fish1_icon)
				{
					fish1_icon.spriteName = data.fish_coin_name1;
				}
				if (fish2_icon)
				{
					fish2_icon.spriteName = data.fish_coin_name2;
				}

				if (this.bet_money)
				{
					this.bet_money.text = bet_money;
				}
				if (this.player_name)
				{
					// A null or empty name shows a fixed placeholder text instead.
					if (string.IsNullOrEmpty(player_name))
					{
						this.player_name.text = "无";
					}
					else
					{
						this.player_name.text = player_name;
					}
				}
				if (money_l)
				{
					money_l.text = money;
				}
			}

			/**
			 *  为什么 不使用 外层的 grid组件 来控制， 而需要自行设置
			 *  1、外层的 grid组件addwidget后会 自动调用list内部的计算 reposition方法， 得不到想要的效果
			 *  2、可以继承grid 修改AddWidget的方法使其不计算， 但考虑到代码的整洁度，采用了较传统方式
			 */
			private void SetPosition()
			{
				// Centers each icon-and-label pair around x 0. With icon width 40 and label width
				// 100, the offset is 70, so the icon goes to -70 and the label to -30.
				if (player_name && name_sp)
				{
					float offset = (name_sp.width + Mathf.FloorToInt(player_name.localSize.x)) * 0.5f;
					SetPositionX(name_sp.transform, -offset);
					SetPositionX(player_name.transform, -offset + name_sp.width);
				}
				if (money_l && money_sp)
				{
					float offset = (money_sp.width + Mathf.FloorToInt(money_l.localSize.x)) * 0.5f;
					SetPositionX(money_sp.transform, -offset);
					SetPositionX(money_l.transform, -offset + money_sp.width);
				}

			}

			private void SetPositionX(Transform tran, float x)
			{
				if (tran)
				{
					Vector3 position = tran.localPosition;
					position.x = x;
					tran.localPosition = position;
				}
			}
		}

	}
}
