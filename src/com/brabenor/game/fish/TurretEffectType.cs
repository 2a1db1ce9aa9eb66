/*
 * Turret effect kinds: Photoelectric is 0 and Fire is 1.
 */
namespace com.brabenor.game.fish
{
    public enum TurretEffectType
    {
        Photoelectric,
        Fire,
    }
}
