/*
 * Shows one skill's name, icon and level, and forwards a click on its button as a Skill_Up_Info
 * event on the TurretManagerUIView handed over by SetSkill.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
	[System.Serializable]
	public class TurretSkill : MonoBehaviour 
	{
		[SerializeField]
		UILabel label_nanme;
		
		[SerializeField]
		UISprite sprite_skill;
		
		[SerializeField]
		UILabel label_level;
		
		[SerializeField]
		GameObject go_mask;
		
		[SerializeField]
		GameObject btn;
		
		[SerializeField]
		Color color_level = Color.green;
		
		[SerializeField]
		Color color_name = Color.white;
		
		[SerializeField]
		Color color_disable = new Color(0.5F,0.5F,0.5F);
		
		TurretManagerUIView ui_view;
		void Start () 
		{
			UITool.RegistClickFun(btn,OnClick);
		}
		
		private void OnClick(GameObject go)
		{
			// ui_view is set only by SetSkill, so a click before the first SetSkill has no view to
			// call.
			ui_view.CallEvent(TurretManagerUIView.Event.Skill_Up_Info);
		}

		internal void SetSkill(string name, string spritename, int level, TurretManagerUIView ui_view)
        {
            this.ui_view = ui_view;
			this.label_nanme.text = name;
			this.sprite_skill.spriteName = spritename;
			this.label_level.text = level.ToString();
			// Each refresh hides the mask and restores the name and level colours.
			this.go_mask.SetActive(false);
			this.label_nanme.color = color_name;
			this.label_level.color = color_level;
        }
    }
}
