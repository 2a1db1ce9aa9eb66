/*
 * Dispatches events keyed by an integer to the listeners registered for that key, passing the
 * posted argument array to each one. A listener registered with once set is dropped after its
 * first call. After Destory the dictionary is null, so any later call on the manager throws.
 */
using System.Collections.Generic;
namespace com.brabenor.tool
{
	public class LocalEventManager
	{
		class MethodList
		{
			class Method
			{
				public bool once;
				public EventListener fun;
				public Method(EventListener fun,bool once)
				{
					this.fun=fun;
					this.once=once;
				}
			}

			private List<Method> list;
			public MethodList()
			{
				list=new List<Method>();
			}
			public void Excute(object[] objs)
			{
				// Walks a snapshot backwards; entries removed during Excute are skipped and
				// listeners added during Excute are not in the snapshot, so not called this round.
				Method[] snapshot=list.ToArray();
				// Going backwards means the most recently registered listener runs first.
				for(int i=snapshot.Length-1;i>=0;i--)
				{
					Method m=snapshot[i];
					if(!list.Contains(m))
					{
						continue;
					}
					m.fun(objs);
                    if (m.once)
                    {
                        list.Remove(m);
                        continue;
                    }
                }
			}

			public void Regist(EventListener fun,bool once)
			{
				list.Add(new Method(fun,once));
			}

			/// <summary>
			/// Removes every entry holding this delegate, so a listener registered several times is
			/// removed completely.
			/// </summary>
			public void Remove(EventListener fun)
			{
				for(int i=list.Count-1;i>=0;i--)
				{
					if (list[i].fun==fun)
					{
						list.RemoveAt(i);
					}
				}
			}
		}


		public delegate void EventListener(object[] objs);
		private Dictionary<int,MethodList> dic_recieve;
		public LocalEventManager()
		{

			dic_recieve=new Dictionary<int,MethodList>();
		}

		
		public void Regist(int cmd,EventListener fun,bool once)
		{
			// A list is created on the first registration for a key, and an emptied list stays in
			// the dictionary.
			if(!dic_recieve.ContainsKey(cmd))
			{
				dic_recieve.Add(cmd,new MethodList());
			}
			dic_recieve[cmd].Regist(fun,once);
		}
		
		public void Remove(int cmd,EventListener fun)
		{
			if(dic_recieve.ContainsKey(cmd))
			{
				dic_recieve[cmd].Remove(fun);
			}
		}
		
		public void PostEvent(int evt,params object[] ps)
		{
			// Posting to a key with no registrations does nothing.
			if(dic_recieve.ContainsKey(evt))
			{
				dic_recieve[evt].Excute(ps);
			}

		}
		public void Destory()
		{
			dic_recieve.Clear();
			dic_recieve=null;
		}
	}

}
