/*
 * A chat panel whose close button, wired in Start, hides the panel and plays a click sound.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.FishRunning2.config;

namespace com.brabenor.FishRunning2.ui
{
	public class ChatUIVeiw :UIViewM
	{
		[SerializeField]
		private GameObject btn_close;
	
	
		void Start()
		{
			btn_close.RegistClickFun(Close);
		}
		
		void Close(GameObject go)
		{
			Hide();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,40);
			
		}
	}
}
