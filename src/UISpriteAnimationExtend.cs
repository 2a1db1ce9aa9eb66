using System.Collections.Generic;

/// <summary>
/// UISpriteAnimation whose frame list can be read and replaced from outside; a list set before
/// Start is kept instead of being rebuilt from namePrefix.
/// </summary>
public class UISpriteAnimationExtend : UISpriteAnimation
{
    public new List<string> mSpriteNames
    {
        get { return base.mSpriteNames; }
        set
        {
            base.mSpriteNames = value ?? new List<string>();
            mIndex = 0;
            mDelta = 0f;
        }
    }

    protected override void Start()
    {
        if (base.mSpriteNames.Count == 0)
            RebuildSpriteList();
    }
}
