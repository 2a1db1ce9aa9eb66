/*
 * Applies one tint, size, name, animation or flip setting to every live UISprite in item_fishs,
 * alongside the fish kind; each method does nothing when the array is null.
 */
using System;
using System.Collections.Generic;
using com.brabenor.config;
using UnityEngine;

namespace com.brabenor.game.fish
{
	[Serializable]
	public class ItemFishData
	{
		public bool	is_item;
		public com.brabenor.cmd_fish.FishKind kind;
		public UISprite[] item_fishs;
		public int add_depth;

		public ItemFishData() {}
		
		public void SetItemFishsColor(Color col)
		{
			if (item_fishs != null) {
				foreach (var item in item_fishs) {
					// Unity's bool conversion also skips sprites whose objects were destroyed.
					if (item) {
						item.color = col;
					}
				}
			}
		}

		public void SetSprite(FishConfig fish_config, List<string> sprite_names)
		{
			if (item_fishs != null) {
				foreach (var item in item_fishs) {
					if (item) {
						item.width = fish_config.width;
						item.height = fish_config.height;
						item.gameObject.name = kind.ToString();
						var sa = item.GetComponent<UISpriteAnimationExtend>();
						if (sa) {
							sa.framesPerSecond = fish_config.fps;
							// Without a positive fps or a name list, the existing frame names
							// stay, though fps is still written above.
							if (sprite_names != null && fish_config.fps > 0) {
								sa.mSpriteNames = sprite_names;
							}
						}
					}
				}
			}
		}

		public void SetFlip(UIBasicSprite.Flip flip)
		{
			if (item_fishs != null) {
				foreach (var item in item_fishs) {
					if (item && item.flip != flip) {
						item.flip = flip;
					}
				}
			}
		}
	}
}
