using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Badge of a turret skill that has just triggered: shows the skill's icon (the sprite named
    /// by its id) and hides when its animation ends.
    /// </summary>
    public class SkillActive : MonoBehaviour
    {
        [SerializeField]
        private UISprite icon;
        [SerializeField]
        private UIPlayAnimationController ctl;

        public void SetSkill(string id)
        {
            if (icon != null)
            {
                icon.spriteName = id;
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
