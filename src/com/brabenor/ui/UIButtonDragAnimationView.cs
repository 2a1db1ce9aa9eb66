/*
 * Moves and restyles a button view: it toggles the object's visibility, sets its local x and y,
 * switches its sprite between two configured names, and tweens its position toward an end point.
 */
using UnityEngine;

namespace com.brabenor.ui
{
	public class UIButtonDragAnimationView : MonoBehaviour
	{
		[SerializeField]
		private TweenPosition tween;
		[SerializeField]
		private UISprite sprite;
		[SerializeField]
		private string select_name;
		[SerializeField]
		private string unselect_name;

		public enum Movement
		{
			Left,Right,Up,Down
		}

		// Use this for initialization
		void Start ()
		{
			// Fields left empty in the inspector fall back to components on the same object.
			if(tween==null)
			{
				tween = GetComponent<TweenPosition> ();
			}
			if(sprite==null)
			{
				sprite = GetComponent<UISprite> ();
			}
		}

		void OnDrag(Vector2 delta)
		{
			if(delta.x>0)
			{
			}
			else if(delta.x<0)
			{
			}
			
			if(delta.y>0)
			{
			}
			else if(delta.y<0)
			{
			}
		}

		public void PlayTween(Vector2 start,Vector2 end,float duration,EventDelegate del)
		{
			if(tween!=null)
			{
				// Starting from the current position lets an interrupted move continue from
				// wherever the button is.
				Vector3 place = tween.transform.localPosition;
				tween.from = place;
				tween.SetOnFinished(del);
				
				// Duration scales by remaining over full distance, keeping speed constant: start
				// (0,0), end (10,0), current (5,0), duration 2 gives 1.
				tween.duration = duration * (Vector3.Distance(place,end)/Vector3.Distance(start,end));
				tween.to = end;
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetLocalPosition(Vector2 vect)
		{
			// The z value is read back so depth is kept.
			Vector3 v3=transform.localPosition;
			v3.x = vect.x;
			v3.y = vect.y;
			transform.localPosition = v3;
		}

		public void SelectEffect(bool select)
		{
			if(select)
			{
				sprite.spriteName = select_name;
			}
			else{
				sprite.spriteName = unselect_name;
			}
		}
		
	}
}
