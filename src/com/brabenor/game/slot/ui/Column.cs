/*
 * Slot reel column holding its tiles array, exposed through GetTiles. Init records the column
 * index.
 */
using UnityEngine;

namespace com.brabenor.game.slot.ui
{
    public class Column : MonoBehaviour
    {
        public Tile[] tiles;

        int index;
        public Tile[] GetTiles
        {
            get { return tiles; }
        }
        /// <param name="index">列下标</param>
        /// <param name="tiles">列中的图塔</param>
        /// <param name="fun">转动停止时的回调</param>
        public void Init(int index, Tile[] tiles, System.Action fun)
        {
            this.index = index;
        }
  
    }
}
