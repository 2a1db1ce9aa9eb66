/*
 * Holds the placement data for one arrow guide and applies it to the arrow and its optional label.
 * ArrowGuideUIView fills in the text at runtime and passes each ArrowGuideData to InitData, which
 * reparents, labels, positions and rotates the arrow.
 */
using UnityEngine;
using System;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.fish.ui
{
	[Serializable]
	public class ArrowGuideData
	{
		public ArrowGuideType type; 
		/// <summary>
		/// Not serialized; ArrowGuideUIView fills it at runtime from a text lookup keyed by the
		/// type name.
		/// </summary>
		[NonSerialized]
		public string text; 
		public Vector3 local_position;
		public Vector3 local_eulerAngles;
		public bool show_text;
		public bool show_close_collider;
		public bool labal_angle;
		public Transform parent;

	}

	public class ArrowGuide : UIViewM
	{
		[SerializeField]
		private UILabel label;
		private ArrowGuideData data;
		public HideAuideCallBack hide_calback;
		public void InitData(ArrowGuideData data)
		{
			this.data=data;
			// Reparenting comes first, so the local position and angles set below are relative to
			// the new parent.
			if(data.parent)
			{
				transform.parent=data.parent;
			}
			SetGuideText(data.text);
			LabelActive(data.show_text);
			LocalPostion(data.local_position);
			LocalEulerAngles(data.local_eulerAngles);
			// With labal_angle set, the label gets the same local angles as the arrow itself.
			if( data.labal_angle )
				SetLocalEulerAngles(data.local_eulerAngles);

		}

		public void SetGameobjectsLayer(int layer)
		{
			gameObject.layer=layer;
			Transform[] tr=GetComponentsInChildren<Transform>();
			foreach(var t in tr)
			{
				t.gameObject.layer=layer;
			}
		}

		public void LocalPostion(Vector3 vect3)
		{
			transform.localPosition=vect3;
		}

		public void Postion(Vector3 vect3)
		{
			transform.position=vect3;
		}

		public void MoveCallBack(Vector3 vect3,bool hide)
		{
			// The hide callback gets the guide type only when hide is true and both data and the
			// callback exist; the move happens in every case.
			if(hide&&data!=null&&hide_calback!=null)
			{
				hide_calback(data.type);
			}
			LocalPostion(vect3);
		}

		public ArrowGuideData GetData()
		{
			return data;
		}

		private void LocalEulerAngles(Vector3 vect3)
		{
			transform.localEulerAngles=vect3;
		}

		/// <summary>
		/// Reads data.type, so InitData must have run first.
		/// </summary>
		public ArrowGuideType GuideType{
			get
			{
				return data.type;
			}
		}

		private void SetLocalEulerAngles(Vector3 vect3)
		{
			if (label)  label.transform.localEulerAngles=vect3;
		}
		
		private void SetGuideText(string text)
		{
			if ( label ) label.text = text;
		}

		private void LabelActive(bool show_text)
		{
			if ( label ) label.gameObject.SetActive( show_text );
		}
		
	}
}
