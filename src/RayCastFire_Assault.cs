using UnityEngine;

/// <summary>
/// The assault rifle's shot. It fires and counts exactly like raycastfire and is reached through
/// myScript instead of raycastfire._instance.
/// </summary>
public class RayCastFire_Assault : raycastfire
{
    public static RayCastFire_Assault myScript;

    // Replaces raycastfire's Awake, so an assault shooter never takes raycastfire._instance.
    void Awake()
    {
        myScript = this;
    }
}
