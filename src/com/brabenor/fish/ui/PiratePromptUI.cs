/*
 * Shows a prompt panel and starts its animation unless one is already playing.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.fish.ui
{
    public class PiratePromptUI : UIViewM
    {
        [SerializeField]
        UIPlayAnimationController ctl;

        public void ShowUI()
        {
            Show();
            if (!ctl.Playing())
            {
                ctl.Play(true);
            }
        }
    }

}
