/*
 * Gives a UISprite a drop shadow: a child copy of the prefab sprite at 0.9 of the parent's size,
 * drawn one depth below it. The shadow's offset grows with the parent's area along an ease-out
 * cubic curve. That offset is kept as a world direction and turned into local space whenever the
 * parent rotates. Size, depth and offset are worked out again only when is_changed is set.
 */
using UnityEngine;

namespace com.brabenor.game.fish
{
	public class FishShadow : MonoBehaviour
	{
		private const int size_min = 0;
		/// <summary>
		/// Parent area, in pixels squared, that maps to the largest offset.
		/// </summary>
		private const int size_max = 150000;
		private const float shadow_size = 0.9f;

		private static Vector3 offset_min = new Vector3(10, -10, 0);
		private static Vector3 offset_max = new Vector3(50, -50, 0);

		#region 组件

		[SerializeField]
		private UISprite prefab_sprite = null;

		private UISprite sprite_shadow = null;
		private UISprite sprite_parent;
		
		#endregion

		private Transform trans_self;
		private Transform trans_shadow;

		private Quaternion rotation_last;
		private int size_fix;
		/// <summary>
		/// World-space offset from the last SetNextFrame, turned into local space by UpdateRotate.
		/// </summary>
		private Vector3 t_lerp;

		private bool is_changed;

		private void Start()
		{
			sprite_parent = GetComponent<UISprite>();

			trans_self = transform;
			
			// 10-bit fixed-point scale: (int)(0.9 * 1024) = 921.
			size_fix = (int)(shadow_size * 1024);
			
			// No shadow is created when this object has no UISprite.
			if (sprite_parent != null)
			{
				sprite_shadow = GameObject.Instantiate(prefab_sprite) as UISprite;

				trans_shadow = sprite_shadow.transform;
				
				trans_shadow.parent = trans_self;
				trans_shadow.localScale = Vector3.one;
				trans_shadow.localRotation = Quaternion.identity;

				is_changed = true;
			}
		}
		
		void OnEnable()
		{
			is_changed = true;
		}

		// d = mode.x * t.x + mode.y;
		private static float Fix(float start, float end, float value)
		{
			
			float mode_x;
			float mode_y;

			value = value - 1;
			end = end - start;

			mode_x = end;
			mode_y = start;

			value = mode_x * ((value * value * value) + 1) + mode_y;

			return value;
		}

		private void Update()
		{
			// Runs before UpdateSprite, so a sprite-name change found in one frame is applied in
			// the next.
			SetNextFrame();
			
			UpdateSprite();
			UpdateRotate();
		}
		
		private void UpdateRotate()
		{
			Quaternion local_rotation = trans_self.rotation;
			// The local position is set again only when the parent's rotation changes, which keeps
			// the shadow offset in the same world direction.
			if (local_rotation != rotation_last)
			{
				trans_shadow.localPosition = trans_self.InverseTransformDirection(t_lerp);
				
				rotation_last = local_rotation;
			}
		}

		private static int InverseLerp(int min, int max, int value)
		{
			// Gives (value − min) / (max − min) as a fraction out of 1024. For example, an area of
			// 20000 gives (20000 << 10) / 150000 = 136.
			return (((value - min) << 10) / (max - min));
		}

		private void SetNextFrame()
		{
			if(!is_changed)
				return;
			
			sprite_shadow.spriteName = sprite_parent.spriteName;
			
			int size_width = sprite_parent.width;
			int size_height = sprite_parent.height;

			int depth = sprite_parent.depth - 1;
			if (sprite_shadow.depth != depth) {
				sprite_shadow.depth = depth;
			}
			
			is_changed = false;

			// For example, a width of 200 gives (200 * 921) >> 10 = 179.
			sprite_shadow.SetDimensions((size_width * size_fix) >> 10, (size_height * size_fix) >> 10);

			float t = InverseLerp(size_min, size_max, (sprite_parent.width * sprite_parent.height)) / 1024f;
			// An area of 20000 gives t ≈ 0.133, eased to ≈ 0.348, which makes an offset of about
			// (23.9, −23.9). Vector3.Lerp clamps t, so areas above 150000 stay at offset_max.
			t_lerp = Vector3.Lerp(offset_min, offset_max, Fix(0f, 1f, t));
		}
		
		private void UpdateSprite()
		{
			if (sprite_parent.spriteName != sprite_shadow.spriteName)
			{
				is_changed = true;
			}
			
			if (sprite_parent && sprite_shadow && (sprite_shadow.flip != sprite_parent.flip))
			{
				sprite_shadow.flip = sprite_parent.flip;
			}
		}
	}
}
