using UnityEngine;

/// <summary>
/// Marks a dino's spawn slot. LevelInfo collects these and takes the slot's first child as the dino.
/// </summary>
public class CreateDino : MonoBehaviour
{
}
