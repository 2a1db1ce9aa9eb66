/*
 * Feeds turret skill data into TurretSkillUpUIView and routes its events to the parent
 * TurretManagerUIController. Closing hides the view and notifies the parent. A level-up click
 * passes the row index to the parent's ProcessBuy. Row i shows turrets[i], so row indices and data
 * indices match.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
	public class TurretSkillUpUIController : com.brabenor.ui.UIControllerM<
	TurretSkillUpUIView, UICommonality>
	{
		TurretSkillUpUIView.Event evt;
        TurretManagerUIController controller_turret;


        public TurretSkillUpUIController(TurretSkillUpUIView ui_view, TurretManagerUIController controller_turret, UICommonality manager)
			: base(ui_view,manager)
		{
            this.controller_turret = controller_turret;
            ui_view.SetEventDelegate<TurretSkillUpUIView.Event>(OnUIEvent);
		}

		private void OnUIEvent(TurretSkillUpUIView.Event evt, params object[] objs)
		{
			switch(evt)
			{
			case TurretSkillUpUIView.Event.Close:
					{
						Hide();
                        controller_turret.OnChildClose();
					}
				break;
			case TurretSkillUpUIView.Event.Skill_Up:
					{
						// The first argument is unboxed as an int, so the view must raise Skill_Up
						// with the row index.
						int index = (int)objs[0];
                        controller_turret.ProcessBuy(index);
					}
				break;
			}
		}

        internal void ShowSkillUp(TurretManagerUIController.DataTurret[] turrets)
        {
			UpdateSkill(turrets);
			GetView().ShowSkillUp();
        }
        public void UpdateSkill(TurretManagerUIController.DataTurret[] turrets)
        {
			for (int i = 0; i < turrets.Length; i++)
			{
				UpdateSkill(i,turrets[i]);
			}
        }

        public void UpdateSkill(int index, TurretManagerUIController.DataTurret turret)
        {
            // Stays null for an unlocked turret that is not full, which makes the row show its
            // level-up button.
            string turret_info = null;

            IComminalityRequest request = GetManager().GetRequest();
            IUIUtil util = GetManager().GetUIUtil();
			if (turret.level == 0)
			{
				// Level 0 means locked: the unlock text is formatted with the turret's name.
				string unlock = util.GetText("Turret_Unlock");
				turret_info = string.Format(unlock, turret.turret_name);
				
			}
			else if (turret.IsLevelFull())
			{
				turret_info = util.GetText("Turret_Level_Full");
			}
			// {0} is the per-level percentage and {1} the total for the current level. For
			// example, skill_param 0.05 at level 3 gives 5 and 15.
			string desc = string.Format(turret.skill_desc_orn, turret.skill_param * 100f,turret.skill_param * 100f * turret.level);
			

			// The price text is built for every row, even rows that will hide it.
			string price_info = string.Format(util.GetText("Turret_Skill_Up"), turret.GetPrice());
            GetView().UpdateSkillInfo(index, turret.level,turret.spname_skill,turret.skill_title, desc, price_info, turret_info);
        }

        internal void PlayLevelUp(int curr_select)
        {
            // Plays the level-up sound, then the highlight tween on the chosen row.
            GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal, 31, false);
            GetView().PlayLevelUp(curr_select);
        }
    }
}
