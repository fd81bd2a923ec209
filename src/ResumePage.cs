using UnityEngine;

/// <summary>
/// Shown when the player's health runs out. It stops the current dinos; its continue button
/// (GameManager.Call_GamePlay) restores health and restarts them.
/// </summary>
public class ResumePage : MonoBehaviour
{
    public static ResumePage instance;

    void Awake()
    {
        instance = this;
    }

    public void Open()
    {
        Debug.Log("---- Resume Page");
        if (StaticVariables.mi_Guntype == 1)
        {
            for (int i = 0; i < LevelInfo._instance.SniperInfo.mlist_Dinos.Count; i++)
            {
                LevelInfo._instance.SniperInfo.mlist_Dinos[i].StopDino();
            }
        }
        else
        {
            for (int i = 0; i < LevelInfo._instance.AssaultInfo.m_Waves[LevelInfo._instance._iWavenum].mlist_Dinos.Count; i++)
            {
                LevelInfo._instance.AssaultInfo.m_Waves[LevelInfo._instance._iWavenum].mlist_Dinos[i].StopDino();
            }
        }
    }
}
