/*
 * One store tab button. SetIndex gives it its index and click callback, and SetButtonState
 * switches it between its normal and selected look. spname_taps holds two sprite names per tab:
 * normal at index*2 and selected at index*2+1, so tab 2 uses entries 4 and 5.
 */
using System;
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
		/// <summary>
		/// 选项卡
		/// </summary>
		public class StoreTap : MonoBehaviour
		{
				[SerializeField]
				private GameObject btn_tap;
				[SerializeField]
				private UISprite sprite_tap;
				[SerializeField]
				private UISprite tapBg;
				[SerializeField]
				private string[] spname_taps;
				
				private int index_tap;
				private Action<int> on_tap;
				
				void Start ()
				{
						UITool.RegistClickFun (btn_tap, OnTapClick);
				}
				
				private void OnTapClick (GameObject go)
				{
						on_tap (index_tap);
				}
				
				public void SetIndex (int index_tap, Action<int> on_tap)
				{
						this.index_tap = index_tap;
						this.on_tap = on_tap;
						
						this.sprite_tap.spriteName = spname_taps [index_tap << 1];
				}
		
				void Update ()
				{
			
				}

				internal void SetButtonState (bool p)
				{
						if (p) {
								sprite_tap.spriteName = spname_taps [(index_tap << 1) + 1];
								
								// A selected tab moves its background left and widens it (x -2,
								// width 123). An unselected tab uses x 10 and width 106.
								tapBg.GetComponent<Transform>().localPosition=new Vector3(-2, 45, 0);
								tapBg.width=123;
								
						} else {
								sprite_tap.spriteName = spname_taps [index_tap << 1];
								
								tapBg.GetComponent<Transform>().localPosition=new Vector3(10, 45, 0);
								tapBg.width=106;
						}
						
						sprite_tap.MakePixelPerfect ();
				}
		}
}
