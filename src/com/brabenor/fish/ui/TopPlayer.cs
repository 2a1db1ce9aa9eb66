/*
 * Holds the name label, avatar sprite and award label for one ranking row.
 */
using System.Web;
using static GameInfo;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class TopPlayer : MonoBehaviour
    {

        public UILabel player_name;
        public UISprite player_pic;
        public UILabel player_award;
    }
}
