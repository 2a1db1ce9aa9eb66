/*
 * Binds a delegate to an argument array fixed at construction so Call can run it later; a null
 * delegate makes Call do nothing.
 */
using UnityEngine;
namespace com.brabenor.tool
{
	public class Callback
	{
		private Fun fun;
		private object[] ps;


		public delegate void Fun(object[] objs);
	
		public Callback(Fun fun, params object[] objs)
		{
			this.fun = fun;
			ps = objs;
		}

		public void Call()
		{
			if (fun != null)
				fun(ps);
		}
	}
}
