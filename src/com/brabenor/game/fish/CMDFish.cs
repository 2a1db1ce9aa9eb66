using UnityEngine;

namespace com.brabenor.cmd_fish
{
    public static class CMDFish
    {
        /// <summary>
        /// Scales from the path files' space to the 1280x720 view; GameConfig sets them.
        /// </summary>
        public static float g_hscale = 1f;
        public static float g_vscale = 1f;
        /// <summary>
        /// Distance from the turret's pivot to its muzzle, along the aim.
        /// </summary>
        public static readonly Vector2 kMuzzleOffset = new Vector2(70f, 70f);
        /// <summary>
        /// Id of a bullet that is never reported, and of a fish the server does not know.
        /// </summary>
        public const string Invalid_ID = "-1";
    }
}
