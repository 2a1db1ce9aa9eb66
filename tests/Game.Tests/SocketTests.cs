/*
 * Tests the SocketThread client's framing and SocketListener's dispatch by connecting a real
 * SocketThread to a TcpListener over loopback and writing raw bytes from the server end.
 * Loopback's constructor must finish the connect and header check before a test sends anything.
 * Pump then runs engine frames so that received payloads land in frames, and Dispose destroys the
 * socket before stopping the listener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using com.brabenor.socket;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A SocketThread connected over loopback (no SSL, as the inspector's use_ssl=false) to a raw server stream.
	sealed class Loopback : IDisposable
	{
		public readonly SocketThread socket;
		public readonly NetworkStream server;
		public readonly List<byte[]> frames = new List<byte[]>();
		/// <summary>
		/// Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
		/// SetIP points the client at it.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

		public Loopback()
		{
			listener.Start();
			socket = new GameObject("socket").AddComponent<SocketThread>();
			// use_ssl is private, so reflection switches it off before the component's first frame
			// runs.
			typeof(SocketThread).GetField("use_ssl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(socket, false);
			EngineHost.RunFrame();
			socket.RegistListener(frames.Add);
			socket.RegistConnect(e => { });
			socket.SetIP("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, Encoding.ASCII.GetBytes("IGJS"));
			socket.StartConnect();
			// AcceptTcpClient blocks until StartConnect reaches the listener. The read timeout
			// makes a missing header fail after 5 s instead of hanging the test.
			server = listener.AcceptTcpClient().GetStream();
			server.ReadTimeout = 5000;
			var head = new byte[4];
			server.ReadExactly(head);
			Assert.Equal("IGJS", Encoding.ASCII.GetString(head));
		}

		public void Send(params byte[] bytes) { server.Write(bytes); server.Flush(); }

		/// <summary>
		/// Length goes high byte first, so 300 gives 0x01 0x2C followed by 300 fill bytes.
		/// </summary>
		public static byte[] Frame(int length, byte fill)
		{
			var f = new byte[length + 2];
			f[0] = (byte)(length >> 8);
			f[1] = (byte)length;
			for (int i = 2; i < f.Length; i++) f[i] = fill;
			return f;
		}

		// Runs player frames until count frames arrived (or 5 s passed).
		public void Pump(int count)
		{
			var clock = Stopwatch.StartNew();
			while (frames.Count < count && clock.ElapsedMilliseconds < 5000) { EngineHost.RunFrame(); Thread.Sleep(5); }
			// The extra wait and frame pick up any frame that arrives after count is reached, so
			// tests can assert that nothing extra came.
			Thread.Sleep(50);
			EngineHost.RunFrame();
		}

		public void Dispose()
		{
			socket.OnDestroy();
			UnityEngine.Object.DestroyImmediate(socket.gameObject);
			listener.Stop();
		}
	}

	public class SocketFrameTests
	{
		[Fact]
		public void LengthPrefixIsBigEndian()
		{
			using var lo = new Loopback();
			int[] lengths = { 5, 128, 300, 32768 };
			// Each payload is filled with its index plus one so it can be matched to its length;
			// 32768 sets the top bit of the high length byte.
			for (int i = 0; i < lengths.Length; i++) lo.Send(Loopback.Frame(lengths[i], (byte)(i + 1)));
			lo.Pump(lengths.Length);
			Assert.Equal(lengths, lo.frames.ConvertAll(f => f.Length));
			for (int i = 0; i < lengths.Length; i++) Assert.All(lo.frames[i], b => Assert.Equal(i + 1, b));
			Assert.Equal(SocketEvent.Connect_Sucess, lo.socket.GetLastEvent());
		}

		[Fact]
		public void FrameSplitOverTwoReadsArrivesWhole()
		{
			using var lo = new Loopback();
			byte[] frame = { 0, 10, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
			// The two-byte header is split across sends, with pauses so the client most likely
			// sees three separate reads.
			lo.Send(frame[0]);
			Thread.Sleep(100);
			lo.Send(frame[1], frame[2], frame[3], frame[4], frame[5]);
			Thread.Sleep(100);
			lo.Send(frame[6..]);
			lo.Pump(1);
			Assert.Single(lo.frames);
			Assert.Equal(frame[2..], lo.frames[0]);
		}

		[Fact]
		public void OverLongFrameIsRefused()
		{
			using var lo = new Loopback();
			// 0x80 0x01 announces 32769 bytes, one more than the largest frame accepted above, and
			// no payload follows; only the next three-byte frame may come through.
			lo.Send(0x80, 0x01);
			lo.Send(Loopback.Frame(3, 7));
			lo.Pump(1);
			Assert.Equal(new[] { new byte[] { 7, 7, 7 } }, lo.frames);
		}
	}

	public class SocketListenerTests
	{
		class FirstByteIsCmd : ISocketLisenterProcess
		{
			public object[] Parse(byte[] data, ref int cmd) { cmd = data[0]; return new object[] { data }; }
		}

		[Fact]
		public void OnceHandlerRunsOnceOthersEveryTime()
		{
			using var lo = new Loopback();
			var listener = new SocketListener(lo.socket, new FirstByteIsCmd());
			var calls = new List<string>();
			// Expected order: the every-time handler runs before the once handler on the first cmd
			// 7, only it runs on the second, and cmd 9 has no handler and adds nothing.
			listener.Regist(7, o => calls.Add("once"), true);
			listener.Regist(7, o => calls.Add("always"));
			listener.Regist(8, o => calls.Add("other:" + ((byte[])o[0]).Length));
			lo.Send(0, 1, 7);
			lo.Send(0, 1, 7);
			lo.Send(0, 2, 8, 0);
			lo.Send(0, 1, 9);
			lo.Pump(4);
			Assert.Equal(new[] { "always", "once", "always", "other:2" }, calls);
		}
	}
}
