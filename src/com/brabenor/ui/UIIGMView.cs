/*
 * Sets up an in-game menu: Init starts with the popup list hidden and registers click handlers for
 * whichever buttons are assigned, and the popup button toggles the list.
 */
using UnityEngine;
using System;
using com.brabenor.ui;

namespace com.brabenor.ui
{
	[System.Serializable]
	public class UIIGMView:UIView
	{
		 Action<int> on_select;
		[SerializeField] GameObject btn_pop;
		[SerializeField] GameObject go_poplist;
		[SerializeField] GameObject btn_leave;
		[SerializeField] GameObject btn_open_fire;
		[SerializeField] GameObject btn_close_fire;
		bool  show_pop;
		public  void Init()
		{
			show_pop=false;
			if(btn_pop!=null)
			{
				UITool.RegistClickFun(btn_pop,OnPopClick);
		 // The flag and the list start in step only when btn_pop is assigned, since the list is
		 // hidden inside this check; each click then flips the flag and applies it.
		 go_poplist.SetActive(show_pop);
			}
			if(btn_leave!=null)
			{
				UITool.RegistClickFun(btn_leave,OnLeaveClick);
			}
			
			if(btn_open_fire!=null)
			{
				UITool.RegistClickFun(btn_open_fire,OnOpenFire);
			}
			if(btn_close_fire!=null)
			{
				UITool.RegistClickFun(btn_close_fire,OnCloseFire);
			}

		}
		
		void OnLeaveClick(GameObject go)
		{
			this.OnQuitGame();
		}
		void OnOpenFire(GameObject go)
		{
			
		}
		void OnCloseFire(GameObject go)
		{
			
		}
		
		void OnPopClick(GameObject go)
		{
			
			show_pop=!show_pop;
	     go_poplist.SetActive(show_pop);
		}
		
////结束游戏

		void OnQuitGame()
		{ 
				
		}
		
	}
}
