using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// One scene-wide manager per type: Awake publishes the component as Instance and runs Init.
    /// </summary>
    public class GlobalManagerMono<T> : MonoBehaviour where T : GlobalManagerMono<T>
    {
        public static T Instance;

        void Awake()
        {
            Instance = (T)this;
            Init();
        }

        protected virtual void Init()
        {
        }
    }
}
