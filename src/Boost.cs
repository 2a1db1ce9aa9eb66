/*
 * Loading screen: Start reads the tip texts, zeroes the bar, sets a tip and starts loading the
 * boost_name scene asynchronously, while Update fills the bar and moves the fish.
 */
using System.Collections;
using com.brabenor.fish;
using System.Collections.Generic;
using UnityEngine;

public class Boost : MonoBehaviour
{

	[SerializeField]
	private string boost_name;

	[SerializeField]
	private UISprite bar;

	[SerializeField]
	private UILabel lable_tip;

	[SerializeField]
	private float speed = 0.012f;

	[SerializeField]
	private LoadingPropmt.ProgressFish progress_fish;

	private bool boosted;

	private AsyncOperation async;

	void Start()
	{
		Screen.fullScreen = false;
		LoadingPropmt.ReadText();
		progress_fish.Init();
		if (bar)
		{
			bar.fillAmount = 0;
		}

		SetPormpt();

		StartCoroutine(loadScene());
	}

	void Update()
	{

		// The fill runs on a fixed step, not on load progress: at 0.012 per frame the bar is full
		// after 84 frames.
		if (bar && bar.fillAmount < 1f)
		{
			bar.fillAmount += speed;
			progress_fish.SetUISpritePosition(bar.fillAmount);
		}
	}

	IEnumerator loadScene()
	{
		yield return new WaitForEndOfFrame();
		async = Application.LoadLevelAsync(boost_name);
		yield return async;
	}
	
	public void SetPormpt()
	{
		if (lable_tip)
		{
			lable_tip.text = LoadingPropmt.GetPormptText("TIPS_", 0, 18);
		}
	}
}
