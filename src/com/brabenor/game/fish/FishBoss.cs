/*
 * Fish subclass that is set up without config data, and that calls RenderMulriple after the base
 * render only while the fish is ALIVE.
 */
using UnityEngine;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.fish
{
	public class FishBoss : Fish {

		public FishBoss():base() {
		}

		public virtual void Init(FishKind fish_kind, int fish_id, int tag, float bounding_radius, int bounding_count, MyActionInterval action) {
			InitWithoutConfig(fish_kind, fish_id, tag, bounding_radius, bounding_count, action);
		}

		public virtual void FishUpdate(float delta_time) {}

		public override void Render() {
			base.Render();
			Vector2 pos = action_fish_.position();
			if (status_ == Status.ALIVE) {
				RenderMulriple(pos.x, pos.y, action_fish_.angle());
			}
		}

		void RenderMulriple(float x, float y, float rot) {
		}
	}
}
