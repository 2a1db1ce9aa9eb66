using UnityEngine;

namespace com.brabenor.effect
{
	/// <summary>
	/// A won treasure item (with its rarity chip when is_chip) that flies to a seat and then
	/// destroys itself.
	/// </summary>
	public class ItemEffect : MonoBehaviour
	{
		[SerializeField]
		private UISprite item;
		[SerializeField]
		private UISprite chip;
		[SerializeField]
		private TweenPosition tween_position;

		public void InitData()
		{
			if (chip != null)
			{
				chip.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// position is the seat's world position; the flight takes 0.5 s.
		/// </summary>
		public void PlayAnim(string skin, Vector3 position, string chip_name, bool is_chip)
		{
			if (item != null)
			{
				item.spriteName = skin;
			}
			if (chip != null)
			{
				chip.gameObject.SetActive(is_chip);
				chip.spriteName = chip_name;
			}
			float duration = 0.5f;
			if (tween_position != null)
			{
				tween_position.from = tween_position.transform.localPosition;
				tween_position.to = tween_position.transform.parent.InverseTransformPoint(position);
				duration = tween_position.delay + tween_position.duration;
				tween_position.ResetToBeginning();
				tween_position.PlayForward();
			}
			Destroy(gameObject, duration);
		}
	}
}
