/*
 * Delegate type that takes a Unity Vector3 and a bool hide flag.
 */
using UnityEngine;

namespace com.brabenor.fish.ui
{
    public delegate void MovePositionCallBack(Vector3 vect,bool hide);
}
