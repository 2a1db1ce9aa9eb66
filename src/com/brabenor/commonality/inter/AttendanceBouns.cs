/*
 * Draws one daily attendance reward cell. SetBouns writes the day and the amount and picks the
 * icon for the reward type through GetKey, and SetSinged shows or hides the signed mark.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// UI_AttendanceBouns
    /// </summary>
	[System.Serializable]public class AttendanceBouns : MonoBehaviour
	{
		[SerializeField] private UILabel label_num;

		[SerializeField] private UISprite sprite_bouns;

		[SerializeField] private GameObject go_signed;

		[SerializeField] private UILabel label_day;

		void Start ()
		{
		
		}

		internal void SetBouns(int day, string type, int num)
		{
			label_num.text = num.ToString ();
			sprite_bouns.SetSprite(GetKey (type));
			label_day.text = day.ToString ();
		}

		private static Dictionary<string, int> dy;

		public string GetKey(string type)
		{
			// Three reward types have icons. Any other type is logged, and its result is still
			// passed to SetSprite.
			switch (type)
			{
				case "rmb":
					return "icon_diamond";
				case "coupon":
					return "icon_coupon";
				case "money":
					return "icon_coin";
				default:
					Debug.Log ("Out Of Type Bouns:" + type);
					return string.Empty;
			}
		}

		internal void SetSinged (bool p)
		{
			go_signed.SetActive (p);
		}
	}
}
