/*
 * Sets a fixed prompt on the label and wires btn_relie so a click runs the callback passed to
 * RegistRelieBtn, so that method must run before any click.
 */
using UnityEngine;
using System;
using com.brabenor.ui;
using com.brabenor.tool;

[System.Serializable]
public class RelieUIView : UIView {
	[SerializeField]private GameObject btn_relie;
	[SerializeField]private UILabel label;
	private Action fun;
	internal void RegistRelieBtn(Action fun){
		this.fun = fun;
		SetText("点击[4EE142FF]金币框[-]可领取今日的救济金10000金币");
		TestTool.LogWarning("menu_tag", "----------RegistRelieBtn注册--");
		UITool.RegistClickFun(btn_relie,StartReceiveRelie);
	}
	
	/// <summary>
	/// A missing label leaves the text unset instead of failing.
	/// </summary>
	private void SetText(string text){
		if(label){
			label.text=text;
		}
	}
	
	
	void StartReceiveRelie(GameObject obj){
		TestTool.LogWarning("menu_tag", "----------RegistRelieBtn 开始领取--");
		fun();
	}
}
