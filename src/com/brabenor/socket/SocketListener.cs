/*
 * Routes incoming packets from a SocketThread to handlers keyed by an integer command. The
 * constructor subscribes OnListener to the socket. Each incoming byte array is handed to the
 * ISocketLisenterProcess, which returns the parsed arguments and writes the command id through a
 * ref argument. The MethodList registered for that id then runs its handlers. Handlers registered
 * with once are dropped after their first run, and Destory unsubscribes from the socket and
 * releases the table.
 */
using UnityEngine;	
using System.Collections.Generic;	
using com.brabenor.socket;	
using com.brabenor.tool;	

namespace com.brabenor.socket
{
	public class SocketListener{
		private SocketThread socket;
		/// <summary>
		/// Maps a command id to its handler list. Entries are created on the first Regist for an id
		/// and stay in the table even when their list becomes empty.
		/// </summary>
		private Dictionary<int,MethodList> dic_recieve ;
		private ISocketLisenterProcess process;

		public delegate void Recieve(object[] head);
	
		private class MethodList
		{
			private List<Method> list;
			public MethodList()
			{
				list = new List<Method>();
			}

			public void Excute(object[] objs)
			{
				// Walks backwards so that RemoveAt on a once handler does not shift entries still
				// to be visited. As a result, handlers run newest first: if A then B are
				// registered, B runs before A.
				for (int i = list.Count - 1 ; i >= 0 ; i --)
				{
					var method = list[i];
					if (method.fun != null)
					{
						method.fun(objs);
					}

		
					if (method.once)
					{
						list.RemoveAt(i);
					}		
				}
			}

			public void Regist(Recieve fun, bool once)
			{
				// Null handlers are ignored, so an entry is never created for them.
				if (fun != null)
				{
					list.Add(new Method(fun, once));
				}
			}

			public void Remove(Recieve fun)
			{
				// Removes every entry that matches the delegate, not just the first, so a handler
				// registered twice disappears entirely.
				for (int i = list.Count - 1; i >= 0; i--)
				{
					var method = list[i];
					if ((method.fun == fun))
					{
						list.RemoveAt(i);
					}
				}
			}
			
			private class Method
			{
				public bool once;
				public Recieve fun;
				public Method(Recieve fun ,bool once)
				{
					this.fun = fun;
					this.once = once;
				}
			}
		}


		public SocketListener(SocketThread socket ,ISocketLisenterProcess process)
		{
			dic_recieve = new Dictionary<int,MethodList>();
			TestTool.Log("Socket", "SocketListener:" + socket);
			socket.RegistListener(OnListener);
			this.process = process;
			this.socket = socket;
		}

		public void Regist(int cmd , Recieve fun, bool once=false)
		{
			if (!dic_recieve.ContainsKey(cmd))
			{
				dic_recieve.Add(cmd, new MethodList());
			}
			dic_recieve[cmd].Regist(fun,once);
		}

		public void Remove(int cmd ,Recieve fun)
		{
			if (dic_recieve.ContainsKey(cmd))
			{
				dic_recieve[cmd].Remove(fun);
			}
		}

		private void OnListener(byte[] data)
		{
			// -1 means "no command". If Parse leaves cmd at -1, the packet is not dispatched.
			int cmd = -1;
			object[] head = process.Parse(data , ref cmd);
			if(cmd!=-1)
			{
	            if(dic_recieve.ContainsKey(cmd))
				{
					dic_recieve[cmd].Excute(head);
				}
			}
		}
		
		/// <summary>
		/// After this the socket no longer calls OnListener, and the dictionary is null, so Regist
		/// or Remove would throw.
		/// </summary>
		public void Destory()
		{
			socket.RemoveListener(OnListener);
			this.socket = null;
			this.process = null;
			dic_recieve.Clear();
			dic_recieve = null;
		}
	}
}
