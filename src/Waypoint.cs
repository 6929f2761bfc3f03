using UnityEngine;

/// <summary>
/// A point of the circuit: num is its place in the circuit's order (0..n-1), vel the speed limit near it,
/// velCurbe the steer speed for the bend after it.
/// </summary>
[System.Serializable]
public class Waypoint : MonoBehaviour
{
    public int num;
    public int vel = 20;
    public float velCurbe = 20;
}
