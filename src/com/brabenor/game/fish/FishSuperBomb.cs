/*
 * A fish that keeps spinning: Init sets up the base fish and a forever-rotation action, OnUpdate
 * advances that rotation while the fish is alive, and Render puts the transform at the fish's move
 * position in UI space with the rotation's angle on z. Init must run before OnUpdate or Render,
 * because action_rotate_ is only created there.
 */
using UnityEngine;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.fish {
	public class FishSuperBomb : Fish { 
		private ActionRorateRepeatForever action_rotate_;

		public FishSuperBomb():base() {
		}

		public virtual void Init(FishKind fish_kind, int fish_id, int tag, float bounding_radius, int bounding_count, MyActionInterval action) {
			InitWithoutConfig(fish_kind, fish_id, tag, bounding_radius, bounding_count, action);
			// Spins by 1/30 radian per step, starting at angle 0.
			action_rotate_ = new ActionRorateRepeatForever(0, MathFix.RadiansToFix(1f/30));
		}

		public override void OnUpdate(float delta_time) 
		{
			base.OnUpdate(delta_time);
			// Once the fish leaves ALIVE the rotation stops stepping, so a dead bomb is still
			// placed by Render but holds its last spin angle.
			if (status_ == Status.ALIVE) {
				action_rotate_.Step(delta_time);
			}
		}

		public override void Render() 
		{
			base.Render();
			Vector2 pos = action_fish_.position();
			Vector3 pos_v3 = Vector3.zero;
			Vector3 rot_v3 = Vector3.zero;
			// Alive and dead fish are both placed and spun; other states keep the last transform.
			if (status_ == Status.ALIVE) {
				pos_v3 = MyMath.ConvertToUI(pos);
				rot_v3.z = MathFix.FixToUnity(action_rotate_.angle());
				transform.localPosition = pos_v3;
				transform.localEulerAngles = rot_v3;
			} else if (status_ == Status.DEAD) {
				pos_v3 = MyMath.ConvertToUI(pos);
				rot_v3.z = MathFix.FixToUnity(action_rotate_.angle());
				transform.localPosition = pos_v3;
				transform.localEulerAngles = rot_v3;
			}
		}
	}
}
