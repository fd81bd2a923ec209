/*
 * Drives the in-game HUD and result pages of a shooting level: Show_UIObj switches between the
 * objective, play-area, LC, LF and Resume pages after a delay, and OnBtnClick routes every UI
 * button by its string name to game, ad or scene actions. The LC and LF pages fill themselves
 * through methods started by Invoke. Score counters and the XRay, slow-motion and scratch bars are
 * animated with iTween ValueTo calls whose callbacks are found by method name, so renaming those
 * private methods silently stops the animations. State is shared with other scripts through the
 * static _instance and the StaticVariables, GameManager and LevelManager singletons.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.TerrainToMesh;

public class InGameUIHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is only valid once this component has woken; other scripts reach the HUD
    /// through it, and the last instance to wake replaces any earlier one.
    /// </summary>
    public static InGameUIHandler _instance;

    [Header("UI Obj's")] public PageAnimHandler mg_Objective;

    public PageAnimHandler mg_PlayArea;
    public PageAnimHandler mg_LC;
    public PageAnimHandler mg_LF;
    public PageAnimHandler mg_Revive;
    public PageAnimHandler mg_Resume;
    public GameObject mg_Pause;
    public GameObject mg_BtnZoom;
    public GameObject mg_Slider;
    public Text Text_Objective, Text_DisplayName, Text_ShotName;
    public Text Text_BulletCount;
    public GameObject mg_BtnUAL;
    public GameObject mg_BtnUAUp;
    public Image im_XRayFill, im_SlowMotion;
    public GameObject mg_GetSlowmotion;
    public GameObject mg_BtnSlowMo;

    public GameObject mg_BtnFire;
    private Color m_color;

    [Header("LC_Properties")] public Text Text_Headshots;

    public Text Text_Lungshots, Text_Brainshots, Text_HeartShots, Text_LevelRewards, Text_TotalRewards;
    public GameObject mg_BtnDbleReward;

    [Header("LF_Properties")] public Text Text_LFRewards;

    public Text Text_LFReason;
    public GameObject mg_WKPt;
    [Header("HUD Details")] public Text Text_TtlTargets;

    public Text Text_CurrentTargets;
    public GameObject mg_TargetPanel;
    public GameObject mg_Scope;
    public GameObject mg_AssaultPointer;
    public Image im_PlayerHealthBar;
    public Sprite[] spr_Scopes;
    public Image im_BloodEffect;
    public Image im_FadeObj;
    public GameObject mg_Joystick;
    public GameObject mg_AlertMsg;

    public GameObject DinoDieEffect;
    /// <summary>
    /// Working copies for the LC page; the iTween count-up callbacks overwrite them with
    /// intermediate values while their animations run.
    /// </summary>
    private int _iHeadshots, _iBrainshots, _iLungshots, _iHeartShots, _iLevelRewards, _iTotalRewards;

    [Header("Scratch region ")] public Image im_Scratch;

    public Sprite[] spr_scratches;

    [Header("Tutorial ")] public GameObject[] mg_Tuto;
    public GameObject mg_XRayTuto;

    [Header("============ Movement Region ============")]
    public GameObject mg_MovementUI;
    public GameObject mg_WaringObj;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Coroutine, so callers must run it with StartCoroutine. WaitForSeconds uses scaled time, so
    /// with Time.timeScale at 0 the page change never happens; Btn_PauseRetry restores the time
    /// scale before starting it.
    /// </summary>
    public IEnumerator Show_UIObj(GameManager.e_GameState m_UIState, float _dely)
    {
        yield return new WaitForSeconds(_dely);
        switch (m_UIState)
        {
            case GameManager.e_GameState.Objective:
                mg_Objective.gameObject.SetActive(true);
                mg_Objective.Call_TweenIn();
                // Levels are numbered from 1, so level 1 reads message index 0.
                Text_Objective.text = LevelManager._instance.ms_LvlObjmsgs[StaticVariables.mi_CurrentLevel - 1];
                break;
            // Every other page is tweened out and deactivated before the play area comes in;
            // Show_PlayArea then sets the controls for the current gun and level.
            case GameManager.e_GameState.GamePlay:
                Debug.Log(" show game play");
                mg_LC.Call_TweenOut();
                mg_LF.Call_TweenOut();
                
                mg_Resume.Call_TweenOut();
                mg_LC.gameObject.SetActive(false);
                mg_LF.gameObject.SetActive(false);
             
                mg_Resume.gameObject.SetActive(false);
                mg_Objective.Call_TweenOut();
                mg_Objective.gameObject.SetActive(false);
                mg_PlayArea.gameObject.SetActive(true);
                mg_PlayArea.Call_TweenIn();
                Show_PlayArea();
                break;
            case GameManager.e_GameState.LC:
                if (Sound_Manager._instance)
                {
                    Sound_Manager._instance.Stop_AllSounds();
                    Sound_Manager._instance.Sound_LevelcompleteAnim.Play();
                }
                mg_Objective.Call_TweenOut();
                mg_PlayArea.Call_TweenOut();
                mg_LF.Call_TweenOut();
                mg_Objective.gameObject.SetActive(false);
                mg_PlayArea.gameObject.SetActive(false);
                mg_LF.gameObject.SetActive(false);
              
                mg_Resume.gameObject.SetActive(false);

                mg_LC.gameObject.SetActive(true);
                mg_LC.Call_TweenIn();
                // Invoke finds Show_LCProperties by name and runs it one scaled second later, so
                // rewards are computed and counted up after the page has started tweening in.
                Invoke("Show_LCProperties", 1f);
                break;
            case GameManager.e_GameState.LF:
                if (Sound_Manager._instance)
                {
                    Sound_Manager._instance.Stop_AllSounds();
                    Sound_Manager._instance.Sound_LeveFail.Play();
                }
                mg_Objective.Call_TweenOut();
                mg_PlayArea.Call_TweenOut();
                mg_LC.Call_TweenOut();
                mg_Objective.gameObject.SetActive(false);
                mg_PlayArea.gameObject.SetActive(false);
                mg_LC.gameObject.SetActive(false);
              
                mg_Resume.gameObject.SetActive(false);
                // Unlike the LC case, this also hides the pause menu, because Btn_PauseRetry
                // reaches this page straight from it.
                mg_Pause.SetActive(false);
                mg_LF.gameObject.SetActive(true);
                mg_LF.Call_TweenIn();
                Invoke("Show_LFProperties", 0.5f);
                break;

            case GameManager.e_GameState.Resume:
                mg_Objective.Call_TweenOut();
                mg_PlayArea.Call_TweenOut();
                mg_LC.Call_TweenOut();
                mg_LF.Call_TweenOut();
                mg_Objective.gameObject.SetActive(false);
                mg_PlayArea.gameObject.SetActive(false);
                mg_LC.gameObject.SetActive(false);
                mg_LF.gameObject.SetActive(false);
                mg_Pause.SetActive(false);
                mg_Resume.gameObject.SetActive(true);
                mg_Resume.Call_TweenIn();
                ResumePage.instance.Open();
                break;

        }
    }

    /// <summary>
    /// Flashes the blood overlay over half a second and sets the health bar's fill to _val divided
    /// by the player's _fMaxHealth; Image.fillAmount is clamped to the range 0 to 1.
    /// </summary>
    public void Update_PlayerHealth(int _val)
    {
        StartCoroutine(im_BloodEffect.GetComponent<FadeInOut>().Call_Fade(0.01f, 0.5f));
        im_PlayerHealthBar.fillAmount = _val / playercontroller._instance._fMaxHealth;
    }

    private void Show_PlayArea()
    {
        // Gun type 1 uses the slider instead of the zoom button, and the slider stays hidden while
        // the first tutorial panel is shown.
        if (StaticVariables.mi_Guntype == 1)
        {
            if (mg_Tuto[0].activeInHierarchy)
                mg_Slider.SetActive(false);
            else
                mg_Slider.SetActive(true);
            mg_BtnZoom.SetActive(false);
            // Sniper numbers start at 1, so selected sniper 2 shows spr_Scopes[1].
            mg_Scope.transform.GetChild(0).GetComponent<Image>().sprite = spr_Scopes[StaticVariables.mi_Selected_Sniper - 1];
        }
        else
        {
            mg_Slider.SetActive(false);
            mg_BtnZoom.SetActive(true);
        }
        
        if (StaticVariables.mi_CurrentLevel >= 0)
        {
            mg_Joystick.SetActive(NeedJoyStick());
        }
        m_color = Text_ShotName.color;
        Check_SlowMotionStatus();
    }

    /// <summary>
    /// Returns false on jeep levels and on levels whose LevelInfo turns off needPlayerControl; for
    /// the latter it also lowers the assault camera's minimum Y angle to -80 when such a camera
    /// exists. Every other level gets the joystick.
    /// </summary>
    private bool NeedJoyStick()
    {
        bool needJoystick;
        if (LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponent<LevelInfo>().isJeepEnable)
        {
            needJoystick = false;
        }
        else if (!LevelManager._instance.mg_Levels[StaticVariables.mi_CurrentLevel - 1].GetComponent<LevelInfo>().needPlayerControl)
        {
            needJoystick = false;
            Debug.Log("no need playerControl not jeep level");
            if (FindObjectOfType<CameraControllesAssaults>())
            {
                Debug.Log("changeMinYNagle");
                FindObjectOfType<CameraControllesAssaults>()._minYAngle = -80f;
            }

        }
        else
        {
            needJoystick = true;
        }

        return needJoystick;
    }

    public void DisplayName(string _msg)
    {
        Text_DisplayName.text = _msg;
    }

    /// <summary>
    /// Dispatches every UI button by the string passed from its click event, so a string that
    /// matches no case does nothing.
    /// </summary>
    public void OnBtnClick(string _str)
    {
        switch (_str)
        {
            case "Btn_Begin":
                GameManager._instance.Disable_Objective();
                LevelManager._instance.Enable_Level();
                StartCoroutine(im_FadeObj.GetComponent<FadeInOut>().Call_Fade(0.01f, 0.5f));
                break;
            
            case "Btn_AssaultReload":
                GameManager._instance.Call_AssaultReload();
                if (GameManager._instance.Is_Assault)
                {
                    // Reloading while the assault tutorial panel is open closes it.
                    if (_instance.mg_Tuto[1].activeInHierarchy)
                    {
                        _instance.Show_Tuto(1, false);
                    }
                }

                break;
            case "Btn_XRay":
                // The toggle works only while the bar is more than half full, and that holds for
                // turning XRay off as well as on.
                if (im_XRayFill.fillAmount > 0.5)
                {
                    if (GameManager._instance.mb_XRayOn)
                    {
                        // With the bar above 0.5, DisableXRay starts no refill, and stopping the
                        // drain tween leaves the bar at its current level for the next use.
                        DisableXRay();
                        iTween.Stop(im_XRayFill.gameObject);
                    }
                    else if (!GameManager._instance.mb_XRayOn)
                    {
                        GameManager._instance.scr_LevelInfo.Call_XRayMode(true);
                        // Drains from the current fill to 0 over 25 seconds; DisableXRay runs when
                        // it empties.
                        Fill_XRay(true, im_XRayFill.fillAmount);
                        // The colour filter on the main camera is switched on here and switched
                        // off again in DisableXRay.
                        Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = true;
                    }
                }
                if (mg_XRayTuto.activeInHierarchy)
                {
                    mg_XRayTuto.SetActive(false);
                }
                break;
            case "Btn_Pause":
                GameManager._instance.m_GameState = GameManager.e_GameState.Pause;
                mg_Pause.SetActive(true);
                // A time scale of 0 also freezes the scaled-time iTween bars, Invoke timers and
                // WaitForSeconds until Btn_Resume, Btn_PauseRetry or Btn_Menu set it back to 1.
                Time.timeScale = 0;
                break;

            case "Btn_SlowMotion":
                // Uses a stored charge when one exists; the button stays disabled until
                // DisableSlowMotion re-enables it when the 10-second bar empties.
                if (StaticVariables._iSlowMotionCount > 0)
                {
                    mg_BtnSlowMo.GetComponent<Button>().interactable = false;
                    StaticVariables._iSlowMotionCount--;
                    GameManager._instance.scr_LevelInfo.Enable_SlowMotion();
                    im_SlowMotion.gameObject.SetActive(true);
                    Fill_SlowMotion();
                }
                else
                {
                    Debug.Log("---- Watch Video to Get SlowMotion");
                    // Without charges a rewarded video is offered, and only a successful result
                    // grants a charge through SlowMotionSuccess; the charge is not spent
                    // automatically.
                    AdManager.instance.ShowRewardVideoWithCallback((bool result) =>
                    {
                        if (result)
                        {
                            SlowMotionSuccess();
                        }
                    });
                }

                break;

            case "Btn_Resume":
                Time.timeScale = 1f;
                GameManager._instance.m_GameState = GameManager.e_GameState.GamePlay;
                mg_Pause.SetActive(false);
                break;

            case "Btn_PauseRetry":
                Time.timeScale = 1f;
                mg_Pause.SetActive(false);
                GameManager._instance.m_GameState = GameManager.e_GameState.LF;
                // Retrying from pause goes through the LF page, so Show_LFProperties still runs
                // and adds its coins.
                StartCoroutine(Show_UIObj(GameManager.e_GameState.LF, 0.1f));
                break;

            case "Btn_LFRetry":
                // Both retry buttons return to the menu scene through LoadingScene with the
                // upgrade page shown; Btn_NextLevel instead asks for the level selection and sets
                // IsCameFromLC.
                StaticVariables.mb_ShowLevelsel = false;
                StaticVariables.mb_ShowUpgrade = true;
                StaticVariables._sSceneToLoad = "0_Menu";
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
                break;

            case "Btn_LCRetry":
                StaticVariables.mb_ShowLevelsel = false;
                StaticVariables.mb_ShowUpgrade = true;
                StaticVariables._sSceneToLoad = "0_Menu";
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
                break;

            case "Btn_NextLevel":
                StaticVariables.mb_ShowLevelsel = true;
                StaticVariables.mb_ShowUpgrade = false;
                StaticVariables.IsCameFromLC = true;
                StaticVariables._sSceneToLoad = "0_Menu";
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
                break;

            case "Btn_Menu":
                // Time.timeScale is global and survives scene loads, so it is restored before
                // leaving from the pause menu.
                Time.timeScale = 1f;
                StaticVariables.mb_ShowLevelsel = false;
                StaticVariables.mb_ShowUpgrade = false;
                StaticVariables._sSceneToLoad = "0_Menu";
                UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
                break;

            case "Btn_MG":
                break;

            case "Btn_FreeCash":
                AdManager.instance.ShowRewardVideo(1000, AdManager.RewardType.Coins);
                break;

            case "Btn_DbleReward":
                // The amount passed is whatever _iLevelRewards holds now, which the IncScore
                // count-up rewrites during its first second.
                AdManager.instance.ShowRewardVideo(_iLevelRewards, AdManager.RewardType.DoubleCoins);
                break;

            case "Btn_FreeGifts":
                break;
            case "Btn_SniperTuto":
                Show_Tuto(0, false);
                break;
            case "Btn_AssaultTuto":
                Show_Tuto(1, false);
                break;
            case "Btn_FShare":
                AdManager.instance.FacebookShare(0);
                break;
            case "Btn_MContinue":
                Time.timeScale = 1;
                StaticVariables._iMovementTuto = 1;
                Show_MovementTuto(false);
                break;
            case "Btn_WarnContinue":
                Time.timeScale = 1;
                mg_WaringObj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Adds the granted coins to both the level and total rewards and restarts both count-ups from
    /// 0; for example 1750 granted on a 1750 level reward shows 3500.
    /// </summary>
    public void Call_DbleRewardSuccess(int rewardCoins)
    {
        Debug.Log("---- Success Dble Reward");
        mg_BtnDbleReward.SetActive(false);
        _iLevelRewards += rewardCoins;
        StaticVariables.mi_TotalCoins += rewardCoins;
        Update_RewardsText();
    }

    public void Show_ShotName(string _str)
    {
        // The text rises 50 units over 0.8 seconds, and SettoDefault clears it and moves it back
        // to local zero after 1 second; a second call within that second adds another rise from
        // the current position.
        iTween.MoveAdd(Text_ShotName.gameObject, iTween.Hash("y", 50, "time", 0.8f, "easetype", iTween.EaseType.linear));
        Text_ShotName.text = _str;
        Invoke("SettoDefault", 1f);
    }

    private void SettoDefault()
    {
        Text_ShotName.text = string.Empty;
        Text_ShotName.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// With _dec false the bar refills from 0 to 1 over 10 seconds with no completion callback;
    /// with _dec true it drains from _val to 0 over 25 seconds and then calls DisableXRay. Both
    /// call FillImage by name on this object as they run.
    /// </summary>
    public void Fill_XRay(bool _dec, float _val)
    {
        if (!_dec)
            iTween.ValueTo(im_XRayFill.gameObject, iTween.Hash("from", 0, "to", 1, "Time", 10f, "easetype", iTween.EaseType.linear, "OnUpdate", "FillImage", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
        else
            iTween.ValueTo(im_XRayFill.gameObject, iTween.Hash("from", _val, "to", 0, "Time", 25f, "easetype", iTween.EaseType.linear, "OnUpdate", "FillImage", "OnComplete", "DisableXRay", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
    }

    public void Fill_SlowMotion()
    {
        // Drains the slow-motion bar from 1 to 0 over 10 seconds, then calls DisableSlowMotion by
        // name.
        iTween.ValueTo(im_SlowMotion.gameObject, iTween.Hash("from", 1, "to", 0, "Time", 10f, "easetype", iTween.EaseType.linear, "OnUpdate", "FillSlowMoImage", "OnComplete", "DisableSlowMotion", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
    }

    /// <summary>
    /// Runs when the drain tween ends and from the XRay button; a bar at 0.1 or less starts the
    /// 10-second refill, and XRay cannot be switched on again until the fill passes 0.5.
    /// </summary>
    private void DisableXRay()
    {
        GameManager._instance.scr_LevelInfo.Call_XRayMode(false);
        Camera.main.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = false;
        if (im_XRayFill.fillAmount <= 0.1f)
            Fill_XRay(false, 0f);
    }

    /// <summary>
    /// Check_SlowMotionStatus runs after the defaults are set, so a remaining charge shows the bar
    /// again and hides mg_GetSlowmotion.
    /// </summary>
    private void DisableSlowMotion()
    {
        Debug.Log("---- Disabled SlowMO");
        mg_BtnSlowMo.GetComponent<Button>().interactable = true;
        im_SlowMotion.gameObject.SetActive(false);
        mg_GetSlowmotion.SetActive(true);
        Check_SlowMotionStatus();
        GameManager._instance.scr_LevelInfo.Disable_SlowMotion();
    }

    private void FillImage(float _val)
    {
        im_XRayFill.fillAmount = _val;
    }

    private void FillSlowMoImage(float _val)
    {
        im_SlowMotion.fillAmount = _val;
    }

    /// <summary>
    /// The LF page always grants a fixed 50 coins, added to both the level figure and the total.
    /// </summary>
    public void Show_LFProperties()
    {
        Check_UnlockInappBtns();
        _iLevelRewards = 50;
        Text_LFRewards.text = _iLevelRewards.ToString();
        StaticVariables.mi_TotalCoins += _iLevelRewards;
        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.LF, 1, 0);
        }
    }

    private void Check_UnlockInappBtns()
    {
        // mg_BtnUAUp hides only when both weapon unlock strings equal their reference strings, and
        // mg_BtnUAL hides once mi_UnlockedLevels reaches mi_TotalLevels.
        if ((StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef) && StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            mg_BtnUAUp.SetActive(false);
        }

        if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels)
        {
            mg_BtnUAL.SetActive(false);
        }
    }

    public void Show_LCProperties()
    {
        // Unlocks the next level only when the finished level is the highest unlocked one and
        // levels remain: with 4 of 10 unlocked, finishing level 4 makes it 5, while replaying
        // level 2 changes nothing.
        if (StaticVariables.mi_UnlockedLevels < StaticVariables.mi_TotalLevels)
        {
            if (StaticVariables.mi_CurrentLevel == StaticVariables.mi_UnlockedLevels)
            {
                StaticVariables.mi_UnlockedLevels++;
            }
        }
        Check_UnlockInappBtns();
        // Shot counts come from the sniper or the assault shooter for gun types 1 and 2; any other
        // type keeps the values left from the last count.
        if (StaticVariables.mi_Guntype == 1)
        {
            _iHeadshots = raycastfire._instance.mi_HeadShots;
            _iBrainshots = raycastfire._instance.mi_BrainShots;
            _iLungshots = raycastfire._instance.mi_LungShots;
            _iHeartShots = raycastfire._instance.mi_HeartShots;
        }
        else if (StaticVariables.mi_Guntype == 2)
        {
            _iHeadshots = RayCastFire_Assault.myScript.mi_HeadShots;
            _iBrainshots = RayCastFire_Assault.myScript.mi_BrainShots;
            _iLungshots = RayCastFire_Assault.myScript.mi_LungShots;
            _iHeartShots = RayCastFire_Assault.myScript.mi_HeartShots;
        }

        // For example 2 head, 1 brain, 0 lung and 1 heart shots on level 3 give 1000 + 300 + 0 +
        // 150 + 300 = 1750 coins.
        _iLevelRewards = (_iHeadshots * 500) + (_iBrainshots * 300) + (_iLungshots * 150) + (_iHeartShots * 150) + (100 * StaticVariables.mi_CurrentLevel);
        StaticVariables.mi_TotalCoins += _iLevelRewards;
        _iTotalRewards = StaticVariables.mi_TotalCoins;
        // Each counter counts up from 0 to its value in 0.1 seconds, and its setter writes back
        // into the field as it goes.
        iTween.ValueTo(Text_Headshots.gameObject, iTween.Hash("from", 0, "to", _iHeadshots, "onupdate", "SetHeadshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0, "onupdatetarget", gameObject));
        iTween.ValueTo(Text_Brainshots.gameObject, iTween.Hash("from", 0, "to", _iBrainshots, "onupdate", "SetBrainshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0, "onupdatetarget", gameObject));
        iTween.ValueTo(Text_Lungshots.gameObject, iTween.Hash("from", 0, "to", _iLungshots, "onupdate", "SetLungshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0, "onupdatetarget", gameObject));
        iTween.ValueTo(Text_HeartShots.gameObject, iTween.Hash("from", 0, "to", _iHeartShots, "onupdate", "SetHeartshot", "Time", 0.1f, "easeType", iTween.EaseType.linear, "delay", 0, "onupdatetarget", gameObject));
        Update_RewardsText();
        if (AdManager.instance)
        {
            AdManager.instance.RunActions(AdManager.PageType.LC, StaticVariables.mi_CurrentLevel, StaticVariables.mi_TotalCoins);
        }

    }

    private void SetHeadshot(int _val)
    {
        _iHeadshots = _val;
        Text_Headshots.text = _iHeadshots.ToString();
    }

    private void SetBrainshot(int _val)
    {
        _iBrainshots = _val;
        Text_Brainshots.text = _iBrainshots.ToString();
    }

    private void SetLungshot(int _val)
    {
        _iLungshots = _val;
        Text_Lungshots.text = _iLungshots.ToString();
    }

    private void SetHeartshot(int _val)
    {
        _iHeartShots = _val;
        Text_HeartShots.text = _iHeartShots.ToString();
    }

    private void Update_RewardsText()
    {
        // Both counters start from 0, so the total climbs over 1.2 seconds to the full coin
        // balance rather than from the previous balance.
        iTween.ValueTo(Text_LevelRewards.gameObject, iTween.Hash("from", 0, "to", _iLevelRewards, "onupdate", "IncScore", "Time", 1f, "easeType", iTween.EaseType.linear, "delay", 0, "onupdatetarget", gameObject));
        iTween.ValueTo(Text_TotalRewards.gameObject, iTween.Hash("from", 0, "to", StaticVariables.mi_TotalCoins, "onupdate", "IncTotalScore", "Time", 1.2f, "easeType", iTween.EaseType.linear, "delay", 0, "onupdatetarget", gameObject));
    }

    private void IncScore(int _val)
    {
        _iLevelRewards = _val;
        Text_LevelRewards.text = _iLevelRewards.ToString();
    }

    private void IncTotalScore(int _val)
    {
        _iTotalRewards = _val;
        Text_TotalRewards.text = _iTotalRewards.ToString();
    }

    public void Show_Scratch(float _time = 0.75f)
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length - 1
        // can be chosen.
        int _val = Random.Range(0, spr_scratches.Length);
        im_Scratch.sprite = spr_scratches[_val];
        iTween.ValueTo(im_Scratch.gameObject, iTween.Hash("from", 0, "to", 1, "Time", _time, "easetype", iTween.EaseType.linear, "OnUpdate", "FillScratch", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
        Debug.Log("ShowScratch" + _time);
    }

    private void FillScratch(float _val)
    {
        im_Scratch.fillAmount = _val;
    }

    public void Hide_Scratch()
    {
        // Turns off the camera's colour filter, stops any fill in progress and empties the overlay
        // at once.
        Camera.main.GetComponent<CameraFilterPack_Color_RGB>().enabled = false;
        iTween.Stop(im_Scratch.gameObject);
        im_Scratch.fillAmount = 0f;
    }

    /// <summary>
    /// Index 0 is used by the sniper tutorial button and index 1 by the assault one.
    /// </summary>
    public void Show_Tuto(int _val, bool _isActive)
    {
        mg_Tuto[_val].SetActive(_isActive);
    }

    public void SlowMotionSuccess()
    {
        // The charge goes into the stored count; the player still presses the button to use it.
        StaticVariables._iSlowMotionCount++;
        im_SlowMotion.fillAmount = 1;
        Check_SlowMotionStatus();
    }

    private void Check_SlowMotionStatus()
    {
        if (StaticVariables._iSlowMotionCount > 0)
        {
            im_SlowMotion.gameObject.SetActive(true);
            mg_GetSlowmotion.SetActive(false);
        }
        else
        {
            im_SlowMotion.gameObject.SetActive(false);
            mg_GetSlowmotion.SetActive(true);
        }
    }

    public void Show_Alert()
    {
        mg_AlertMsg.SetActive(true);
        // Invoke uses scaled time, so a pause stretches the five seconds.
        Invoke("Disable_Alert", 5f);
    }

    private void Disable_Alert()
    {
        mg_AlertMsg.SetActive(false);
    }

    #region Movement_Tuto_Region
    public void Show_MovementTuto(bool _status)
    {
        mg_MovementUI.SetActive(_status);
    }
    #endregion

    #region Add_Panel_for_Next_Wave

    /// <summary>
    /// Coroutine to start with StartCoroutine: shows nextWaveAlert after 1 second and hides it 5
    /// seconds later.
    /// </summary>
    public IEnumerator ShowNextWave()
    {
        yield return new WaitForSeconds(1f);
        nextWaveAlert.SetActive(true);
        yield return new WaitForSeconds(5f);

        nextWaveAlert.SetActive(false);
    }

    [SerializeField]
    GameObject nextWaveAlert;
    #endregion
}
