/*
 * Returns the accelerometer vector unchanged; no axis remapping happens here.
 */
using UnityEngine;


public class BF2Util
{
    public static Vector3 GetLandscapeLeftAcc(Vector3 vAcc)
    {
        return vAcc;
    }
}
