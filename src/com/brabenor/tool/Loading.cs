/*
 * Runs a load sequence as a coroutine. An optional begin coroutine runs first, then an
 * asynchronous scene load by name, then an optional end coroutine, each awaited before the next
 * starts. The state field tracks the current phase.
 */
using System.Collections;
using UnityEngine;
namespace com.brabenor.tool
{
    public class Loading : MonoBehaviour
    {
		public delegate IEnumerator OnLoadFun();

		private enum State
		{
			Begin,
			Begin_Over,
			Loading_Scene,
			Loading_Scene_Over,
			End,
			End_Over,
		}

		private State state=State.Begin;
		private AsyncOperation async=null;
		public IEnumerator LoadCoroutine(string level,OnLoadFun begin,OnLoadFun end)
		{
			if (begin!=null)
			{
				state=State.Begin;
				yield return StartCoroutine(begin());
				state=State.Begin_Over;
			}

			// A null or empty name skips the scene load but still runs the end step.
			if (level!=null&&level!="")
			{
				state=State.Loading_Scene;
				async=Application.LoadLevelAsync(level);
				yield return async;
				state=State.Loading_Scene_Over;
			}

			// Clearing this makes LoadingProgress return -1 once the scene load has finished.
			async=null;
			if (end!=null)
			{
				state=State.End;
				yield return StartCoroutine(end());
				state=State.End_Over;
			}
		}

		public void Load(string level,OnLoadFun begin=null,OnLoadFun end=null)
		{
			StartCoroutine(LoadCoroutine(level,begin,end));
		}

        /// <summary>
        /// Lets callers run extra coroutines on this component and wait on the returned handle.
        /// </summary>
        public YieldInstruction AddToLoading(IEnumerator em)
        {
            return StartCoroutine(em);
        }

        public float LoadingProgress()
        {
            if (async != null)
            {
                return async.progress;
            }

            return -1;
        }
    }
}
