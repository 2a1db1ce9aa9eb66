/*
 * Shows the backgrounds for a game mode's ordered list of map types, one at a time, and keeps the
 * background music in step with the shown map. Init must run first: it loads the list and shows
 * entry 0. NextGameMap puts the following map on next_texture_ and plays the animation without
 * moving the index. SwitchGameMap moves the index, frees all fish and shows that map on
 * curr_texture_.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.game.fish
{
	public class GameMap:MonoBehaviour
	{
		[SerializeField]
		UITexture curr_texture_;
		[SerializeField]
		UITexture next_texture_;
		[SerializeField]
		Animation anim;
		int current_map_index_ = 0;
		
		List<BackGrourdType> curr_info_ = new List<BackGrourdType>();
		public static GameMap Instance;
		
		public GameMap ()
		{
			
		}

		void Awake ()
		{
			Instance = this;
		}
		
		public void Init (GameInfo.Mode mode)
		{
			curr_info_.Clear ();
			current_map_index_ = 0;
			curr_info_ = new List<BackGrourdType> (GameMapData.GetMapTypes (mode));
			var base_info = GetType (current_map_index_);
            var texture = GameMapData.GetTexture(base_info);
			if (texture) {
				curr_texture_.mainTexture = texture;
			}
            if (GlobalObject.instance)
            {
                GlobalObject.instance.PlayGameBgMusic(base_info);
            }
		}

		
		/// <summary>
		/// Falls back to map1 when the list is empty or the index is past its end, so calls made
		/// before Init still get a map.
		/// </summary>
		BackGrourdType GetType (int index)
		{
			return (curr_info_.Count == 0 || index >= curr_info_.Count) ? BackGrourdType.map1 : curr_info_ [index];
		}
		
		public void NextGameMap ()
		{
			// Wraps to 0 after the last entry; with three maps, index 2 leads to 0.
			int index_next = current_map_index_ + 1;
			if (index_next >= curr_info_.Count)
				index_next = 0;
			var base_info = GetType (index_next);
			var texture = GameMapData.GetTexture(base_info);
			if (texture) {
				next_texture_.mainTexture = texture;
			}
			if (anim != null)
				anim.Play ();
		}
		
		public void SwitchGameMap ()
		{
			int index_next = current_map_index_ + 1;
			if (index_next >= curr_info_.Count)
				index_next = 0;
			current_map_index_ = index_next;
			var base_info = GetType (current_map_index_);
            var texture = GameMapData.GetTexture(base_info);
	        FishManager.Instance.FreeAllFish();

			if (texture) {
				curr_texture_.mainTexture = texture;
			}

            if (GlobalObject.instance)
            {
                GlobalObject.instance.PlayGameBgMusic(base_info);
            }


		}
	}
}
