/*
 * A single history row. SetLineData always shows the row; with data, it writes the pair as "a -
 * b", the rate as "X" plus the number, and the two fish sprites. With null data, the row is shown
 * with its previous content.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.FishRunning.config;

namespace com.brabenor.FishRunning.ui{
	public class HistoryLine : UIViewM {
		
		[SerializeField]
		UILabel group;
		[SerializeField]
		UILabel rate;
		[SerializeField]
		UISprite fish_1;
		[SerializeField]
		UISprite fish_2;
		
		public HistoryLine(){}
		
		internal void SetLineData (RateData datas)
		{
			Show();
			if(datas == null)return;
			if(group){
				group.text = datas.number_1+ " - " + datas.number_2;
			}
			if(rate){
				rate.text = "X" + datas.rate;
			}
			if(fish_1){
				fish_1.spriteName = datas.fish_name1;
			}
			if(fish_2){
				fish_2.spriteName = datas.fish_name2;
			}
		}
	}
}
