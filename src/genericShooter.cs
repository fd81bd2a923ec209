using UnityEngine;

/// <summary>
/// The sniper's trigger: one shot per press through the raycastfire on this object.
/// </summary>
public class genericShooter : MonoBehaviour
{
    public void CheckFire(bool Fire)
    {
        if (Fire)
        {
            GetComponent<raycastfire>().Fire();
        }
    }
}
