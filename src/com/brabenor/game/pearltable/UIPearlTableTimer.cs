/*
 * Holds the round's countdown label: Init resets it to 00:00, and PearlTableGame writes the mm:ss
 * text each frame through SetTimeLabel.
 */
using UnityEngine;
using com.brabenor.ui;
namespace com.brabenor.game.pearltable
{
    public class UIPearlTableTimer : UIViewM
    {
        [SerializeField]
        private UILabel jackpot_time_label;

        public void Init()
        {
            jackpot_time_label.text = "00:00";
        }

        internal void SetTimeLabel(string str)
        {
            this.jackpot_time_label.text = str;
        }
    }
}
