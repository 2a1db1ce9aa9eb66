/*
 * Turret skin levels: Level0 to Level7 take 0 to 7, then Level100 is fixed at 100.
 */
namespace com.brabenor.commonality
{
    public enum TurretSkinType
    {
        Level0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7,
        Level100 = 100
    }
}
