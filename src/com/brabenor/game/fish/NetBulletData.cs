/*
 * Plain data holder for a networked bullet's id, angle and type.
 */
namespace com.brabenor.game.fish
{
    public class NetBulletData
    {
        public string id;
        public float angle;
        public int type;
    }
}
