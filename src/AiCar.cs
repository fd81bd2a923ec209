using UnityEngine;

/// <summary>
/// The jeep of a jeep level. LevelInfo sets the stop point of the current wave.
/// </summary>
public class AiCar : MonoBehaviour
{
    public int stopPoint;
}
