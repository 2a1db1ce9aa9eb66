/*
 * Defines reward slots that show a prize name and a picture downloaded from a URL, and a panel
 * that fills three of those slots from a mode's match info. RewardUIView.Show clears every slot,
 * then fills slots 0 to 2 from rewards at positions 1 to 3. Each Reward_pic assignment starts its
 * own download coroutine on that slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.fish.ui
{
		public class RewardItem : MonoBehaviour
		{
				[SerializeField]
				private UITexture reward_pic;
				string url;
				public string Reward_pic {
						get {
								return url;
						}
						set {
								// The URL is stored at once, while the texture arrives later and
								// only if the download succeeds; a failed download is logged and
								// the current texture stays.
								StartCoroutine (DownloadImage (value, obj => {
										reward_pic.mainTexture = obj.texture;
								}));
								url = value;
						}
				}


				[SerializeField]
				private UILabel reward_label;
				public string Reward_label {
						get {
								return reward_label.text;
						}
						set {
								reward_label.text = value;
						}
				}

				void Start ()
				{
				}

				public void SetRewardItemInfo (Texture reward_pic, string reward_label)
				{
						// Sets the texture and label directly; passing null and an empty string
						// clears the slot.
						this.reward_pic.mainTexture = reward_pic;
						this.reward_label.text = reward_label;
				}

				//协成，下载图片
				public IEnumerator DownloadImage (string url, Action<WWW> callBack)
				{
						WWW www = new WWW (url);
						yield return www;
						if (www.error != null) {
								Debug.LogError (www.error);
						} else if (callBack != null) {
								callBack (www);
						}
				}
		}

		[Serializable]
		public class RewardUIView : UIViewM
		{
				[SerializeField]
				private RewardItem[] reward_lists;
				private GameInfo.Mode game_mode;
				Dictionary<GameInfo.Mode, RewardItem[]> dic_mode_reward = new Dictionary<GameInfo.Mode, RewardItem[]> ();

				void Start ()
				{
				}

				public void SetGameMode (GameInfo.Mode game_mode)
				{
						this.game_mode = game_mode;
				}

				public void SetRewardList (GameInfo.Mode game_mode, RewardItem[] reward_lists)
				{
						// The mode is stored even when the array is null or empty; in that case
						// the map is left unchanged.
						this.game_mode = game_mode;
						if (reward_lists != null && reward_lists.Length > 0) {
								this.reward_lists = reward_lists;
								if (dic_mode_reward.ContainsKey (game_mode)) {
										dic_mode_reward.Remove (game_mode);
										dic_mode_reward.Add (game_mode, reward_lists);
								} else {
										dic_mode_reward.Add (game_mode, reward_lists);
								}
						}
				}

				public RewardItem[] GetRewardList (GameInfo.Mode game_mode)
				{
						return dic_mode_reward [game_mode];
				}

				public override void Show ()
				{
						base.Show ();
						// Uses the mode set last by SetGameMode or SetRewardList, which must be a
						// key of the match info map.
						List<MatchInfo.Reward> rewards = MenuUIManager.GetMatchInfo () [game_mode].rewards;
						if (rewards != null) {
								// Slots a mode with fewer positions leaves unset are cleared of the last mode's prize.
								foreach (RewardItem slot in reward_lists) {
										slot.SetRewardItemInfo (null, string.Empty);
								}
								// Entries at positions other than 1 to 3 are not shown.
								foreach (MatchInfo.Reward item in rewards) {
										if (item.award_position == 1) {
												reward_lists [0].Reward_label = item.award_name;
												reward_lists [0].Reward_pic = item.url_pic;
										}
										if (item.award_position == 2) {
												reward_lists [1].Reward_label = item.award_name;
												reward_lists [1].Reward_pic = item.url_pic;
										}
										if (item.award_position == 3) {
												reward_lists [2].Reward_label = item.award_name;
												reward_lists [2].Reward_pic = item.url_pic;
										}
								}
								SetRewardList (game_mode, reward_lists);
						}
						
				}
		}
}
