using UnityEngine;
using com.brabenor.config;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Turret rank-up effect: shows the new rank's name (noble style when rich) and hides when its
    /// animation ends.
    /// </summary>
    public class MatchInEffect : MonoBehaviour
    {
        [SerializeField]
        private UIPlayAnimationController ctl;
        [SerializeField]
        private UILabel rank_label;
        [SerializeField]
        private GameObject rich_frame;

        public void Init()
        {
            if (ctl != null)
            {
                ctl.SetFinished(Hide);
            }
            Hide();
        }

        public void Play(int e8_rich, int turret_rank)
        {
            if (rank_label != null)
            {
                rank_label.text = GameConfig.GetTurretRankName(turret_rank);
            }
            if (rich_frame != null)
            {
                rich_frame.SetActive(e8_rich > 0);
            }
            gameObject.SetActive(true);
            if (ctl != null)
            {
                ctl.Play(true, false);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
