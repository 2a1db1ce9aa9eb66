/*
 * Publishes the attached Camera through the static Obj field on Awake and turns this behaviour's
 * own updates off.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public static Camera Obj;

    void Awake()
    {
        enabled = false;
        Obj = GetComponent<Camera>();
    }
}
