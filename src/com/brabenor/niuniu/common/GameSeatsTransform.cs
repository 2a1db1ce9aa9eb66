/*
 * Holds the scene transforms for the seat slots, the seatless spot, the banker and the local
 * player.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common
{
    public class GameSeatsTransform
    {
        public Transform[] seatsTrans;
        public Transform noneSeat;
        public Transform banker;
        public Transform self;
    }
}
