using UnityEngine;

/// <summary>
/// The assault camera's pitch limit. InGameUIHandler widens it to -80 on levels without player
/// control.
/// </summary>
public class CameraControllesAssaults : MonoBehaviour
{
    public float _minYAngle;
}
