using UnityEngine;

/// <summary>
/// The assault rifle's trigger: while held it fires every mf_FireInterval seconds (scaled time)
/// through the RayCastFire_Assault on this object until the magazine is empty.
/// </summary>
public class GenericShooter_Assault : MonoBehaviour
{
    public int mi_MagazineSize = 30;
    public float mf_FireInterval = 0.1f;

    int mi_Bullets;
    bool mb_Firing;
    float mf_NextShot;

    void Awake()
    {
        mi_Bullets = mi_MagazineSize;
    }

    void Start()
    {
        Show_BulletCount();
    }

    void Update()
    {
        if (mf_NextShot > 0)
        {
            mf_NextShot -= Time.deltaTime;
        }
        if (mb_Firing && mf_NextShot <= 0)
        {
            Shoot();
        }
    }

    /// <summary>
    /// Pressing fires at once when the interval since the last shot has passed; releasing stops.
    /// </summary>
    public void CheckFire(bool Fire)
    {
        mb_Firing = Fire;
        if (Fire && mf_NextShot <= 0)
        {
            Shoot();
        }
    }

    public void reload()
    {
        mi_Bullets = mi_MagazineSize;
        Debug.Log("---- Reload :::: " + mi_Bullets);
        Show_BulletCount();
    }

    void Shoot()
    {
        if (mi_Bullets <= 0)
        {
            mb_Firing = false;
            return;
        }
        mi_Bullets--;
        mf_NextShot = mf_FireInterval;
        Show_BulletCount();
        GetComponent<RayCastFire_Assault>().Fire();
    }

    void Show_BulletCount()
    {
        InGameUIHandler._instance.Text_BulletCount.text = mi_Bullets.ToString();
    }
}
