/*
 * Bridges a TCP or SSL connection to Unity's main thread. Two background threads started in Start
 * poll the connection: the read thread pulls length-prefixed frames into queue_recieve, and the
 * send thread writes queue_send entries in order. Each queue is guarded by Monitor on the queue
 * itself. Update counts down the connect timeout, drives the optional ping logic, then drains
 * received frames into evt_listener and queued connection events into evt_connect, so those
 * subscribers run only inside Update. The expected order is SetIP, then StartConnect; OnSocket is
 * called from the client callbacks, the read thread and Update.
 */
using UnityEngine;
using System;  
using System.Threading;
using com.brabenor.tool;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Net.Security;
using System.Net;
using System.IO;
namespace com.brabenor.socket
{
	/*
	 * Socket对接类
	 * 提供了线程安全的读写接口
	 */
	public class SocketThread :MonoBehaviour {
		public const string tag_socket = "Socket";
		public const string tag_socket_lock = "SocketLock";
		/// <summary>
		/// Upper bound for one received payload (32768 bytes). Larger declared lengths are not
		/// read.
		/// </summary>
		private const int Max_Size = 1024 * 32;
		private float connect_clock;
		[SerializeField]
		private float timeout = 5;
		 Thread thread_read;
		Thread thread_send;

		SslTcpClient client;

		Queue<byte[]> queue_recieve;
		Queue<byte[]> queue_send;
		Queue<SocketEvent> queue_event;

		/// <summary>
		/// Written first after each successful connect, before any queued data. ReadMessageOld also
		/// compares the first four bytes of each frame against it.
		/// </summary>
		byte[] HEAD;

		private event FunListener evt_listener;
		public delegate void FunListener(byte[] data);
		public delegate void FunConect(SocketEvent evt);


		private event FunConect evt_connect;
		[SerializeField]
		private bool use_ssl = true;

		private void Start()
		{
			queue_recieve = new Queue<byte[]>();
			queue_event = new Queue<SocketEvent>();
			queue_send = new Queue<byte[]>();
			// Both threads start at once but do nothing until evt_last becomes Connect_Sucess, so
			// SetIP and StartConnect can be called afterwards.
			thread_read = new Thread(RecieveThread);
			thread_send = new Thread(SendThread);
			thread_read.Start();
			thread_send.Start();
		}
	

		SocketSender sender;
		public void SetPing(Action onping , float duration_ping , float duration_pong,float duration_disconnect)
		{
			// Ping tracking runs only after this call. OnSocket clears sender on failures,
			// timeouts and disconnects, so it has to be set again for each new connection.
			sender = new SocketSender(this , onping , duration_ping , duration_pong ,duration_disconnect);
		}

		/// <summary>
		/// Keeps the heartbeat timing. When nothing has been sent for duration_ping seconds, it
		/// calls on_ping and waits for a pong. While waiting, it pings again every duration_pong
		/// seconds and raises Ping_Interupt once duration_disconnect seconds have passed since the
		/// last send or receive.
		/// </summary>
		private class SocketSender
		{
			private float time_last_message;
			private Action on_ping;
			private float duration_ping;
			private float duration_pong;
			private float time_ping;
			private bool wait_for_pong;
			private float duration_disconnect;
			private float time_last_send;
			private float time_last_recieve;
			private SocketThread socket;

			public SocketSender(SocketThread socket , Action ping, float duration_ping , float duration_pong , float duration_disconnect)
			{
				this.time_last_message = Time.realtimeSinceStartup;
				this.time_last_send = time_last_message;
				this.time_last_recieve = time_last_message;
				this.on_ping = ping;
				this.socket = socket;
				this.duration_ping = duration_ping;
				this.duration_pong = duration_pong;
				this.duration_disconnect = duration_disconnect;
			}

			public void Update(float step)
			{
				// Uses Time.realtimeSinceStartup so that time scaling does not affect the
				// heartbeat.
				float time = Time.realtimeSinceStartup;
				if (wait_for_pong)
				{
					// For example, with duration_disconnect 10 and last activity at t=100, every
					// call after t=110 raises Ping_Interupt again, because OnSocket does not clear
					// sender for that event.
					if (time - time_last_message > duration_disconnect)
					{
						socket.OnSocket(SocketEvent.Ping_Interupt);
					}

					if (time - time_ping > duration_pong)
					{
						on_ping();
						time_ping = time;
					}
					
				}
				else if (time - time_last_send > duration_ping)
				{
					on_ping();
					time_last_send = time;
					wait_for_pong = true;
					time_ping = time;
				}
			}

			public void SendData()
			{
				// Sending counts as activity and postpones the next ping by duration_ping.
				time_last_message = Time.realtimeSinceStartup;
				time_last_send = time_last_message;
			}

			public void OnPong()
			{
				wait_for_pong = false;
				time_last_message = Time.realtimeSinceStartup;
				time_last_recieve = time_last_message;
			}
		}

		public void SetIP(string ip, int port , byte[] HEAD)
		{
			this.HEAD = HEAD;
			// The empty server name makes SslTcpClient authenticate against the ip string itself.
			this.client = new SslTcpClient(ip, port , "" , use_ssl);
		
		}

		//开始连接
		public void StartConnect()
		{
			// Reset on every attempt so that a retry gets the full timeout.
			connect_clock = timeout;
			client.StartConnect(OnSocket);
		}

		private SocketEvent evt_last = SocketEvent.None;


		public void RegistListener(FunListener listener)
		{
			this.evt_listener += listener;
		}

		public void RemoveListener(FunListener listener)
		{
			this.evt_listener -= listener;
		}

		public void RegistConnect(FunConect connect)
		{
			this.evt_connect += connect;
		}

		public void RemoveConnect(FunConect connect)
		{
			this.evt_connect -= connect;
		}


		/// <summary>
		/// Called on connect success, so data queued for or received from an earlier connection is
		/// neither sent nor dispatched on the new one.
		/// </summary>
		private void ClearMessage()
		{
			try
			{
				Monitor.Enter(this.queue_send);
				queue_send.Clear();
			}
			catch (Exception e)
			{
				TestTool.LogWarning(tag_socket_lock, "Clear Message:"+e.Message);
			}
			finally
			{
				Monitor.Exit(this.queue_send);
			}

			try
			{
				Monitor.Enter(this.queue_recieve);
				queue_recieve.Clear();
			}
			catch (Exception e)
			{
				TestTool.LogWarning(tag_socket_lock, "Clear Mesaage:" + e.Message);
			}
			finally
			{
				Monitor.Exit(this.queue_recieve);
			}

		}

		/// <summary>
		/// Static, and applied to each TcpClient created by SslTcpClient.StartConnect.
		/// </summary>
		public static bool Tcp_Nodelay = true;

		private void OnSocket(SocketEvent evt)
		{
			TestTool.Log(tag_socket, "OnConnect:" + evt);
			// On success, both data queues are cleared and HEAD is written directly on the calling
			// thread. The send thread cannot write first, because evt_last is set only after this
			// branch.
			if (evt == SocketEvent.Connect_Sucess)
			{
				ClearMessage();
				SendMessage(HEAD);
			}
			else if (evt == SocketEvent.Connect_Interupt)
			{
				// Failures and timeouts close the TCP client and drop ping tracking. The
				// Disconnect event only drops ping tracking, because DisConnect closes the client
				// itself.
				if (client != null) client.Disconnect();
				sender = null;
			}
			else if (evt == SocketEvent.Connect_Fail)
			{
				if (client != null) client.Disconnect();
				sender = null;
			
			}
			else if (evt == SocketEvent.Disconnect)
			{
				sender = null;
			}
			else if (evt == SocketEvent.Connect_Timeout)
			{

				if (client != null) client.Disconnect();
				sender = null;
			}

			try
			{
				Monitor.Enter(this.queue_event);
				this.queue_event.Enqueue(evt);
			}
			catch (Exception e)
			{
				TestTool.LogWarning(tag_socket_lock, "On Socket Event:" + e.Message);
			}
			finally
			{
				Monitor.Exit(this.queue_event);
			}
			// Set after enqueueing. The read and send threads poll this field to decide whether to
			// touch the stream.
			this.evt_last = evt;
		}

		public void ClearEvent()
		{

			try
			{
				Monitor.Enter(this.queue_event);
				this.queue_event.Clear();
			}
			catch (Exception e)
			{
				TestTool.LogWarning(tag_socket_lock, "Clear Event:" + e.Message);
			}
			finally
			{
				Monitor.Exit(this.queue_event);
			}
		}

		private void RecieveThread()
		{
			while(run)
			{
				try
				{
					// Reads only while connected; otherwise the loop just sleeps 1 ms.
					if (evt_last == SocketEvent.Connect_Sucess )
					{
				
						// Stream.Read blocks until data arrives. A null result means no complete
						// frame was returned or an interruption was reported.
						byte[] buffer = ReadMessage();
						if(buffer!=null)
						{
							TestTool.Log(tag_socket, "Read Data:" + buffer.Length);
							// Zero-length frames are not queued.
							if (buffer.Length > 0)
							{
								try
								{
									Monitor.Enter(this.queue_recieve);
									this.queue_recieve.Enqueue(buffer);
								}
								catch (Exception e)
								{
									TestTool.LogWarning(tag_socket_lock, "Recieve On Thread:" + e.Message);
								}
								finally
								{
									Monitor.Exit(this.queue_recieve);
								}
							}
							
						}
					}
			
				}
				catch(Exception e)
				{
					// Exceptions are logged and the loop continues, so reading is attempted again
					// after 1 ms.
					TestTool.Log(tag_socket, "RecieveThread Exception:"+e.Message +"  "+e.StackTrace);
				}

				Thread.Sleep(1);
			}
		}
		private void Reset(byte[] data)
		{
			for(int i = 0 ; i <  data.Length ; i ++)
			{
				data[i] = 0;
			}
		}

		private byte[] data_head = new byte[4];
		private byte[] data_int = new byte[4];
		private byte[] data_short = new byte[2];

		/// <summary>
		/// Reads one frame: a 2-byte big-endian length followed by that many payload bytes. A
		/// length of zero raises Connect_Interupt. This also happens when the stream ends before
		/// the length arrives, because the length buffer is zeroed first. Lengths over Max_Size
		/// return null without consuming the payload.
		/// </summary>
		public byte[] ReadMessage()
		{
			if(client==null)
			{
				return null;
			}
			if (!client.IsConnected())
			{
				OnSocket(SocketEvent.Connect_Interupt);
				return null;
			}
			Stream ssl = client.GetSteam();
			if(ssl!=null && ssl.CanRead)
			{
				// For example, bytes 0x01 0x2C give size 300. ToInt16 reads them in machine order,
				// and NetworkToHostOrder swaps them back on little-endian hosts.
				ushort size  = ReadUint16(ssl);
				if (size > 0)
				{
					if (size > 0 && size <= Max_Size)
					{
						byte[] buffer = new byte[size];
						this.ReadBlock(buffer, 0, size, ssl);
						return buffer;
					}
					
				}
				else
				{
					OnSocket(SocketEvent.Connect_Interupt);
				}
			}

		
			return null;
		}

		/// <summary>
		/// Zeroes the buffer first, so a short read leaves zeros instead of the previous value. The
		/// cast to ushort keeps lengths from 32768 to 65535 positive.
		/// </summary>
		private ushort ReadUint16(Stream sslStream)
		{
			Reset(data_short);
			ReadBlock(data_short, 0, 2, sslStream);
			short count = System.BitConverter.ToInt16(data_short, 0);
			return (ushort)IPAddress.NetworkToHostOrder(count);
		}
		/// <summary>
		/// Same as ReadUint16, but for a 4-byte big-endian signed integer.
		/// </summary>
		private int ReadInt(Stream sslStream)
		{
			Reset(data_int);
			ReadBlock(data_int, 0, 4, sslStream);
			int count = System.BitConverter.ToInt32(data_int, 0);
			return IPAddress.NetworkToHostOrder(count);
		}

		/// <summary>
		/// Reads a frame laid out as four bytes that must equal HEAD, then a 4-byte big-endian
		/// length, then the payload. A mismatched header raises Connect_Interupt.
		/// </summary>
		public byte[] ReadMessageOld()
		{
			if (!client.IsConnected())
			{
				OnSocket(SocketEvent.Connect_Interupt);
				return null;
			}
			Stream ssl = client.GetSteam();
			Reset(data_head);
			int count = this.ReadBlock(data_head, 0, 4, ssl);
			TestTool.Log(tag_socket, "Read Message b:" + count + "  " + data_head[0] + "  " + data_head[1] + "  " + data_head[2] + "  " + data_head[3]);

			//解析协议头，是否符合协议
			if (data_head[0] == this.HEAD[0] && data_head[1] == this.HEAD[1] && data_head[2] == this.HEAD[2] && data_head[3] == this.HEAD[3])
			{
				Reset(data_int);
				this.ReadBlock(data_int, 0, 4, ssl);
				// Reversing on little-endian hosts turns the big-endian length into host order, as
				// NetworkToHostOrder does.
				if (BitConverter.IsLittleEndian)
				{
					Array.Reverse(data_int);
				}
				int size = BitConverter.ToInt32(data_int, 0);
				if (size > 0 && size <= Max_Size)
				{
					TestTool.Log(tag_socket, "Read Message size:" + size + "  " + data_int[0] + "  " + data_int[1] + "  " + data_int[1] + "  " + data_int[2]);
					byte[] buffer = new byte[size];
					this.ReadBlock(buffer, 0, size, ssl);
					return buffer;
				}
			}
			else
			{
				OnSocket(SocketEvent.Connect_Interupt);
				TestTool.Log(tag_socket, "Invalid Data");
				//解析不到正确协议
			}
			return null;
		}
		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than requested. It stops when count
		/// bytes are in or when Read returns 0 at end of stream, and returns how many bytes were
		/// actually read.
		/// </summary>
		public int ReadBlock(byte[] buffer, int index, int count, Stream ssl)     //读取  
		{
			int p = 0;
			int c;
			do
			{
				c = ssl.Read(buffer, index + p, count - p);
				p += c;
			} while (c > 0 && p < count);

			return p;
		}

		public SocketEvent GetLastEvent()
		{
			return evt_last;
		}

		bool run = true;
		byte[] buffer = new byte[Max_Size];

		//单线程发送
		private void SendThread()
		{
			while (run)
			{
				try
				{
			
					// Peeks, and dequeues only after a successful write. A failed send is
					// therefore tried again on the next pass with the same message still in front,
					// which keeps the order.
					if (evt_last == SocketEvent.Connect_Sucess )
					{
				
						if (queue_send.Count > 0)
						{
						
							byte[] a = queue_send.Peek();
						
							TestTool.Log(tag_socket, "Send On Thread:" + a.Length+"  "+a[0] + "  " + a[1] + "  " + a[2] + "  " + a[3]);
							if (SendMessage(a))
							{
								try
								{
									Monitor.Enter(this.queue_send);
									queue_send.Dequeue();
								}
								catch (Exception e)
								{
									TestTool.LogWarning(tag_socket_lock, "Send On Thread:" + e.Message);
								}
								finally
								{
									Monitor.Exit(this.queue_send);
								}
							}
						}
					
					}


				}
				catch (Exception)
				{
				}
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Writes and flushes the whole message synchronously. Returns false when not connected or
		/// when the write throws, so the message stays queued.
		/// </summary>
		private bool SendMessage(byte[] messsage)
		{
			if (!client.IsConnected())
			{
				return false;
			}
			Stream ssl = client.GetSteam();
			try
			{
				ssl.Write(messsage, 0, messsage.Length);
				ssl.Flush();
				return true;
			}
			catch(Exception e)
			{
				TestTool.Log(tag_socket, "Send Exception:" + e.Message);
			}
			return false;
		}

		/// <summary>
		/// Queues the message for the send thread; nothing is written until evt_last is
		/// Connect_Sucess. The heartbeat timer counts this call as activity.
		/// </summary>
		public void SendData(byte[] data)
		{
			if (this.sender != null) this.sender.SendData();
			try
			{
				Monitor.Enter(this.queue_send);
				queue_send.Enqueue(data);
			}
			catch (Exception e)
			{
				TestTool.LogWarning(tag_socket_lock, "SendData Event:" + e.Message);
			}
			finally
			{
				Monitor.Exit(this.queue_send);
			}
		}

		public void Update()
		{
			// While connecting, unscaled frame time is subtracted from connect_clock. For example,
			// a timeout of 5 at 60 fps expires after about 300 frames; the client is then marked
			// timed out and Connect_Timeout is raised.
			if (client != null && client.is_connecting)
			{
				connect_clock -= Time.unscaledDeltaTime;
				if (connect_clock < 0)
				{
					client.SetTimeOut();
					OnSocket(SocketEvent.Connect_Timeout);
				}
			}
			if(evt_last == SocketEvent.Connect_Sucess)
			{
				//发送ping
				if (sender != null) sender.Update(Time.unscaledDeltaTime);

			}
			// Every received frame counts as a pong and clears the wait state before dispatch.
			while (queue_recieve.Count > 0)
			{
				//分发数据
				if (sender != null) sender.OnPong();
				
				byte[] value = null;
				try
				{
					Monitor.Enter(this.queue_recieve);
					value = queue_recieve.Dequeue();
				}
				catch (Exception e)
				{
					TestTool.LogWarning(tag_socket_lock, "Pop queue_revievet:" + e.Message);
				}
				finally
				{
					Monitor.Exit(this.queue_recieve);
				}
				if (value != null)
				{
					// Listeners receive frames in the order they were read.
					evt_listener(value);
				}
			}
	

			// Events are drained after data, so frames read before a disconnect reach listeners
			// before the disconnect event in the same Update.
			while (queue_event.Count > 0)
			{
				Monitor.Enter(this.queue_event);
				SocketEvent evt = SocketEvent.None;
				try
				{
					evt = queue_event.Dequeue();
				}
				catch (Exception e)
				{
					TestTool.LogWarning(tag_socket_lock, "Pop queue_event:" + e.Message);
				}
				finally
				{
					Monitor.Exit(this.queue_event);
				}

				if (evt != SocketEvent.None)
				{
					// None is the fallback when Dequeue fails, and it is not dispatched.
					evt_connect(evt);
				}
			}
		}

		//转包界面关闭
		public void OnDestroy()
		{
			TestTool.Log(tag_socket, "Socket Close");
			// Lets both thread loops exit after their current pass.
			run = false;
		
			if (client != null) client.Disconnect();
		}

		public void DisConnect()
		{
			// Raises Disconnect before closing, so the event is queued even when no client exists.
			OnSocket(SocketEvent.Disconnect);
			if (client != null)
			{
				client.Disconnect();
			}
		}



		public bool IsConnect()
		{
			// Reflects only the TcpClient state, so it can be true while the SSL handshake is
			// still pending.
			return client != null && client.IsConnected();
		}
	}



}
