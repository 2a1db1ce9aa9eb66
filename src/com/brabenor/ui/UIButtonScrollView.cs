/*
 * Lays out drag-animated buttons around a first, selected button and shows at most show_max of
 * them. AddButton adds each view once and recomputes every position, and ResetPosition places
 * views by their order in the list.
 */
using UnityEngine;
using System;
using com.brabenor.ui;
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.ui
{
		public class UIButtonScrollView :  UnityEngine.MonoBehaviour
		{

				private List<UIButtonDragAnimationView>  button_views =new List<UIButtonDragAnimationView>();

				[SerializeField] Movement ment;
				[SerializeField] float duration;
				[SerializeField]  Vector2 Distance;
				[SerializeField]  Vector2 size;
				[SerializeField]  int show_max = 3;
				public  void AddButton(UIButtonDragAnimationView btn_view){
						if(!button_views.Contains(btn_view)){
								button_views.Add(btn_view);
						}
						ResetPosition();
				}
	
				public void  Drag(UIButtonDragAnimationView.Movement move_ment){
						switch(ment){
						case Movement.Horizontal:
								if(move_ment==UIButtonDragAnimationView.Movement.Left){

								}else if(move_ment==UIButtonDragAnimationView.Movement.Right){
					
								}
								break;
						case  Movement.Vertical:
								if(move_ment==UIButtonDragAnimationView.Movement.Up){
					
								}else if(move_ment==UIButtonDragAnimationView.Movement.Down){
				
								}
								break;
						}
				}



				public void PlayTween()
				{
	
				}

				public void  ResetPosition(){
						List<UIButtonDragAnimationView>.Enumerator  pe= button_views.GetEnumerator();
						int num = button_views.Count;
						int index = 0;
						while(pe.MoveNext()){
								UIButtonDragAnimationView  btnView = pe.Current;
								Vector2 pos = Vector2.zero;
								if(btnView!=null){ 
										// index counts only non-null views. Index 0 stays at the
										// origin with the select effect; even indexes move by
										// Distance; odd ones use (-x, +y) when Horizontal and (+x,
										// -y) when Vertical. Example: Distance (100, 20),
										// Horizontal: index 1 at (-100, 20), index 2 at (100, 20),
										// index 3 at (-100, 20).
										if(index==0){
												btnView.SelectEffect(true);
										}else{
												if(index%2==0){
														pos.x+=Distance.x;
														pos.y+=Distance.y;
														btnView.SelectEffect(false);
												}else{
														if(ment==Movement.Horizontal){
																pos.x-=Distance.x;
														}else{
																pos.x+=Distance.x;
														}
									
														if(ment==Movement.Horizontal){
																pos.y+=Distance.y;
														}else{
																pos.y-=Distance.y;
														}
														btnView.SelectEffect(false);
												}
										}

										btnView.SetLocalPosition(pos);
										// Views from index show_max on are hidden; with the
										// default 3, indexes 0 to 2 show.
										if(index>=show_max){
												btnView.Hide();
										}else{
												btnView.Show();
										}
										index++;
								}
					
						}
	
				}
		
				public enum Movement{
						Horizontal,
						Vertical
				}

		}
}
