/*
 * One row of a ranking list: serialized references to its rank label, highlight background, crown
 * sprite, avatar, name, score and award labels, exposed through properties, plus a helper that
 * chooses the crown.
 */
using UnityEngine;
using com.brabenor.ui;

public class PlayItem : MonoBehaviour
{
    [SerializeField]
    private UILabel play_position;
    [SerializeField]
    private UISprite me_bg;
    [SerializeField]
    private UISprite icon_bg;
    [SerializeField]
    private UISprite player_icon;
    [SerializeField]
    private UILabel player_name;
    [SerializeField]
    private UILabel player_score;
    [SerializeField]
    private UILabel player_award;
    /// <summary>
    /// These properties hand out the label and sprite references themselves, so callers set text
    /// and sprite names on them directly.
    /// </summary>
    public UILabel Play_position
    {
        get { return play_position; }
        set { play_position = value; }
    }
    public UISprite Me_bg
    {
        get { return me_bg; }
        set { me_bg = value; }
    }
    public void SetIconBg(int position)
    {
        // Positions 1 to 3 pick a crown sprite. Any other position disables the crown sprite, and
        // that branch is the only place this method touches its enabled flag.
        if (position == 1)
        {
            icon_bg.spriteName = "crown_first";
        }
        else if (position == 2)
        {
            icon_bg.spriteName = "crown_second";
        }
        else if (position == 3)
        {
            icon_bg.spriteName = "crown_third";
        }
        else
            icon_bg.enabled = false;
    }
    public UISprite Player_icon
    {
        get { return player_icon; }
        set { player_icon = value; }
    }

    public UILabel Player_name
    {
        get { return player_name; }
        set { player_name = value; }
    }

    public UILabel Player_score
    {
        get { return player_score; }
        set { player_score = value; }

    }

    public UILabel Player_award
    {
        get { return player_award; }
        set { player_award = value; }
    }
}
