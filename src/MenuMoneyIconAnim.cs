/*
 * Drives the scale tweens on the money, coupon and RMB icons. Each Play method restarts its tween
 * only for a positive amount. The money and coupon Play methods also hide their effect objects,
 * and only the money effect is shown again, by Init or StopMoneyAnim.
 */
using UnityEngine;
using System;

[Serializable]
public class MenuMoneyIconAnim
{
	public TweenScale money;
	public TweenScale coupon;
	public TweenScale rmb;
	public GameObject money_effect;
	public GameObject coupon_effect;

	public void Init()
	{
		money.enabled = false;
		coupon.enabled = false;
		rmb.enabled = false;
		money_effect.SetActive(true);
	}

	public void PlayCouponAnim(int coupon)
	{
		// A zero or negative amount leaves the tween and its effect untouched.
		if (coupon > 0)
		{
			this.coupon.enabled = true;
			// Resetting first makes a repeated award replay from the start.
			this.coupon.ResetToBeginning();
			this.coupon.PlayForward();
			coupon_effect.SetActive(false);
		}
	}

	public void PlayMoneyAnim(int money)
	{
		if (money > 0)
		{
			this.money.enabled = true;
			this.money.ResetToBeginning();
			this.money.PlayForward();
			money_effect.SetActive(false);
		}
	}

	public void PlayRMBAnim(int rmb)
	{
		if (rmb > 0)
		{
			this.rmb.enabled = true;
			this.rmb.ResetToBeginning();
			this.rmb.PlayForward();
		}
	}

	public void StopMoneyAnim()
	{
		money.enabled = false;
		money_effect.SetActive(true);
	}

	public void StopCouponAnim()
	{
		// Unlike StopMoneyAnim, this does not show the coupon effect again.
		coupon.enabled = false;
	}

	public void StopRMBAnim()
	{
		rmb.enabled = false;
	}
}
