/*
 * Fills one row of the skill upgrade list and lays out its labels side by side from their measured
 * widths. It then shows either a level-up button with a price or a plain info text. Init must hand
 * over the owning TurretSkillUpUIView before any click, and a click forwards the row index stored
 * by SetSkill.
 */
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.ui;
using System;

namespace com.brabenor.commonality.inter
{
	[System.Serializable]
	public class TurretSkillInfo : MonoBehaviour 
	{
		[SerializeField]
		UILabel label_nanme;
		
		[SerializeField]
		UISprite sprite_skill;
		
		[SerializeField]
		UILabel label_level;
		
		[SerializeField]
		UILabel label_desc;
		
		[SerializeField]
		GameObject btn_levelup;
		
		[SerializeField]
		UILabel label_price;
		
		[SerializeField]
		UILabel label_info;
		
		[SerializeField]
        UISprite sprite_mask;

        [SerializeField]
        TweenColor tween;

		TurretSkillUpUIView view_skill;
		
		Vector3 pos_name_ori;

        int index;

		void Awake () 
		{
			// Caches the designed name position, so each SetSkill lays out again from the same
			// starting point.
			pos_name_ori = label_nanme.transform.localPosition;
		}
		void Start () 
		{
			UITool.RegistClickFun(btn_levelup,OnLevelupClick);
		}
		
		private void OnLevelupClick(GameObject go)
		{
            view_skill.OnLevelUp(index);
		}

        public void Init(TurretSkillUpUIView view_skill)
        {
            this.view_skill = view_skill;
        }

        public void PlayLevelUp()
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
		
        internal void SetSkill(int index, string spritename,int level, string name, string desc, string price_info, string turret_info)
        {
            this.index = index;
			this.label_nanme.text = name;
			this.sprite_skill.spriteName = spritename;
			this.label_level.text = level.ToString();
			this.label_desc.text = desc;
			
			Bounds b1 = label_level.CalculateBounds();
			Bounds b2 = label_nanme.CalculateBounds();
			
			// The name goes 10 units right of the level text, but never left of its original spot.
			// For example, a level label at x 0 and 30 wide gives 40, so a name designed at 50
			// stays at 50; a width of 60 gives 70, and the name moves to 70.
			Vector3 level_pos = label_level.transform.localPosition + new Vector3(b1.size.x+10F,0,0);
			
			if(level_pos.x>pos_name_ori.x)
			{
				label_nanme.transform.localPosition = new Vector3(level_pos.x,pos_name_ori.y,pos_name_ori.z);
			}
			else
			{
				label_nanme.transform.localPosition = pos_name_ori;
			}
			
			// The price or info text starts right after the name, using the name's width measured
			// after its new text was set.
			Vector3 pos_info = label_nanme.transform.localPosition + new Vector3(b2.size.x,0,0);
			
			// The level-up button and price appear only for a skill above level 0 with no info
			// text. The controller supplies info text for locked and maxed skills.
			if(level>0 && string.IsNullOrEmpty(turret_info))
			{
				btn_levelup.SetActive(true);
				label_price.gameObject.SetActive(true);
				label_info.gameObject.SetActive(false);
				label_price.text = price_info;
				label_price.transform.localPosition = pos_info;
			}
			else
			{
				btn_levelup.SetActive(false);
				label_price.gameObject.SetActive(false);
				label_info.gameObject.SetActive(true);
				label_info.text = turret_info;
				label_info.transform.localPosition = pos_info;
			}
			sprite_mask.gameObject.SetActive(false);
            // The highlight tween stays off until PlayLevelUp restarts it.
            tween.enabled = false;
        }
	}
}
