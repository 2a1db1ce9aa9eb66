/*
 * Keeps track of every bullet in flight and drives it each frame. Fire takes a bullet from an
 * object pool, places it, gives it either a straight-line move or a move toward where a locked
 * fish is predicted to be, and adds it to bullets_vector_. Update walks that list once per frame:
 * it advances and draws each bullet, asks FishManager for hits, and frees bullets whose status is
 * DESTROY. Explode, GetBullet and FreePlayerBullet find bullets in the same list by id or owner,
 * and freeing a bullet recycles it into the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.tool;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.fish
{
	[System.Serializable]
	public class BulletNormal
	{
		public Bullet[] g_ani_bullet_normal;
	}

	public class BulletManager : MonoBehaviour {
		[SerializeField]
		private FishManager fish_manager = null;
		[SerializeField]
		private Bullet bullet_Pre = null;

		/// <summary>
		/// Live bullets. Every bullet that Fire returns is added here, and only FreeBullet,
		/// FreeAllBullet and the DESTROY path in Update take bullets out again.
		/// </summary>
		private List<Bullet> bullets_vector_;
		public ObjectPool<Bullet> bullet_pool;

		/// <summary>
		/// Set in Awake, so it points at whichever BulletManager woke most recently.
		/// </summary>
		public static BulletManager Instance;

		void Awake()
		{
			Instance = this;
			bullet_pool = new ObjectPool<Bullet>(12, 60, OnCreate, OnActive, OnDeactive, OnDestroyBullet);
			bullets_vector_ = new List<Bullet>();
		}

		/// <summary>
		/// Pool factory: clones the prefab under this manager with its local position at zero and
		/// its scale at one, so a pooled bullet starts at the manager's origin until CreateBullet
		/// moves it.
		/// </summary>
		private Bullet OnCreate()
		{
			GameObject new_bullet = GameObject.Instantiate(bullet_Pre.gameObject) as GameObject;
			new_bullet.transform.parent = this.transform;
			new_bullet.transform.localPosition = (Vector3)Vector2.zero;
			new_bullet.transform.localScale = Vector3.one;
			Bullet bullet = new_bullet.GetComponent<Bullet>();

			return bullet;
		}

		public void OnDestroyBullet(Bullet bullet)
		{
			if (bullet != null) {
				GameObject.Destroy (bullet.gameObject);
			}
		}

		private void OnActive(Bullet bullet)
		{
			bullet.gameObject.SetActive(true);
		}

		private void OnDeactive(Bullet bullet)
		{
			if (bullet != null) {
				bullet.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Recycles every bullet and empties the list before the pool itself is destroyed.
		/// </summary>
		public void OnDestory()
		{
			FreeAllBullet();
			bullet_pool.DestroyPool();
		}
		
		// Update is called once per frame
		void Update () {
			Bullet bullet = null;
			Bullet.Status status;
			List<Bullet>.Enumerator it = bullets_vector_.GetEnumerator();
			List<Bullet> destory_list = new List<Bullet>();
			List<Bullet> ejection_list = new List<Bullet>();
			// Changes to the list are put off until the walk is over: removing an item from a
			// List<T> while its enumerator is running makes the next MoveNext throw.
			while (it.MoveNext())
			{
				bullet = it.Current;
				status = bullet.status();
				if (status == Bullet.Status.DESTROY)
				{
					bullet.FreeBullet();
					destory_list.Add(bullet);
				}
				else
				{
					bullet.BulletUpdate(RealTime.deltaTime);
					Vector2 hit_pos = new Vector2();
					// Only ALIVE bullets are hit-tested. A bullet in any other status except
					// DESTROY still moves and renders, but it cannot hit.
					if (status == Bullet.Status.ALIVE && fish_manager.BulletHitTest(bullet, ref hit_pos)) {
						// Queued only for ShouLijian turrets, when the bullet is not in rage mode
						// and ejection is enabled.
						if (bullet.TurretType == TurretSkin.TurretType.ShouLijian && !bullet.IsRage() && bullet.EjectionEnabled)
						{
							ejection_list.Add(bullet);
						}
						bullet.Explode(hit_pos);
						bullet.StopBulletAnim();
					}
				}
				bullet.Render();
			}

			// Ejection bullets are created only after the walk has ended.
			foreach (Bullet eBullet in ejection_list) {
				eBullet.CreateEjectionBullet();
			}

			foreach (Bullet dBullet in destory_list) {
				FreeBullet(dBullet);
			}
		}

		/// <summary>
		/// Matching bullets are gathered first and freed afterwards, because FreeBullet removes
		/// items from bullets_vector_.
		/// </summary>
		public void FreePlayerBullet(string player_id)
		{
			Bullet bullet = null;
			List<Bullet>.Enumerator it = bullets_vector_.GetEnumerator();
			List<Bullet> player_bullets = new List<Bullet>();
			while (it.MoveNext())
			{
				bullet = it.Current;
				if(bullet.player_id == player_id)
				{
					player_bullets.Add(bullet);
				}
			}
			foreach(Bullet player_bullet in player_bullets)
			{
				FreeBullet(player_bullet);
			}
		}

		public void Render () 
		{
			Bullet bullet = null;
			List<Bullet>.Enumerator it = bullets_vector_.GetEnumerator();
			while (it.MoveNext())
			{
				bullet = it.Current;
				bullet.Render();
			}

		}
		/// <summary>
		/// Returns the bullet to the pool even if it is not tracked. It returns true only when the
		/// bullet was in bullets_vector_ and has been removed from it.
		/// </summary>
		public bool FreeBullet(Bullet bullet){
			bullet_pool.Recycle(bullet);
			if (bullets_vector_.Contains(bullet)) 
			{
				bullets_vector_.Remove(bullet);
				return true;
			}
			return false;
		}
		public void FreeAllBullet(){
			bullet_pool.RecycleAll();
			bullets_vector_.Clear();
		}

		/// <summary>
		/// Linear search that returns the first bullet whose id matches, or null if none matches.
		/// </summary>
		public Bullet GetBullet(string bullet_id)
		{
			Bullet bullet = null;
			List<Bullet>.Enumerator it = bullets_vector_.GetEnumerator();
			while (it.MoveNext()) 
			{
				bullet = it.Current;
				if(bullet.bullet_id() == bullet_id)
				{
					return bullet;
				}
			}
			return null;
		}

		//服务器收到子弹爆炸
		public void Explode(string bullet_id)
		{
			Bullet bullet = null;
			List<Bullet>.Enumerator it = bullets_vector_.GetEnumerator();
			while (it.MoveNext()) 
			{
				bullet = it.Current;
				if(bullet.bullet_id() == bullet_id)
				{
					// Only the first bullet with this id is looked at. If it is not ALIVE, nothing
					// happens and the search still stops.
					if(bullet.status() == Bullet.Status.ALIVE)
					{
						bullet.Explode(bullet.position());
					}
					break;
				}
			}
		}

		/// <summary>
		/// Returns null without creating a bullet when firer_view_chair_id is 4 or more. Otherwise
		/// the new bullet is already tracked when it is returned.
		/// </summary>
		public Bullet Fire(Player player, int turret_fire_angle, Vector2 fire_pos, int angle, BulletKind bullet_kind, float bounding_radius, int firer_view_chair_id, float bullet_speed, string lock_fish_id, MyActionInterval action_fish_move, GuideType guide, bool rage = false)
		{
			if (firer_view_chair_id >= 4) {
				return null;
			}
			Bullet bullet = CreateBullet(fire_pos);
            bullet.Init(player, turret_fire_angle, bullet_kind, bounding_radius, firer_view_chair_id, bullet_speed, rage);
			bullet.guide = guide;
			MyActionInterval action_bullet_move = null;
			// Aiming at a locked fish needs both a fish id and the fish's move action. Without
			// them the bullet flies straight along angle.
			if (!string.IsNullOrEmpty(lock_fish_id) && (action_fish_move != null)) {
				Vector2 end_pos = action_fish_move.position();
				float time = BulletMoveDuration(fire_pos, end_pos, bullet_speed);
				// Predicts where the fish will be after the time the bullet would take to reach
				// the fish's current spot. action_fish_move must be an ActionFishMove, or the cast
				// throws.
				Vector2 new_end_pos = ((ActionFishMove)action_fish_move).FishMoveTo(time);
				// The predicted point is preferred if it lies within 0–1280 by 0–720. If it does
				// not, the fish's current point is used, and if that is off the area too, the lock
				// is dropped.
				if ((new_end_pos.x >= 0) && (new_end_pos.x <= 1280) && (new_end_pos.y >= 0) && (new_end_pos.y <= 720)) {
					ActionFunc action_pos = new ActionFunc(bullet.CancelLock);
					action_pos.set_position(new_end_pos);
					action_pos.set_angle(angle);
					// Pairs a move-to toward the target with a function action bound to
					// bullet.CancelLock, set to the same end point and angle.
					action_bullet_move = new ActionSequence(new ActionBulletMoveTo(fire_pos, new_end_pos, angle, bullet_speed), action_pos, 0);
				} else if ((end_pos.x >= 0) && (end_pos.x <= 1280) && (end_pos.y >= 0) && (end_pos.y <= 720)) {
					ActionFunc action_pos = new ActionFunc(bullet.CancelLock);
					action_pos.set_position(end_pos);
					action_pos.set_angle(angle);
					action_bullet_move = new ActionSequence(new ActionBulletMoveTo(fire_pos, end_pos, angle, bullet_speed), action_pos, 0);
				} else {
					// Clearing the id here means set_lock_fish_id below stores an empty lock.
					lock_fish_id = string.Empty;
					action_bullet_move = new ActionBulletMove(fire_pos, angle, bullet_speed);
				}

				bullet.set_lock_fish_id(lock_fish_id);
			} else {
				action_bullet_move = new ActionBulletMove(fire_pos, angle, bullet_speed);
			}

			bullet.set_action_bullet_move(action_bullet_move);

			bullets_vector_.Add(bullet);

			return bullet;
		}

		/// <summary>
		/// fire_pos is converted with MyMath.ConvertToUI before it becomes the bullet's local
		/// position under this manager.
		/// </summary>
		Bullet CreateBullet(Vector2 fire_pos)
		{
			Bullet bullet = bullet_pool.Spawn();

			Vector3 v3_pos=MyMath.ConvertToUI(fire_pos);
			bullet.transform.localPosition = v3_pos;
			bullet.transform.localScale = Vector3.one;

			return bullet;
		}

		/// <summary>
		/// Straight-line distance divided by speed. For example, from (0,0) to (300,400) at speed
		/// 500 the result is 500 / 500 = 1.
		/// </summary>
		private float BulletMoveDuration(Vector2 start, Vector2 end, float bullet_speed) {
			Vector2 dis = end - start;
			float sqrt = Mathf.Sqrt(dis.x * dis.x + dis.y * dis.y);
			return sqrt/bullet_speed;
		}
	}
}
