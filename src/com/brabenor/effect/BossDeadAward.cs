using UnityEngine;

namespace com.brabenor.effect
{
	/// <summary>
	/// Big-win banner shown when a boss is caught: shows the money won and hides itself when its
	/// animation ends.
	/// </summary>
	public class BossDeadAward : MonoBehaviour
	{
		[SerializeField]
		private UIPlayAnimationController ctl;
		[SerializeField]
		private UILabel money_label;

		public void InitData()
		{
			if (ctl != null)
			{
				ctl.SetFinished(AnimEnd);
			}
			gameObject.SetActive(false);
		}

		public void PlayAnim(int money)
		{
			if (money_label != null)
			{
				money_label.text = money.ToString();
			}
			gameObject.SetActive(true);
			if (ctl != null)
			{
				ctl.Play(true, false);
			}
		}

		private void AnimEnd()
		{
			gameObject.SetActive(false);
		}
	}
}
