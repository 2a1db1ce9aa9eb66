using UnityEngine;

namespace com.brabenor.effect
{
	/// <summary>
	/// Particle burst of ingots or coupons; Play swaps the particle texture to the given kind.
	/// </summary>
	public class YuanBaoEffect : MonoBehaviour
	{
		public enum TexType
		{
			YuanBao,
			Coupon,
		}

		[SerializeField]
		private Texture yuanbao_tex;
		[SerializeField]
		private Texture coupon_tex;

		public void Play(TexType type)
		{
			Renderer render = GetComponent<Renderer>();
			if (render != null)
			{
				render.material.mainTexture = type == TexType.Coupon ? coupon_tex : yuanbao_tex;
			}
		}
	}
}
