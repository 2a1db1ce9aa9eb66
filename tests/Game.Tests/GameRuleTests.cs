/*
 * Checks rule code that needs no running game: the JSON round trip of a gift payload, an object
 * pool's create, reuse and cap, timed movement actions, and fixed-point angle maths.
 */
using System.Collections.Generic;
using System.Linq;
using com.brabenor.commonality.protocol;
using com.brabenor.tool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class JsonConvertTests
	{
		[Fact]
		public void GiftReguarApplyRoundTrip()
		{
			var sent = new PayloadGiftReguarApply
			{
				result = true,
				user_money = new PayloadUserMoney { money = 1500, rmb = 3, coupon = 7 },
				reguar_info = new PayloadGiftReguarInfo
				{
					level = 1, next_at = 12.5f, next_money = 300, end = false,
					list = new List<PayloadGiftReguarInfo.Reguar>
					{
						new PayloadGiftReguarInfo.Reguar { time = 60, money = 100 },
						new PayloadGiftReguarInfo.Reguar { time = 120, money = 300 },
					},
				},
			};
			string json = JsonConvert.Serialize(sent);
			Assert.Contains("\"user_money\":{\"money\":1500,\"rmb\":3,\"coupon\":7}", json);
			Assert.Contains("\"list\":[{\"time\":60,\"money\":100},{\"time\":120,\"money\":300}]", json);

			// Nested objects and lists come back with the same values.
			var got = JsonConvert.Deserialize<PayloadGiftReguarApply>(json);
			Assert.Equal((1500, 3, 7), (got.user_money.money, got.user_money.rmb, got.user_money.coupon));
			Assert.Equal((1, 12.5f, 300, false), (got.reguar_info.level, got.reguar_info.next_at, got.reguar_info.next_money, got.reguar_info.end));
			Assert.Equal(new[] { (60, 100), (120, 300) }, got.reguar_info.list.Select(r => (r.time, r.money)));

			var whole = JsonConvert.Deserialize<PayloadGiftReguarInfo>("{\"level\":3,\"list\":[],\"next_at\":30,\"next_money\":0,\"end\":true}");
			Assert.Equal(30f, whole.next_at);
			Assert.Empty(whole.list);
			Assert.True(whole.end);
			// A field missing from the JSON stays null rather than getting an empty object.
			Assert.Null(JsonConvert.Deserialize<PayloadGiftReguarApply>("{\"result\":false}").user_money);
		}
	}

	public class ObjectPoolTests
	{
		[Fact]
		public void SpawnRecycleReuseAndCap()
		{
			var log = new List<string>();
			int made = 0;
			// One object is made and deactivated at once, and at most two idle objects are kept.
			var pool = new ObjectPool<string>(1, 2, () => { made++; log.Add("create o" + made); return "o" + made; },
				o => log.Add("active " + o), o => log.Add("deactive " + o), o => log.Add("destroy " + o));
			Assert.Equal(new[] { "create o1", "deactive o1" }, log);

			log.Clear();
			string a = pool.Spawn(), b = pool.Spawn(), c = pool.Spawn();
			Assert.Equal(new[] { "o1", "o2", "o3" }, new[] { a, b, c });
			// The first spawn reuses the prewarmed o1; the next two must be created.
			Assert.Equal(new[] { "active o1", "create o2", "active o2", "create o3", "active o3" }, log);

			log.Clear();
			pool.Recycle(b);
			pool.RecycleAll();
			// Recycling b, then all, fills the two idle slots with o2 and o1, so o3 is destroyed
			// instead of kept.
			Assert.Equal(new[] { "deactive o2", "deactive o1", "deactive o3", "destroy o3" }, log);

			log.Clear();
			var again = new[] { pool.Spawn(), pool.Spawn() };
			// The two idle objects come back in no fixed order, with no new creation.
			Assert.Equal(new[] { "o1", "o2" }, again.OrderBy(s => s));
			Assert.Equal(3, made);
			pool.DestroyPool();
			Assert.Equal(new[] { "destroy o1", "destroy o2" }, log.Where(l => l.StartsWith("destroy")).OrderBy(s => s));
		}
	}

	public class ActionTests
	{
		[Fact]
		public void MoveToAndSequenceReachTheirEnd()
		{
			var move = new ActionMoveTo(2f, new Vector2(0, 0), new Vector2(100, -50));
			move.Start();
			move.Step(0.5f);
			// 0.5 of 2 s is a quarter of the way to (100, -50).
			Assert.Equal(new Vector2(25, -12.5f), move.position());
			Assert.False(move.IsDone());
			move.Step(1f);
			move.Step(1f);
			// 2.5 s in total passes the 2 s duration, and the position stays at the end point.
			Assert.Equal(new Vector2(100, -50), move.position());
			Assert.True(move.IsDone());

			var seq = new ActionSequence(new ActionMoveTo(1f, Vector2.zero, new Vector2(10, 0)), new ActionMoveBy(1f, new Vector2(10, 0), new Vector2(0, 10)), 0);
			seq.Start();
			seq.Step(0.5f);
			Assert.Equal(new Vector2(5, 0), seq.position());
			seq.Step(0.6f);
			// The first move ends at (10, 0); the 0.1 s over its 1 s is not carried into the
			// move-by.
			Assert.Equal(new Vector2(10, 0), seq.position());
			Assert.False(seq.IsDone());
			seq.Step(0.5f);
			// Half of the 1 s move-by adds (0, 5).
			Assert.Equal(new Vector2(10, 5), seq.position());
			seq.Step(0.5f);
			Assert.Equal(new Vector2(10, 10), seq.position());
			Assert.True(seq.IsDone());
		}
	}

	public class MathFixTests
	{
		[Fact]
		public void FixedPointAngles()
		{
			// 90 degrees is 1440 units, so one degree is 16 and a full turn 5760.
			Assert.Equal(1440, MathFix.DegreesToFix(90));
			foreach (int d in new[] { 0, 30, 90, 181, 359, -45 }) Assert.Equal(d, MathFix.FixToDegrees(MathFix.DegreesToFix(d)));
			Assert.Equal(2880, MathFix.RadiansToFix(Mathf.PI));
			// Converting to a Unity angle flips the sign: 1440 becomes -90.
			Assert.Equal(-90f, MathFix.FixToUnity(1440));
			foreach (int f in new[] { 0, 16, 1440, 5000 }) Assert.Equal(f, MathFix.UnityToFix(MathFix.FixToUnity(f)));

			Assert.Equal(1f, MathFix.Sin(1440), 5);
			Assert.Equal(0f, MathFix.Cos(1440), 5);
			Assert.Equal(-1f, MathFix.Cos(2880), 5);
			Assert.Equal(0.5f, MathFix.Sin(MathFix.DegreesToFix(30)), 5);

			Assert.Equal(1440, MathFix.Angle(0, 1));
			Assert.Equal(4320, MathFix.Angle(0, -1));
			// From (1, 1) to (3, 3) is 45 degrees, 720 units.
			Assert.Equal(720, MathFix.Angle(1, 1, 3, 3));
		}
	}
}
