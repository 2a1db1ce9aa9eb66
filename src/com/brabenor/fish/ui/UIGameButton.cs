/*
 * Drives one selectable game button: clicks report its serialized type through the click callback,
 * drags forward their delta, and the lock state lives in its BoxCollider2D. LockButton tints and
 * disables the button, SetChildrensActive shows extra child objects and restarts a blink tween,
 * and SetChildrenColor tints every listed sprite.
 */
using UnityEngine;
using System;
using com.brabenor.ui;

namespace com.brabenor.fish.ui
{
		public class UIGameButton : MonoBehaviour
		{
	
				private Action<Vector2> fun_drag;
				private Action<UISelectGameButtonView.SelectType> fun_click;
				[SerializeField]
				private UISprite lock_spr;
				[SerializeField]private Animation anim;
				[SerializeField]private  TweenAlpha blink;
				[SerializeField]  private UISelectGameButtonView.SelectType type;
				[SerializeField]  private GameObject[] show_gos;
				[SerializeField] UISprite[] col_sprs;
				[SerializeField]  private UISprite race_label;
				void Awake(){
						if(anim==null){
								anim = GetComponent<Animation>();
						}

						// Assigning onClick replaces any handler already set on this object's
						// listener.
						UIEventListener.Get(this.gameObject).onClick=ButtonClick;
				}

				public void RegistDragFun(Action<Vector2> fun_drag){
						this.fun_drag = fun_drag;
				}

				public void RegistClickFun(Action<UISelectGameButtonView.SelectType>  fun_click){
						this.fun_click=fun_click;
				}
		
				public void LockSpriteActive(bool active){
						if(lock_spr){
				
								lock_spr.gameObject.SetActive(active);
						}
				}
		
				/// <summary>
				/// Locking tints the first col_sprs entry and race_label with selectColor, disables
				/// the collider so the button takes no clicks and shows lock_spr; unlocking
				/// restores white and re-enables the collider. Both need col_sprs non-empty,
				/// lock_spr, race_label and a BoxCollider2D present.
				/// </summary>
				public void LockButton(bool active,Color selectColor){
						if(!active){
								col_sprs[0].color=Color.white;
								this.race_label.color = Color.white;
								this.gameObject.GetComponent<BoxCollider2D>().enabled=true;
								lock_spr.gameObject.SetActive(false);
						}
						else{
								col_sprs[0].color=selectColor;
								this.gameObject.GetComponent<BoxCollider2D>().enabled=false;
								lock_spr.gameObject.SetActive(true);
								this.race_label.color = selectColor;
						}
				}
		
				/// <summary>
				/// Reports unlock state from the collider that LockButton toggles.
				/// </summary>
				public bool getBuutonIsUnlock(){
						return this.gameObject.GetComponent<BoxCollider2D>().enabled;
				}

				public void SetRaceLabel(string spite_name){
						race_label.spriteName = spite_name;
				}

				public void PlayAnim(){
						if(anim){
						}
				}

				public void Stop(){
						if(anim){
						}
				}

				/// <summary>
				/// NGUI sends OnDrag to this object with the drag delta, which is forwarded only
				/// when a drag callback is registered.
				/// </summary>
				void OnDrag(Vector2 delta){
						if(fun_drag!=null){
								fun_drag(delta);
						}
				}
				public  UISelectGameButtonView.SelectType ID{
						get{
								return type;
						}
				}

				void ButtonClick(GameObject go){
						if(fun_click!=null){
								fun_click(type);
						} 
				}
				
				public void SetChildrensActive(bool active){
		
						if(show_gos!=null){
								foreach(GameObject go  in show_gos){
										if(go){
												go.SetActive(active);
										}
					
								}
						}

						// Enabling restarts the blink tween from its start; blink must be
						// assigned.
						if(active){
								blink.enabled=true;
								blink.ResetToBeginning();
						}else{
								blink.enabled=false;
						}
				}

				public void SetChildrenColor(Color col){
						if(col_sprs!=null){
								foreach(UISprite  spr in col_sprs){
										if(spr!=null){
												spr.color=col;
										}
								}
						}
				}
		}
}
