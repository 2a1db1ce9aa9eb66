/*
 * Holds one player's display and money data. The constructor sets empty or zero defaults with
 * avatar "0", and ResumeInfo copies every field from another instance, doing nothing when given
 * null.
 */
using System;
using com.brabenor.FishRunning2.ui;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.FishRunning2.config;
using com.brabenor.FishRunning;
using com.brabenor.FishRunning.config;

namespace com.brabenor.FishRunning2
{
	[System.Serializable]
	public class FaccGamePlayerInfo
	{
		public string nickname;

		public string avatar;

		public int money;
		
		public int rmb;

		public bool banker; //是否是庄家

		public FaccGamePlayerInfo(bool banker)
		{
			this.banker = banker;
			this.nickname = string.Empty;
			this.avatar = "0";
			this.money = 0;
			this.rmb = 0;
		}

		public void ResumeInfo(FaccGamePlayerInfo info)
		{
			if (info != null)
			{
				this.banker = info.banker;
				this.nickname = info.nickname;
				this.avatar = info.avatar;
				this.money = info.money;
				this.rmb = info.rmb;
			}
		}
	}
}
