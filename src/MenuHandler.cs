/*
 * Drives the menu scene. On enable it picks level selection, the upgrade screen or the main menu
 * from flags in StaticVariables, and it routes named button clicks through OnBtnClick. Pages in
 * mg_UIObjs are swapped by Enable_UIObj, which tweens every page out and hides it, then shows and
 * tweens in one page. The store and packs panels fade through iTween, which calls SpriteFade and
 * SpriteFadeP on this object by name. AdManager is told when level selection or the main menu page
 * appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuHandler : MonoBehaviour
{
    public static MenuHandler _instance;

    /// <summary>
    /// Each entry needs a PageAnimHandler, since Enable_UIObj and Btn_StoreBack call it on every
    /// page they touch.
    /// </summary>
    public GameObject[] mg_UIObjs;

    // Main Page
    public int mi_PageID;
    public GameObject mg_LvlSel;

    //Store
    public GameObject mg_Packs;
    public GameObject mg_Store;
    public GameObject mg_BtnPacks;
    public GameObject mg_BtnStore;
    /// <summary>
    /// Call_Packs gives the packs tab button spr_Sel and the store tab button spr_Desel to mark the
    /// current tab.
    /// </summary>
    public Sprite spr_Sel;
    public Sprite spr_Desel;

    public GameObject Text_SoundOn;
    public GameObject Text_SoundOff;

    //Settings Page
    public GameObject Btn_Rate;
    public GameObject spr_SignIn;
    public GameObject spr_SignOut;

    [Header(" InApp Texts")]
    // Store
    public Text[] Text_InappText;

    public GameObject mg_UALPopup;

    public GameObject[] mg_BtnUAlvls;
    public List<Animator> animators;
    public GameObject mg_BtnCoinsPack;
    public GameObject MenuObj;
    public GameObject UpgradeObj;
    /// <summary>
    /// Makes the menu music start once for this component, even though OnEnable runs on every
    /// activation.
    /// </summary>
    public bool IsBGSoundPlayed;
    public bool IsShowWatchToUnlockPage;
    public static bool IsShownWatchToUnlock = false;

    [SerializeField] private GameObject _environment;


    void Awake()
    {
        _instance = this;
        _environment.SetActive(true);
    }

    void OnEnable()
    {
        Debug.Log("Menu OnEnable mb_ShowLevelsel=" + StaticVariables.mb_ShowLevelsel + ":::ismb_showUpgrade=" + StaticVariables.mb_ShowUpgrade);
        // iSoundStatus is toggled between 0 and 1 by Sound_Manager, so it doubles as the global
        // volume: muted or full.
        AudioListener.volume = StaticVariables.iSoundStatus;

        // When PlayerPrefs holds "true" under CoinsPack, the coins pack button is hidden. Any
        // other value, or a missing key, leaves it showing.
        if (PlayerPrefs.GetString("CoinsPack", "false") == "true")
        {
            mg_BtnCoinsPack.SetActive(false);
        }

        checkForSoundButtons();

        // Only one screen is chosen. The level-selection flag wins over the upgrade flag, and the
        // main menu is shown only when neither is set.
        if (StaticVariables.mb_ShowLevelsel)
        {
            Debug.LogError("--- MenuHandler ShowLevelSel");

            if (StaticVariables.IsCameFromLC)
            {
                // Adds one to a PlayerPrefs counter each time level selection opens with
                // IsCameFromLC set, so the count persists between sessions.
                int count = PlayerPrefs.GetInt("FromLCCount", 0);
                PlayerPrefs.SetInt("FromLCCount", count + 1);
                count = PlayerPrefs.GetInt("FromLCCount");

                if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
                     StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
                {
                    IsShowWatchToUnlockPage = false;
                }
            }
            Call_LvlSel(true);
        }
        else if (StaticVariables.mb_ShowUpgrade)
        {
            Debug.LogError("--- MenuHandler ShowUpgrade");
            if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
                 StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
            {
                IsShowWatchToUnlockPage = false;
            }
            // The upgrade screen replaces the whole menu object instead of going through
            // mg_UIObjs, so no page tweens run.
            _instance.UpgradeObj.SetActive(true);
            _instance.MenuObj.SetActive(false);
        }
        else
        {
            Debug.LogError("--- MenuHandler ShowMenu");
            Debug.LogError("-------- Sniper Guns=" + StaticVariables.strUnlockedSnipers);
            Debug.LogError("-------- Aspault Guns=" + StaticVariables.strUnlockedAssaults);
            if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
                    StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
            {
                IsShowWatchToUnlockPage = false;
                Call_LvlSel(false);
                StartCoroutine(Enable_UIObj(0));
            }
            else
            {
                IsShowWatchToUnlockPage = false;
                Call_LvlSel(false);
                StartCoroutine(Enable_UIObj(0));
            }
        }



        // When Sound_Manager is absent the music is skipped; the flag stays false, so a later
        // enable tries again.
        if (!IsBGSoundPlayed && Sound_Manager._instance)
        {
            Sound_Manager._instance.Sound_Menu.GetComponent<AudioSource>().Play();
            IsBGSoundPlayed = true;
        }
    }

    /// <summary>
    /// Only showing the panel reports the LvlSelection page to AdManager, and only when an
    /// AdManager instance exists.
    /// </summary>
    public void Call_LvlSel(bool _isactive)
    {
        mg_LvlSel.SetActive(_isactive);
        if (_isactive && AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.LvlSelection, 1);
    }


    //Action methods for sign in and cahnge in status
    public void OnSignedInResponse()
    {
        Debug.Log("---- Sign OUT");
        // After sign-in the sign-in graphic is hidden and the sign-out one shown, so the button
        // offers the opposite action.
        spr_SignIn.SetActive(false);
        spr_SignOut.SetActive(true);
    }

    //Action methods for sign out and cahnge in status
    public void OnSignedOutResponse()
    {
        Debug.Log("---- Sign IN");
        spr_SignIn.SetActive(true);
        spr_SignOut.SetActive(false);
    }

    void CheckSignInState()
    {
    }

    void HideLvlSelection()
    {
        Call_LvlSel(false);
    }

    //List For Page Enable Ids
    // ID_0 -> Mainmenu
    // ID_1 -> Settings
    // ID_2 -> Store
    public void OnBtnClick(string _str)
    {
        if (Sound_Manager._instance)
            Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();

        // _str is the button name from the UI. Unlisted names and the empty cases do nothing
        // beyond the click sound.
        switch (_str)
        {
            //Main menu Page
            case "Btn_Play":
                // Set_ScrollOnPosition on LevelSelectionHandler is called after the panel is
                // active.
                Call_LvlSel(true);
                LevelSelectionHandler._instance.Set_ScrollOnPosition();
                break;

            case "Btn_Settings":
                CheckSignInState();
                StartCoroutine(Enable_UIObj(1));
                break;

            // Opening the store is staged. The store page swaps in after about 0.1 s, the store
            // panel starts fading in at 0.5 s through Btn_Store, and level selection is hidden at
            // 1 s.
            case "Btn_StoreM":
                StartCoroutine(Enable_UIObj(2));
                OnBtnClick("Btn_Store");
                Invoke("HideLvlSelection", 1f);
                break;

            case "Btn_Store":
                Invoke("Call_Store", 0.5F);
                break;

            case "Btn_Packs":
                Call_Packs();
                break;

            case "Btn_SetBack":
                // Hides the store panel at once through its CanvasGroup alpha without deactivating
                // it.
                mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                StartCoroutine(Enable_UIObj(0));
                break;

            case "Btn_StoreBack":
                // Unlike Enable_UIObj, this closes only the store page and returns to level
                // selection instead of opening another page.
                mg_UIObjs[2].GetComponent<PageAnimHandler>().Call_TweenOut();
                mg_UIObjs[2].SetActive(false);
                mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                Call_LvlSel(true);
                LevelSelectionHandler._instance.Set_ScrollOnPosition();
                break;

            case "Btn_MG":
                break;

            case "Btn_LB":
                break;

            case "Btn_Ach":
                break;

            case "Btn_SignIn":
                break;

            case "Btn_Sound":
                if (Sound_Manager._instance)
                    Sound_Manager._instance.ChangeSoundState();
                // Refreshes the on/off labels 0.1 s later from iSoundStatus. Without Sound_Manager
                // the status is unchanged and the labels stay as they were.
                Invoke("checkForSoundButtons", 0.1f);
                break;

            case "Btn_FreeCash":
                // Requests a rewarded video carrying a reward of 1000 of the Coins type.
                AdManager.instance.ShowRewardVideo(1000, AdManager.RewardType.Coins);
                break;

            case "Btn_Promo":
                break;

            case "Btn_LSBack":
                StartCoroutine(Enable_UIObj(0));
                Call_LvlSel(false);
                break;
        }
    }

    void checkForSoundButtons()
    {
        // Only the value 1 counts as on; any other value shows the off label.
        if (StaticVariables.iSoundStatus == 1)
        {
            Text_SoundOff.SetActive(false);
            Text_SoundOn.SetActive(true);
        }
        else
        {
            Text_SoundOn.SetActive(false);
            Text_SoundOff.SetActive(true);
        }
    }


    // Main Enable methods for page redirection are included in here
    public IEnumerator Enable_UIObj(int ID)
    {
        Debug.LogError("-- MenuHandler EnableUIObj ID=" + ID);

        // The zero-second wait still suspends the coroutine, so the swap runs in a later frame.
        yield return new WaitForSeconds(0f);
        // Every page, the target included, is tweened out and deactivated before the target comes
        // back, so only one page is active afterwards. An ID outside mg_UIObjs throws after all
        // pages are already hidden.
        for (int i = 0; i < mg_UIObjs.Length; i++)
        {
            mg_UIObjs[i].GetComponent<PageAnimHandler>().Call_TweenOut();
            mg_UIObjs[i].gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
        mg_UIObjs[ID].gameObject.SetActive(true);
        mg_UIObjs[ID].GetComponent<PageAnimHandler>().Call_TweenIn();
        // Only the main menu page, ID 0, is reported to AdManager.
        if (ID == 0 && AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.Menu, 1);
    }

    public void GotoUpgrade()
    {
        Debug.Log("---- Selected_Lvl :::: " + StaticVariables.mi_CurrentLevel);
        // The loading scene is opened with the target scene name left in
        // StaticVariables._sSceneToLoad.
        StaticVariables._sSceneToLoad = "Upgrade";
        SceneManager.LoadScene("LoadingScene");
    }

    void Call_Store()
    {
        mg_Store.SetActive(true);
        Debug.Log("--- CAlling");
        // Fades the store's CanvasGroup from 0 to 1 over 0.5 s. iTween calls SpriteFade on this
        // object by name on each step, so renaming that method stops the fade.
        iTween.ValueTo(mg_Store.gameObject, iTween.Hash
                ("from", 0, "to", 1,
                "Time", 0.5f,
                "easetype", iTween.EaseType.linear,
                "OnUpdate", "SpriteFade",
                "OnComplete", "OnFadeComplete",
                "OnCompleteTarget", this.gameObject,
                "onupdatetarget", this.gameObject));
    }

    void SpriteFade(float _val)
    {
        mg_Store.gameObject.GetComponent<CanvasGroup>().alpha = _val;
    }

    /// <summary>
    /// Hides an object after a delay. Call_Packs uses it to switch off the store panel once its
    /// fade-out is over.
    /// </summary>
    IEnumerator DisableObj(float _delay, GameObject _Obj)
    {
        yield return new WaitForSeconds(_delay);
        _Obj.SetActive(false);
    }

    void Call_Packs()
    {
        mg_BtnPacks.GetComponent<Image>().sprite = spr_Sel;
        mg_BtnStore.GetComponent<Image>().sprite = spr_Desel;

        mg_Packs.SetActive(true);
        // The packs panel fades in over 0.5 s through SpriteFadeP while the store fades out over
        // 0.15 s from its current alpha. The store is deactivated at 0.25 s, after its fade ends.
        iTween.ValueTo(mg_Packs.gameObject, iTween.Hash
               ("from", 0, "to", 1,
               "Time", 0.5f,
               "easetype", iTween.EaseType.linear,
               "OnUpdate", "SpriteFadeP",
               "OnComplete", "OnFadeComplete",
               "OnCompleteTarget", this.gameObject,
               "onupdatetarget", this.gameObject));

        iTween.ValueTo(mg_Store.gameObject, iTween.Hash
                ("from", mg_Store.gameObject.GetComponent<CanvasGroup>().alpha, "to", 0,
                "Time", 0.15f,
                "easetype", iTween.EaseType.linear,
                "OnUpdate", "SpriteFade",
                "OnComplete", "OnFadeComplete",
                "OnCompleteTarget", this.gameObject,
                "onupdatetarget", this.gameObject));
        StartCoroutine(DisableObj(0.25f, mg_Store));
    }

    /// <summary>
    /// A separate update target from SpriteFade, so the packs and store panels can fade at the same
    /// time without sharing a callback.
    /// </summary>
    void SpriteFadeP(float _val)
    {
        mg_Packs.gameObject.GetComponent<CanvasGroup>().alpha = _val;
    }

    public void Call_UALPoup(bool _isactive)
    {
        mg_UALPopup.SetActive(_isactive);
    }
}
