using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Big-catch popup over a seat: shows the money won, in the noble style when the player is
    /// rich, plays its animation and hides at the end.
    /// </summary>
    public class Bomb : MonoBehaviour
    {
        [SerializeField]
        private UIPlayAnimationController ctl;
        [SerializeField]
        private UILabel score_label;
        [SerializeField]
        private GameObject rich_frame;

        public void ShowBomb(int score, bool sound, int e8_rich)
        {
            if (score_label != null)
            {
                score_label.text = score.ToString();
            }
            if (rich_frame != null)
            {
                rich_frame.SetActive(e8_rich > 0);
            }
            if (sound && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.Coin, 0);
            }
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
