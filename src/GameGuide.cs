/*
 * Hides the loading overlay; on any key it loads the game scene, tells the Android side to enter
 * game mode and sets the in-game flag.
 */
using com.brabenor.ui;
using UnityEngine;

public class GameGuide : MonoBehaviour
{
	void Start()
	{	
		GlobalUI.instance.com.HideLoading();
	}
	void Update()
	{
		if (Input.anyKeyDown)
		{
			Application.LoadLevel(GlobalObject.instance.GetGameInfo.GetSecenName());
			
			AndroidJavaClass bridgeClass = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
			bridgeClass.CallStatic("changeToGameMode",1);
			GameUIManager.isInGame = true;
		}
	}
}
