/*
 * MonoBehaviour whose Start and Update are empty, so it adds no runtime behavior.
 */
using UnityEngine;

namespace com.brabenor.tool
{
    public class LocalCircleTurn : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
