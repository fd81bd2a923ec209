/*
 * Drives one level of play. At start it sets the skybox and fog, shows the current level's
 * objective and starts the theme music. Later, Set_InitialProperties spawns the player prefab for
 * the chosen weapon type at the level's spawn point and wires up the UI, minimap and tutorials.
 * m_GameState is the shared phase that moves between Objective, GamePlay, LF and Resume, and each
 * change is handed to InGameUIHandler.Show_UIObj as a coroutine. Per-level lists are indexed with
 * StaticVariables.mi_CurrentLevel - 1, so levels are numbered from 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Holoville.HOTween;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Current phase. Call_LF and Call_Resume act only while it is GamePlay or Pause, and
    /// HealthChecker drains health only during GamePlay.
    /// </summary>
    public e_GameState m_GameState;
    /// <summary>
    /// Static handle set in Awake, restored in OnEnable and cleared in OnDisable, so it is null
    /// while this component is disabled.
    /// </summary>
    public static GameManager _instance;
    public enum e_GameState
    {
        None                ,
        Objective           ,
        GamePlay            ,
        Pause               ,
        LC                  ,
        LF                  ,
        Revive              ,
        Resume
    }
    public GameObject mg_Environment;
    public GameObject mg_Forest;
    public GameObject mg_Desrt;
    [Header ("Level Pos ")]
    public List<Transform> mt_LevelPos;

    [Header ("Objectives")]
    public List <GameObject> mlist_LevelObjectives;

    [Header("Extra ")]
    public int mi_SelectedGun;
    /// <summary>
    /// True when the assault player was spawned. CheckFire uses it to pick the shooter component
    /// and the tutorial hint.
    /// </summary>
    public bool Is_Assault;

    public GameObject mg_BtnReload;
    public GameObject mg_BtnXRay;

    

    public LevelInfo scr_LevelInfo;
    public GameObject mg_MiniMap;
    public GameObject mg_PlayerIns;
    public GameObject mg_Shooter;
    public GraphicRaycaster _Raycaster;
    public EventSystem _Eventsystemref;
    public Virtualjoystick scr_Joystick;
    public bool mb_XRayOn;

    public bool _isSniperLevel;

    [Header ("========== Render Settings ============")]
    public Material mat_Forest;
    public Material mat_Desert;
    public Material mat_Rainy;
    /// <summary>
    /// Optional per-level skybox overrides for forest levels, indexed by level minus one; a null
    /// entry keeps mat_Forest. When an entry is set, fogColors is read at the same index, so both
    /// arrays need a slot for each level.
    /// </summary>
    public Material[] newSkyBoxMats;
    public Color[] fogColors;
    public Color clr_ForestFog;
    public Color clr_DesertFog;
    public Color clr_RainFog;

    [Header("============= UI REGION ==============")]
    public GameObject mg_CanvasInGame;
    
    [SerializeField]
    bool isJeepType;
    public GameObject _playerControl;
    private void Awake()
    {
        // Awake sets the handle unconditionally and runs before any Start, so other scripts' Start
        // methods can read it.
        _instance = this;
        mg_Environment.SetActive(true);
    }

    void OnEnable ()
    {
        if (_instance == null)
            _instance = this;
    }

    void OnDisable()
    {
        if (_instance)
            _instance = null;
    }
    
	void Start ()
    {
        // Sets render settings and the objective screen; the player is not spawned here but later
        // through Set_InitialProperties.
        Show_Objective();
        // AudioListener.volume takes 0 to 1, so the stored sound setting acts as the master
        // volume.
        AudioListener.volume = StaticVariables.iSoundStatus; 
        if (Sound_Manager._instance)
        {
            // Every sound is stopped before a theme is chosen. The lists are checked in the order
            // forest, desert, snow, so a level in several lists plays only the first match, and a
            // level in none plays no theme.
            Sound_Manager._instance.Stop_AllSounds();

            if (StaticVariables._iForestLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                Sound_Manager._instance.Sound_ForestTheme.Play();
            }
            else if (StaticVariables._iDesertLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                Sound_Manager._instance.Sound_DesertTheme.Play();
            }
            else if (StaticVariables._iSnowLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                Sound_Manager._instance.Sound_Snow.Play();
            }
           
        }
        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.InGame, 1, 0);
        }

    }



    public void Show_Objective()
    {
        Check_Envi();
        m_GameState = e_GameState.Objective;
        // Level 1 maps to index 0, so a level above the list count throws here.
        mlist_LevelObjectives[StaticVariables.mi_CurrentLevel - 1].SetActive(true);
        // Show_UIObj is an iterator, so it only runs when started as a coroutine.
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(m_GameState, 0.001f));
    }
    void Check_Envi()
    {
        
        // Render settings change only in scenes whose name contains "Forest_19"; other scenes keep
        // their own skybox and fog.
        if (SceneManager.GetActiveScene().name.Contains("Forest_19"))
        {
            // Rainy forest levels get the rain skybox and fog. Other levels get forest settings
            // plus an optional override: for example, a non-rainy level 4 with newSkyBoxMats[3]
            // set uses that material and fogColors[3].
            if (StaticVariables._iForestLevels.Contains(StaticVariables.mi_CurrentLevel) && StaticVariables._iRainyLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                //Checks for rainy levels
                RenderSettings.skybox = mat_Rainy;
                RenderSettings.fog = true;
                RenderSettings.fogColor = clr_RainFog;
            }
            else
            {

                RenderSettings.fogColor = clr_ForestFog;
                RenderSettings.fog = true;
                RenderSettings.skybox = mat_Forest;
                if (newSkyBoxMats[StaticVariables.mi_CurrentLevel - 1] != null)
                {
                    RenderSettings.skybox = newSkyBoxMats[StaticVariables.mi_CurrentLevel - 1];
                    RenderSettings.fogColor = fogColors[StaticVariables.mi_CurrentLevel - 1];
                }
            }
            //Checks for Desert levels
            if (StaticVariables._iDesertLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                RenderSettings.skybox = mat_Desert;
                RenderSettings.fogColor = clr_DesertFog;
            }
        }
    }
    public void Disable_Objective()
    {
        for (int i = 0; i < mlist_LevelObjectives.Count; i++)
        {
            mlist_LevelObjectives[i].SetActive(false);
        }
    }

    /// <summary>
    /// Spawns and wires the player. It needs LevelManager, InGameUIHandler and MapCanvasController
    /// instances in the scene. mi_Guntype 1 means sniper, and any other value means assault.
    /// </summary>
    public void Set_InitialProperties()
    {
        if (Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_PlayBG.GetComponent<AudioSource>().Play();
        }
        if (StaticVariables.mi_Guntype == 1)
        {
            //Sniper
            mi_SelectedGun = StaticVariables.mi_Selected_Sniper;
            Debug.Log("----- Selected Sniper :::: " + mi_SelectedGun);
            // LevelInfo comes from the current level's object, and its isJeepEnable decides
            // whether the player rides on the level's AI car.
            scr_LevelInfo = LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponent<LevelInfo>();
            isJeepType = scr_LevelInfo.isJeepEnable;
            _isSniperLevel = true;
            // The prefab is loaded by name; for example, mi_SelectedGun 2 loads "SniperPlayer_2"
            // from Resources at the level's spawn transform.
            mg_PlayerIns = Instantiate(Resources.Load("SniperPlayer_" + mi_SelectedGun), mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.position, mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.rotation) as GameObject;
            if (isJeepType)
            {
                // On a jeep level the camera is lowered one unit, and the player is parented to
                // the level's RCC_AICarController and placed two units above it, so it moves with
                // the car.
                mg_PlayerIns.GetComponentInChildren<Camera>().transform.localPosition = Vector3.up * -1f;
                mg_PlayerIns.transform.SetParent(LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponentInChildren<RCC_AICarController>().transform);
                mg_PlayerIns.transform.localPosition = Vector3.up * 2f;

            }
            // The shooter is found by a fixed path, the first child five levels deep, so the
            // prefab hierarchy must keep that shape.
            mg_Shooter = mg_PlayerIns.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;

            scr_LevelInfo.AssignPlayer();
            Is_Assault = false;
            mg_BtnReload.SetActive(false);
            mg_MiniMap.SetActive(true);
            // The minimap follows Camera.main, which is read after the player has been spawned.
            MapCanvasController.Instance.playerTransform = Camera.main.transform;
            if (StaticVariables.mi_CurrentLevel == 1)
            {
                InGameUIHandler._instance.Show_Tuto(0, true);
            }
            // The x-ray tutorial appears on level 5 only when the selected sniper index is 2 or
            // higher.
            if (StaticVariables.mi_CurrentLevel == 5 && StaticVariables.mi_Selected_Sniper >= 2)
            {
                Debug.Log("---- XRAY");
                InGameUIHandler._instance.mg_XRayTuto.SetActive(true);
            }
        }
        else
        {
            //Assault
            _isSniperLevel = false;
            mi_SelectedGun = StaticVariables.mi_Selected_Assault;
            scr_LevelInfo = LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponent<LevelInfo>();
            isJeepType = scr_LevelInfo.isJeepEnable;
            mg_PlayerIns = Instantiate(Resources.Load("AssaultPlayer_" + mi_SelectedGun), mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.position, mt_LevelPos[StaticVariables.mi_CurrentLevel - 1].transform.rotation) as GameObject;
            if (isJeepType)
            {
                mg_PlayerIns.GetComponentInChildren<Camera>().transform.localPosition = Vector3.up * -1f;
                mg_PlayerIns.transform.SetParent(LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponentInChildren<RCC_AICarController>().transform);
                mg_PlayerIns.transform.localPosition = Vector3.up * 2f;
                // An assault player on a jeep gets a CharacterController 5 units tall; off the
                // jeep, its camera is raised five units instead.
                mg_PlayerIns.GetComponentInChildren<CharacterController>().height = 5f;
            }
            else
            {
                mg_PlayerIns.GetComponentInChildren<playercontroller>().mycamera.localPosition = Vector3.up*5f;
            }
            mg_Shooter = mg_PlayerIns.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
            Is_Assault = true;
            scr_LevelInfo.AssignPlayer();
            // Tells AssaultMovement which object to move.
            AssaultMovement._instance.mg_CurrentPlayer = mg_PlayerIns.gameObject;
            mg_BtnReload.SetActive (true);
            mg_MiniMap.SetActive(true);
            MapCanvasController.Instance.playerTransform = Camera.main.transform;
            if (StaticVariables.mi_CurrentLevel == 2)
            {
                InGameUIHandler._instance.Show_Tuto(1, true);
            }
        }
        // Set for both weapon types, so every player prefab must contain a playercontroller.
        _playerControl = mg_PlayerIns.GetComponentInChildren<playercontroller>().gameObject;
        //Check for Scope of XRay
        if (scr_LevelInfo.SniperInfo.mb_XRayMode)
        {
            if (StaticVariables.mi_Selected_Sniper >= 2) //Check for Sniper types
            {
                mg_BtnXRay.SetActive(true);
            }
        }
        else
        {
            mg_BtnXRay.SetActive(false);
        }
        // Invoke finds the method by its name string after one second, so the string must match
        // Check_MovementInfo.
        Invoke("Check_MovementInfo", 1);
    }

    /// <summary>
    /// Puts the spawned player back on the level car with the same offsets used at spawn, then sets
    /// the controller height to 2 for sniper and 5 for assault.
    /// </summary>
    public void ResetPlayerInCar()
    {
            mg_PlayerIns.GetComponentInChildren<Camera>().transform.localPosition = Vector3.up * -1f;
            mg_PlayerIns.transform.SetParent(LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponentInChildren<RCC_AICarController>().transform);
            mg_PlayerIns.transform.localPosition = Vector3.up * 2f;
        if (StaticVariables.mi_Guntype == 1)
        {
            mg_PlayerIns.GetComponentInChildren<CharacterController>().height = 2f;
        }
        else
        {
            mg_PlayerIns.GetComponentInChildren<CharacterController>().height = 5f;
        }
    }
    void Check_MovementInfo()
    {
        // Fires only on level 3 while the tutorial flag is 0. A time scale of 0 freezes scaled
        // time until something else restores it.
        if (StaticVariables.mi_CurrentLevel == 3 && StaticVariables._iMovementTuto == 0)
        {
            InGameUIHandler._instance.Show_MovementTuto(true);
            Time.timeScale = 0;           
        }
    }

    /// <summary>
    /// On each fire input, the weapon type's tutorial hint is closed if showing, then the flag is
    /// passed to that type's shooter.
    /// </summary>
    public void CheckFire(bool Fire)
    {
        if (Is_Assault)
        {
            if (InGameUIHandler._instance.mg_Tuto[1].activeInHierarchy)
            {
                InGameUIHandler._instance.Show_Tuto(1, false);
            }
            mg_Shooter.GetComponent<GenericShooter_Assault>().CheckFire(Fire);
        }
        else
        {
            if (InGameUIHandler._instance.mg_Tuto[0].activeInHierarchy)
            {
                InGameUIHandler._instance.Show_Tuto(0, false);
            }
            mg_Shooter.GetComponent<genericShooter>().CheckFire(Fire);
        }
    }
    public void Call_AssaultReload()
    {
        // Meant for assault only, because mg_Shooter must carry GenericShooter_Assault.
        mg_Shooter.GetComponent<GenericShooter_Assault>().reload();
    }

    public void Call_LF()
    {
        Debug.Log("----LF");
        // The loss screen opens only from GamePlay or Pause. Repeated calls, such as
        // HealthChecker's on each physics step, therefore show it only once.
        if (m_GameState != e_GameState.GamePlay && m_GameState != e_GameState.Pause){return;}
        m_GameState = e_GameState.LF;
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(e_GameState.LF, 1));
    }
    public void Call_Resume()
    {
        Debug.Log("----resume");
        if (m_GameState != e_GameState.GamePlay && m_GameState != e_GameState.Pause){return;}
        // Same guard as Call_LF.
        m_GameState = e_GameState.Resume;
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(e_GameState.Resume, 1));
    }
    /// <summary>
    /// Starts or restarts play. It restores health to 100 and hides the scratch overlay. On sniper
    /// levels it starts every dino in the level list, while on assault levels it starts only the
    /// current wave's dinos, chosen by _iWavenum. Only then is the state set to GamePlay.
    /// </summary>
    public void Call_GamePlay()
    {
        Debug.Log("----Call_GamePlay");
        InGameUIHandler._instance.Hide_Scratch();
        playercontroller._instance._fCurrentHealth = 100f;
        InGameUIHandler._instance.Update_PlayerHealth(100);
        if (StaticVariables.mi_Guntype == 1)
        {
            for (int i = 0; i < LevelInfo._instance.SniperInfo.mlist_Dinos.Count; i++)
            {
                LevelInfo._instance.SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().StartDino();
            }
        }
        else
        {
            for (int i = 0; i < LevelInfo._instance.AssaultInfo.m_Waves[LevelInfo._instance._iWavenum].mlist_Dinos.Count; i++)
            {
                LevelInfo._instance.AssaultInfo.m_Waves[LevelInfo._instance._iWavenum].mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().StartDino();
            }
        }
        m_GameState = e_GameState.GamePlay;
        StartCoroutine(InGameUIHandler._instance.Show_UIObj(e_GameState.GamePlay, 1));
    }
}
