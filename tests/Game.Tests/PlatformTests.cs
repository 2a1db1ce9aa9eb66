/*
 * Checks the payment order cache file in persistent data. A new `PlatformProcess` writes the
 * version header, and a successful SDK pay appends a row for the order. A second process reads
 * that row back by product index, and `ProcessExsitOver` removes it again.
 */
using System.IO;
using com.brabenor.platform;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformOrderCacheTests
	{
		static PlatformProcess NewProcess()
		{
			// Each call builds a separate process, so later instances only know the order through
			// the file.
			var p = new GameObject("Commonality").AddComponent<PlatformProcess>();
			p.Init(null, null);
			return p;
		}

		[Fact]
		public void OrderCacheWriteReadRemove()
		{
			Setup.WriteResource("Data/config_platform", "Platform=YJ\n");
			string file = Path.Combine(Application.persistentDataPath, "order_cache");
			File.Delete(file);

			PlatformProcess first = NewProcess();
			// A fresh file holds only the version header.
			Assert.Equal("order_cache_version,v1\n", File.ReadAllText(file));
			first.Prepare(7, "coins_6", "Coins", "600 coins", 6f, 1);
			bool? paid = null;
			first.CallSDKPay("ord-1", "", (ok, item, order, receipt, paystr) => paid = ok);
			Assert.True(paid);
			// One row is appended per paid order, carrying the order id, the pay type, the index 7
			// and the pay string.
			Assert.Equal("order_cache_version,v1\nord-1,1,7,,test\n", File.ReadAllText(file));

			PlatformProcess second = NewProcess();
			PayorderCache cached = second.GetExsitOrder(7);
			Assert.Equal("ord-1", cached.order_id);
			Assert.Equal(1, cached.pay_type2);
			Assert.Equal("test", cached.pay_str);
			// Index 8 was never prepared, so there is no cached order for it.
			Assert.Null(second.GetExsitOrder(8));

			second.ProcessExsitOver(cached);
			Assert.Equal("order_cache_version,v1\n", File.ReadAllText(file));
			// After the removal, even a new process reading the file finds nothing for 7.
			Assert.Null(NewProcess().GetExsitOrder(7));
		}
	}
}
