/*
 * Pairs a callback with arguments fixed at construction; Call hands it the box plus those
 * arguments and skips a null callback.
 */
using UnityEngine;

namespace  com.brabenor.ui
{
		public class CallbackSingle
		{
				//内部函数
				public delegate void Fun(MessageBox box, object[] objs);
	
				Fun fun;
				object[] ps;
				internal void Call(MessageBox box){
						if(fun!=null){
								fun(box,ps);
						}
				}
	

				public CallbackSingle(Fun fun,params object[] objs){
						this.fun=fun;
						this.ps = objs;
				}
		}
}
