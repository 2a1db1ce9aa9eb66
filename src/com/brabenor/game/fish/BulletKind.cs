namespace com.brabenor.cmd_fish
{
    /// <summary>
    /// Bullet kinds as numbered on the gameconfig Bullet rows.
    /// </summary>
    public enum BulletKind
    {
        BULLET_1_NORMAL = 0,
    }
}
