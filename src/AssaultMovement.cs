using UnityEngine;

/// <summary>
/// Moves the assault player to the next wave's position. LevelInfo.NextWave clears mb_Reached and
/// invokes ReachedTarget; dinos are alerted only while mb_Reached is set.
/// </summary>
public class AssaultMovement : MonoBehaviour
{
    public static AssaultMovement _instance;

    public GameObject mg_CurrentPlayer;
    public bool mb_Reached = true;

    void Awake()
    {
        _instance = this;
    }

    public void ReachedTarget()
    {
        Transform _target = LevelInfo._instance.AssaultInfo.m_Waves[LevelInfo._instance._iWavenum].mt_PlayerPos;
        mg_CurrentPlayer.transform.position = _target.position;
        mg_CurrentPlayer.transform.rotation = _target.rotation;
        mb_Reached = true;
        Debug.Log("---- Reached Wave :::: " + LevelInfo._instance._iWavenum);
        InGameUIHandler._instance.mg_PlayArea.Call_TweenIn();
    }
}
