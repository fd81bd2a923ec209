using UnityEngine;

/// <summary>
/// The sniper's shot: one ray along the main camera's forward. The hit collider's tag picks the
/// shot (Head 0, Brain 1, Heart 2, Lung 3, anything else body 4); vital shots kill outright and
/// their kills are counted for the level-complete rewards.
/// </summary>
public class raycastfire : MonoBehaviour
{
    public static raycastfire _instance;

    public float mf_Damage = 50f;
    public float mf_Range = 1000f;

    public int mi_HeadShots, mi_BrainShots, mi_HeartShots, mi_LungShots;

    void Awake()
    {
        _instance = this;
    }

    public void Fire()
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_BulletMove.Play();
        }

        RaycastHit hit;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, mf_Range))
        {
            DinoBehaviourHandler _dino = hit.collider.GetComponentInParent<DinoBehaviourHandler>();
            if (_dino != null)
            {
                int _shot = Get_ShotType(hit.collider.tag);
                bool _wasAlive = _dino.mf_HealthVal > 0;
                _dino.Activate_BloodProjector(hit);
                // A vital shot takes all the health that is left; a body shot deals the gun's damage.
                _dino.Apply_Damage(_shot < 4 ? _dino.mf_HealthVal : mf_Damage, _shot);
                // Apply_Damage does nothing outside play, so only a real kill is counted.
                if (_wasAlive && _dino.mf_HealthVal <= 0)
                {
                    Count_Kill(_shot);
                }
            }
        }
        // The sound of every shot, hit or miss, alerts the level's dinos.
        LevelInfo._instance.Make_AllDinoAlert();
    }

    int Get_ShotType(string _tag)
    {
        switch (_tag)
        {
            case "Head": return 0;
            case "Brain": return 1;
            case "Heart": return 2;
            case "Lung": return 3;
            default: return 4;
        }
    }

    void Count_Kill(int _shot)
    {
        switch (_shot)
        {
            case 0:
                mi_HeadShots++;
                break;
            case 1:
                mi_BrainShots++;
                break;
            case 2:
                mi_HeartShots++;
                break;
            case 3:
                mi_LungShots++;
                break;
        }
    }
}
