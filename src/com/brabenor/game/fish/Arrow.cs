using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Arrow pointing at the local player's seat; Play runs its animation once and hides it at
    /// the end.
    /// </summary>
    public class Arrow : MonoBehaviour
    {
        [SerializeField]
        private UIPlayAnimationController ctl;

        public void Play()
        {
            if (ctl != null)
            {
                ctl.SetFinished(Hide);
                ctl.Play(true, false);
            }
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
