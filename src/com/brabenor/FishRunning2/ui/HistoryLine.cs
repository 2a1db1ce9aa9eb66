/*
 * One row of the history display with four sprites, each tied to one bet id. SetLineData shows the
 * row and gives the sprite whose id matches the given bet the "zd-33" image, and every other
 * sprite the "zd-34" image. On first use, the four ids are taken from the first four keys of
 * FishRunningConfig's bet dictionary, so the config must already be loaded.
 */
using UnityEngine;
using com.brabenor.FishRunning2.config;
using com.brabenor.ui;

namespace com.brabenor.FishRunning2.ui
{
    public class HistoryLine : UIViewM
    {
        [SerializeField]
        private UISprite fish1;

        [SerializeField]
        private UISprite fish2;

        [SerializeField]
        private UISprite fish3;

        [SerializeField]
        private UISprite tip;

        private string fish1_id;
        private string fish2_id;
        private string fish3_id;
        private string tip_id;

        internal void SetLineData(BetData data)
        {
            // Null data, which GetBetData returns for an unknown id, leaves the row unchanged and
            // hidden if it was hidden.
            if (data == null)
            {
                return;
            }
            Show();
            LineDataTest();
            if(data.id.Equals(fish1_id))
            {
                SetUISprite(fish1, true);
            }
            else
            {
                SetUISprite(fish1, false);
            }
            if(data.id.Equals(fish2_id))
            {
                SetUISprite(fish2, true);
            }
            else
            {
                SetUISprite(fish2, false);
            }
            if(data.id.Equals(fish3_id))
            {
                SetUISprite(fish3, true);
            }
            else
            {
                SetUISprite(fish3, false);
            }
            if(data.id.Equals(tip_id))
            {
                SetUISprite(tip, true);
            }
            else
            {
                SetUISprite(tip, false);
            }
        }

        private void LineDataTest()
        {
            // Runs only while fish1_id is empty, so after the first fill the ids are not
            // refreshed, even if the config is reloaded.
            if(string.IsNullOrEmpty(fish1_id))
            {
                // Keys are taken in the dictionary's enumeration order, and keys after the fourth
                // are ignored. With fewer than four keys the remaining ids stay null.
                // data.id.Equals(null) is false, so each such sprite always gets "zd-34".
                foreach (var item in FishRunningConfig.GetBetDatas())
                {
                    if (string.IsNullOrEmpty(fish1_id))
                    {
                        fish1_id = item.Key;
                    }
                    else if (string.IsNullOrEmpty(fish2_id))
                    {
                        fish2_id = item.Key;
                    }
                    else if (string.IsNullOrEmpty(fish3_id))
                    {
                        fish3_id = item.Key;
                    }
                    else if (string.IsNullOrEmpty(tip_id))
                    {
                        tip_id = item.Key;
                    }
                }
            }
        }

        private void SetUISprite(UISprite spr,bool win)
        {
            // A sprite left unassigned is skipped.
            if(spr)
            {
                if (win)
                {
                    spr.spriteName = "zd-33";
                }
                else
                {
                    spr.spriteName = "zd-34";
                }
            }
        }
    }
}
