/*
 * Drives the gun upgrade screen. It keeps a 1-based selected gun index for either the sniper or
 * the assault family, where StaticVariables.mi_Guntype 1 means sniper and any other value means
 * assault, and shows that gun's model, stats, price and buttons. Ownership lives in
 * StaticVariables.strUnlockedSnipers and strUnlockedAssaults: a '1' at position i means gun i+1 is
 * owned. Buying with coins, a rewarded video, the YouTube button and unlock-all each rewrite those
 * strings and then refresh the buttons. OnEnable picks the family and gun, opens the matching page
 * through Enable_UIObj and schedules Dispaly_Gun, which redraws the screen after a gun change. A
 * watch-to-unlock mode, flagged on MenuHandler, hides the play and purchase controls and offers
 * the first locked gun of the family the player owns fewer of.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class UpgradeManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and restored in OnEnable if it was cleared, so other scripts can reach this
	/// screen.
	/// </summary>
	public static UpgradeManager _instance = null;
	/// <summary>
	/// 1-based: gun N uses index N-1 in the model arrays, the stat and cost arrays and the unlock
	/// strings, so it must stay between 1 and the family's gun count.
	/// </summary>
	[HideInInspector]
	public int mi_GunID;
	public GameObject[] mg_SniperGuns;
	public GameObject[] mg_AssaultGuns;
	#region GunDetails
	/// <summary>
	/// The button arrays are indexed like the gun models, and the two glow images belong to the
	/// sniper and assault pages.
	/// </summary>
	[Header("Gun_Details")]
	public GameObject[] mg_SniperBtns, mg_AssaultBtns;
	public Sprite spr_Selected, spr_Diselected;
	public Image im_Glow_S, im_Glow_A;

	[Header("Sniper_Details")]
	public Text Text_SniperGunName;
	public Text Text_SniperAccuracy,
                Text_SniperFireRate, 
                Text_SniperReloadTime, 
                Text_SniperMagazine;
	public Image im_SniperAccuracy,
				 im_SniperFireRate,
				 im_SniperReloadTime,
				 im_SniperMagazine;
	/// <summary>
	/// The stat arrays are read at mi_GunID - 1, so each needs at least as many entries as
	/// mg_SniperGuns has models.
	/// </summary>
	public string[] ms_SniperGunNames;
	public float[] mf_SniperAccuracy;
	public float[] mf_SniperFireRate;
	public float[] mf_SniperReloadTime;
	public float[] mf_SniperMagazine;
	public Text[] Text_SniperNames;
	public GameObject mg_XRay, mg_WarnPanel;

	[Header("Assault_Details")]
	public Text Text_AssaultGunName;
	public Text Text_AssaultAccuracy,
				Text_AssaultFireRate,
				Text_AssaultReloadTime,
				Text_AssaultMagazine;
	public Image im_AssaultAccuracy,
				 im_AssaultFireRate,
				 im_AssaultReloadTime,
				 im_AssaultMagazine;
	/// <summary>
	/// The stat arrays are read at mi_GunID - 1, so each needs at least as many entries as
	/// mg_AssaultGuns has models.
	/// </summary>
	public string[] ms_Assault_GunNames;
	public float[] mf_AssaultAccuracy;
	public float[] mf_AssaultFireRate;
	public float[] mf_AssaultReloadTime;
	public float[] mf_AssaultMagazine;
	public Text[] Text_AssaultNames;
	#endregion

	#region Button Visibility
	[Header("Button Visibility")]
	public GameObject mg_BtnPlay_S, mg_BtnPlay_A;
	public GameObject mg_BtnBuy_S ,mg_BtnYoutube_S ,mg_BtnBuy_A ,mg_BtnYoutube_A;
	public Text Text_SniperCost, Text_AssaultCost;
	public GameObject mg_BtnNextS, mg_BtnPrevS,
					  mg_BtnNextA, mg_BtnPrevA;

	/// <summary>
	/// Element 0 is the sniper page's unlock-all button and element 1 the assault page's.
	/// Check_BtnVisibility and Dispaly_Gun address them by these indices.
	/// </summary>
	public GameObject[] mg_BtnUnlockAllUpgrades;
	#endregion

	#region Gun Cost
	/// <summary>
	/// Coin prices, indexed by mi_GunID - 1 and compared against StaticVariables.mi_TotalCoins in
	/// AdManagerCheck.
	/// </summary>
	[Header("Gun Cost")]
	public int[] mi_SniperCost;
	public int[] mi_AssaultCost;
	#endregion

	#region Store
	[Header("Store")]
	public GameObject mg_Packs;
	public GameObject mg_Store, mg_BtnPacks, mg_BtnStore;
	public Sprite spr_Sel,spr_Desel;
	public ParticleSystem GunChangeEffect;
	#endregion

	public WatchVideoPage WatchVideoPageRef;

	public GameObject mg_BtnNoads;

	public Text Text_Warnmsg;

	#region UI Obj's
	/// <summary>
	/// Pages switched by Enable_UIObj: index 0 is the sniper page, 1 the assault page and 2 the
	/// store page. Each needs a PageAnimHandler.
	/// </summary>
	[Header("UI Obj's")]
	public GameObject[] mg_UIObjs;
	#endregion
	public int mi_PageID;

	public GameObject mg_BtnStoreUnlockUp,
					 mg_BtnUnlockAll,
					 mg_BtnStoreUnlockLvl,
					 mg_BtnStoreCoinsPack;
	/// <summary>
	/// Hides the watch-video page before any OnEnable code runs and publishes it through
	/// WatchVideoPage.Instance, so OnEnable can call Open on it later.
	/// </summary>
	void Awake()
	{
		_instance = this;

		WatchVideoPageRef.gameObject.SetActive(false);
		WatchVideoPage.Instance = WatchVideoPageRef;
	}
	/// <summary>
	/// Runs every time the upgrade object is activated, and again directly from
	/// WatchVideoCloseClick to rebuild the screen. Gun models are hidden first, then the family,
	/// gun and page are chosen, and the delayed Dispaly_Gun shows the chosen model.
	/// </summary>
	void OnEnable()
	{

		if(_instance == null)
		{
			_instance = this;
		}

        // A stored "true" for CoinsPack hides the store's coins pack button. The button is never
        // re-shown here.
        if(PlayerPrefs.GetString("CoinsPack","false") == "true")
        {
			mg_BtnStoreCoinsPack.SetActive(false);
        }

		for (int i = 0; i < mg_SniperGuns.Length; i++)
		{
			mg_SniperGuns [i].SetActive (false);
		}
		for (int i = 0; i < mg_AssaultGuns.Length; i++)
		{
			mg_AssaultGuns [i].SetActive (false);
		}

        Debug.Log("upgrade enable iswatchtounlock=" + MenuHandler._instance.IsShowWatchToUnlockPage);
        if (MenuHandler._instance.IsShowWatchToUnlockPage)
        {
            Debug.Log("unlocked sniper=" + StaticVariables.strUnlockedSnipers);
            Debug.Log("unlocked assualt=" + StaticVariables.strUnlockedAssaults);
			// In watch mode this overrides the stored gun type and sets mi_GunID to the first
			// locked gun.
			SelectGunType_ID();
		}
        else
        {
            WatchVideoPageRef.gameObject.SetActive(false);
        }
		
		if(StaticVariables.mi_Guntype == 1)
		{
            if (!MenuHandler._instance.IsShowWatchToUnlockPage)
            {
                mi_GunID = StaticVariables.mi_Selected_Sniper;

                Debug.Log("--- mi currentlevel=" + StaticVariables.mi_CurrentLevel);
                // On level 5 the sniper page always opens on gun 2, whatever was last selected.
                if (StaticVariables.mi_CurrentLevel != 5)
                {
                    mi_GunID = StaticVariables.mi_Selected_Sniper;
                }
                else
                {
                    mi_GunID = 2;
                }
            }
            if (!MenuHandler._instance.IsShowWatchToUnlockPage)
            {
                StartCoroutine(Enable_UIObj(0));
            }
            else
            {
                StartCoroutine(Enable_UIObj_WatchPage(0));
				WatchVideoPageRef.Open();
            }
		}
		else
		{
            if (!MenuHandler._instance.IsShowWatchToUnlockPage)
            { 
			    mi_GunID = StaticVariables.mi_Selected_Assault;
            }
            if (!MenuHandler._instance.IsShowWatchToUnlockPage)
            {
                StartCoroutine(Enable_UIObj(1));
            }
            else
            {
                StartCoroutine (Enable_UIObj_WatchPage(1));
				WatchVideoPageRef.Open();
            }
		}
		// Both are delayed so the page coroutine has started before the effect plays and the model
		// appears. Dispaly_Gun reads mi_GunID only after its 0.1s wait.
		Invoke ("ShowGunEffect",0.5f);
		StartCoroutine (Dispaly_Gun (0.1f));

		Check_BtnVisibility ();
		// The ad action is requested only in the normal page, not while the watch-to-unlock offer
		// is showing.
		if (MenuHandler._instance.IsShowWatchToUnlockPage == false && AdManager.instance)
		{
			AdManager.instance.RunActions(AdManager.PageType.Upgrade,1, 0);
		}
	}

    /// <summary>
    /// Counts the '1's in each unlock string and sets the family with fewer owned guns. A tie picks
    /// assault. For example, snipers "1100" (2 owned) and assaults "1000" (1 owned) choose assault.
    /// mi_GunID is then set from that family's first '0'.
    /// </summary>
    void SelectGunType_ID()
    {
        Debug.Log("SelectGunType_ID");
        int iSnipersOwned = 0, iAssaultsOwned = 0;
        foreach (char ch in StaticVariables.strUnlockedSnipers.ToCharArray())
        {
            if (ch == '1')
            {
				iSnipersOwned += 1;
            }
        }

        foreach (char ch in StaticVariables.strUnlockedAssaults.ToCharArray())
        {
            if (ch == '1')
            {
				iAssaultsOwned += 1;
            }
        }

		if (iSnipersOwned < iAssaultsOwned)
		{
			StaticVariables.mi_Guntype = 1;
		}
		else
		{
			StaticVariables.mi_Guntype = 2;
		}


        if(StaticVariables.mi_Guntype == 1)
        {
            Debug.Log("0 index=" + StaticVariables.strUnlockedSnipers.IndexOf('0'));
            // MenuHandler clears the watch flag once every gun is unlocked, so a '0' is found here.
            // Example: "1100" gives index 2, so gun 3 is shown.
            mi_GunID = StaticVariables.strUnlockedSnipers.IndexOf('0') + 1;
        }
        else
        {
			// As in the sniper branch, the first '0' gives the gun: "1000" gives index 1, so gun
			// 2.
			mi_GunID = StaticVariables.strUnlockedAssaults.IndexOf('0') + 1;
        }
    }

    /// <summary>
    /// Closes the watch-to-unlock offer. After a level-complete, the family comes from the level
    /// lists, and if a level appears in both lists assault wins because it is checked second. The
    /// flags are cleared before OnEnable is called, so the page rebuilds in normal mode. Otherwise
    /// it returns to the main menu without showing level select.
    /// </summary>
    public void WatchVideoCloseClick()
    { 
        //If level complete dialog displayed, then player came from level complete - So after this page , it has to stay level complete
        if (StaticVariables.IsCameFromLC)
        {
            if(StaticVariables._iSniperLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
                StaticVariables.mi_Guntype = 1;
            }

            if (StaticVariables._iAssaultLevels.Contains(StaticVariables.mi_CurrentLevel))
            {
				StaticVariables.mi_Guntype = 2;
            }

            if (StaticVariables.mi_Guntype == 1)
            { 
                if (StaticVariables.mi_CurrentLevel != 5)
                {
                    mi_GunID = StaticVariables.mi_Selected_Sniper;
                }
                else
                {
                    mi_GunID = 2; //Because level currently 5, should show second gun
                }
            }
            else
            { 
                mi_GunID = StaticVariables.mi_Selected_Assault;
            
            }
			StaticVariables.IsCameFromLC = false;
        	MenuHandler._instance.IsShowWatchToUnlockPage = false;
            OnEnable();
        }
        else
        {
			StaticVariables.mb_ShowLevelsel = false;
			StaticVariables.mb_ShowUpgrade = false;

			MenuHandler._instance.MenuObj.SetActive(true);
			MenuHandler._instance.UpgradeObj.SetActive(false);
		}
    }

    /// <summary>
    /// Only a successful reward result unlocks the gun and closes the page. A failed or skipped
    /// video leaves everything as it was.
    /// </summary>
    public void WatchVideoUnlockClick()
    {
        AdManager.instance.ShowRewardVideoWithCallback((result) => {
            if (result)
            {
                Debug.Log("Watch video to unlock success");
                UnlockGun();
                AdManager.instance.ShowToast("Congratulations! New Gun Unlocked.");
                WatchVideoCloseClick();
            }
        });
    }

    /// <summary>
    /// Marks the gun at mi_GunID as owned in the current family's string, so mi_GunID must already
    /// point at a locked gun, as SelectGunType_ID sets it. The string keeps its length; only one
    /// character changes.
    /// </summary>
    public void UnlockGun()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
			Debug.Log ("---- AdManager  Success");
			if (mg_WarnPanel.activeInHierarchy)
			{
				mg_WarnPanel.SetActive (false);
			}

            char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();

            // Example: "1100" with mi_GunID 3 becomes "1110".
            charArray[mi_GunID - 1] = '1';
            // The string is rebuilt from the edited char array because strings cannot be changed
            // in place.
            StaticVariables.strUnlockedSnipers = string.Empty;

            foreach (char ch in charArray)
            {
				StaticVariables.strUnlockedSnipers += ch.ToString();
            }
        }
        else
        {
			Debug.Log ("---- AdManager  Success");
			if (mg_WarnPanel.activeInHierarchy)
			{
				mg_WarnPanel.SetActive (false);
			}

			char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();

			charArray[mi_GunID - 1] = '1';
			StaticVariables.strUnlockedAssaults = string.Empty;

			foreach (char ch in charArray)
			{
				StaticVariables.strUnlockedAssaults += ch.ToString();
			}
        }
            

    }

	void ShowGunEffect ()
	{
        GunChangeEffect.Play();
	}

	/// <summary>
	/// Clears the static reference only if it is set.
	/// </summary>
	void Disable ()
	{
		if(_instance != null)
		{
			_instance = null;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Polled each frame, so the no-ads button disappears as soon as the NoAds preference
		// becomes "true", even if that happens while the page is open.
		if (PlayerPrefs.GetString ("NoAds", "false") == "true")
		{
			mg_BtnNoads.SetActive (false);
		}
	}

	/// <summary>
	/// Central handler for the screen's buttons, keyed by the button's name string. Some cases
	/// reuse others by calling this method again, which replays the click sound each time.
	/// </summary>
	public void OnBtnClick(string _str)
    {
		if (Sound_Manager._instance)
		{
			Sound_Manager._instance.Sound_Button.GetComponent<AudioSource> ().Play ();
		}
		switch (_str) {
		case "Btn_Play":
                if (StaticVariables.mi_Guntype == 1)
                {
					char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();

                    // Owned guns load the level straight away. For a locked sniper, Play falls
                    // through to the coin purchase.
                    if (charArray[mi_GunID - 1] == '1')
                    {
                        LoadLevel();
                    }
                    else
                    {
                        OnBtnClick("Btn_Buy");
                    }
                }
                else
                {
                    char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();
                
                    if (charArray[mi_GunID - 1] == '1')
                    {
                        LoadLevel();
                    }
                    else
                    {
                        // A locked assault gun 2 is offered through the YouTube route, which
                        // unlocks it. Any other locked assault gun goes to the coin purchase.
                        if(mi_GunID == 2)
                        {
                            Debug.Log("---- YOUTUBE SUBSCRIBE");
                            OnBtnClick("Btn_Youtube");
                        }
                        else
                        {
                            Debug.Log("--- This is Locked :::: Call INAPP");
                            OnBtnClick("Btn_Buy");
                        }
                    }
                }
			break;
		case "Btn_NextUpgrade":
                if (StaticVariables.mi_Guntype == 1)
                {
                    // Forward stops at the last model: with 4 guns, mi_GunID never exceeds 4. The
                    // change effect plays even when the index does not move.
                    if (mi_GunID < mg_SniperGuns.Length){
                        mi_GunID += 1;
                        SelectGun(mi_GunID);
                    }
                }
                else
                {
                    if (mi_GunID < mg_AssaultGuns.Length)
                    {
                        mi_GunID += 1;
                        SelectGun(mi_GunID);
                    }
                }
			GunChangeEffect.Play ();
			break;
		case "Btn_PrevUpgrade":
                if (StaticVariables.mi_Guntype == 1)
                {    
                    // Backward stops at gun 1, so the index never reaches 0.
                    if (mi_GunID > 1){
                        mi_GunID -= 1;
                        SelectGun(mi_GunID);
                    }
                }
                else
                {
                    if (mi_GunID > 1)
                    {
                        mi_GunID -= 1;
                        SelectGun(mi_GunID);
                    }
                }
			GunChangeEffect.Play ();
			break;
		case "Btn_Buy":
				AdManagerCheck ();
			break;
		case "Btn_Back":
                Debug.Log("upgrade back btn click");
				// Returns to the menu with level select shown, unlike WatchVideoCloseClick, which
				// clears that flag.
				StaticVariables.mb_ShowLevelsel = true;
				StaticVariables.mb_ShowUpgrade = false;

				MenuHandler._instance.MenuObj.SetActive (true);
				MenuHandler._instance.UpgradeObj.SetActive (false);
			break;
		case "Btn_Youtube":
			// OnYoutube runs one second later and unlocks gun 2 of the current family.
			Invoke ("OnYoutube",1f);
			break;
		case "Btn_StoreM":
                // Hides the current family's models, switches to the store page (index 2) and
                // fades the store panel in.
                Disable_Upgrade();
                StartCoroutine(Enable_UIObj(2));
				OnBtnClick ("Btn_Store");
              
			break;
		case "Btn_Store":
				Call_Store ();
			break;
		case "Btn_Packs":
				Call_Packs ();
			break;
		case "Btn_BackStore":
                
                // Restores the last stored selection for the family, discarding any browsing, then
                // reopens that family's page and shows the model.
                if (StaticVariables.mi_Guntype == 1)
                {
                    mi_GunID = StaticVariables.mi_Selected_Sniper;
                    StartCoroutine(Enable_UIObj(0));
                }
                else
                {
                    mi_GunID = StaticVariables.mi_Selected_Assault;
                    StartCoroutine(Enable_UIObj(1));
                }

                StartCoroutine(Dispaly_Gun(0.2f));

			break;
		case "Btn_UAUpgrades":
			break;
		}
	}

    /// <summary>
    /// Hides only the current family's models. The other family's models keep their state.
    /// </summary>
    void Disable_Upgrade ()
    {
        if (StaticVariables.mi_Guntype == 1)
        {
            for (int i = 0; i < mg_SniperGuns.Length; i++)
            {
                mg_SniperGuns [i].SetActive (false);
            }
        }
        else
        {
            for (int i = 0; i < mg_AssaultGuns.Length; i++)
            {
                mg_AssaultGuns [i].SetActive (false);
            }
        }
    }

    /// <summary>
    /// Activates the store and drives its CanvasGroup alpha from 0 to 1 over 0.5s. iTween calls
    /// SpriteFade on this object for each step.
    /// </summary>
    void Call_Store ()
	{
		mg_Store.SetActive (true);
		iTween.ValueTo(mg_Store.gameObject,iTween.Hash("from",0,"to",1,"Time",0.5f,
			"easetype",iTween.EaseType.linear,
			"OnUpdate","SpriteFade",
			"OnComplete","OnFadeComplete","OnCompleteTarget",gameObject,"onupdatetarget",gameObject));
	}

	/// <summary>
	/// The store object must have a CanvasGroup for the fade callback.
	/// </summary>
	void SpriteFade (float _val)
	{
		mg_Store.gameObject.GetComponent<CanvasGroup> ().alpha = _val;
	}

	/// <summary>
	/// Deactivates an object after a delay, letting a running fade finish before the object turns
	/// off.
	/// </summary>
	IEnumerator DisableObj (float _delay, GameObject _Obj)
	{
		yield return new WaitForSeconds (_delay);
		_Obj.SetActive (false);
	}

	/// <summary>
	/// Switches the tab sprites to Packs, fades the packs panel in over 0.5s and fades the store
	/// from its current alpha to 0 over 0.15s. The store is switched off only after 0.25s, once its
	/// shorter fade has ended.
	/// </summary>
	void Call_Packs ()
	{
		mg_BtnPacks.GetComponent<Image>().sprite = spr_Sel;
		mg_BtnStore.GetComponent<Image>().sprite = spr_Desel;
		mg_Packs.SetActive (true);
		iTween.ValueTo(mg_Packs.gameObject,iTween.Hash("from",0,"to",1,"Time",0.5f,
			"easetype",iTween.EaseType.linear,
			"OnUpdate","SpriteFadeP",
			"OnComplete","OnFadeComplete","OnCompleteTarget",gameObject,"onupdatetarget",gameObject));

		iTween.ValueTo(mg_Store.gameObject,iTween.Hash("from",mg_Store.gameObject.GetComponent<CanvasGroup>().alpha,"to",0,"Time",0.15f,
			"easetype",iTween.EaseType.linear,
			"OnUpdate","SpriteFade",
			"OnComplete","OnFadeComplete","OnCompleteTarget",gameObject,"onupdatetarget",gameObject));
		StartCoroutine (DisableObj (0.25f, mg_Store));
	}

	void SpriteFadeP (float _val)
	{
		mg_Packs.gameObject.GetComponent<CanvasGroup> ().alpha = _val;
	}

	/// <summary>
	/// Shows a recommendation panel on levels 5, 10, 9 and 15 when the suggested gun is locked, and
	/// hides it again if a better gun is already owned. Example on level 5: snipers "1001" lack gun
	/// 2, so the panel opens, but gun 4 is owned, so it closes again. Other levels leave the panel
	/// as it is.
	/// </summary>
	void Check_Warn ()
	{
		if(StaticVariables.mi_CurrentLevel == 5)
		{
            char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();
			// Fixed indices: these branches expect the unlock strings to be long enough to hold
			// each index they read (up to 3 or 4).
			if (charArray[1] != '1')
			{
                Debug.Log("---- Show Upgrade Warn");
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Upgrade you'r Gun, X-Ray Scope recommended";
			}

			if (charArray[2] == '1' || charArray[3] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}

		}
		else if(StaticVariables.mi_CurrentLevel == 10)
		{
			char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();
			if (charArray[2] != '1')
			{
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Sniper Gun Upgrade recommended";
			}

			if (charArray[3] == '1' || charArray[4] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}
		}
		else if(StaticVariables.mi_CurrentLevel == 9)
		{
			char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();
			if (charArray[1] != '1')
			{
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Assault Gun Upgrade recommended.";
			}

			if (charArray[2] == '1' || charArray[3] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}

		}
		else if(StaticVariables.mi_CurrentLevel == 15)
		{
			char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();
			if (charArray[2] != '1')
			{
				mg_WarnPanel.SetActive (true);
				Text_Warnmsg.text = "Assault Gun Upgrade recommended.";
			}


			if (charArray[3] == '1' || charArray[4] == '1')
			{
				mg_WarnPanel.SetActive (false);
			}

		}
	}

	/// <summary>
	/// Stores the new index and redraws after a short delay. Callers are expected to keep ID
	/// between 1 and the gun count.
	/// </summary>
	public void SelectGun(int ID)
	{
		mi_GunID = ID;
		StartCoroutine(Dispaly_Gun(0.05f));
	}

	/// <summary>
	/// Redraw for the current mi_GunID after _delay seconds. It runs the warning check, shows only
	/// the selected model sliding in from x = -5, sets the arrows by position, fills the stats and
	/// picks the buttons. In watch mode the arrows and all play and purchase buttons are hidden, so
	/// the only action offered is the watch page.
	/// </summary>
	public IEnumerator Dispaly_Gun (float _delay)
	{
		yield return new WaitForSeconds (_delay);

        if (!MenuHandler._instance.IsShowWatchToUnlockPage)
        {
			Check_Warn ();
        }

        if (StaticVariables.mi_Guntype == 1)
		{
			for (int i = 0; i < mg_SniperGuns.Length; i++) {
				mg_SniperGuns [i].SetActive (false);
			}
            Debug.Log("gunid=" + mi_GunID);
			mg_SniperGuns[mi_GunID -1].SetActive (true);

            iTween.MoveFrom(mg_SniperGuns[mi_GunID - 1].gameObject, iTween.Hash("x", -5,
                "time", 0.1f, "easetype", iTween.EaseType.linear));

			// The X-ray object is shown for every sniper except gun 1.
			if (mi_GunID == 1)
			{
				mg_XRay.SetActive (false);
			}
			else
			{
				mg_XRay.SetActive (true);
			}

        if (!MenuHandler._instance.IsShowWatchToUnlockPage)
        {
                // Arrows follow the bounds: with 4 snipers, gun 4 hides Next and gun 1 hides Prev.
                if (mi_GunID < mg_SniperGuns.Length)
                {
                    mg_BtnNextS.SetActive(true);
                }
                else
                {
                    mg_BtnNextS.SetActive(false);
                }

                if (mi_GunID <= 1)
                {
                    mg_BtnPrevS.SetActive(false);
                }
                else
                {
                    mg_BtnPrevS.SetActive(true);
                }
            }
        else
        {
            mg_BtnNextS.SetActive(false);
            mg_BtnPrevS.SetActive(false);
        }
		}
		else
		{
			for (int i = 0; i < mg_AssaultGuns.Length; i++) {
				mg_AssaultGuns [i].SetActive (false);
			}

			mg_AssaultGuns[mi_GunID -1].SetActive (true);


            iTween.MoveFrom(mg_AssaultGuns[mi_GunID - 1].gameObject, iTween.Hash("x", -5,
                "time", 0.15f, "easetype", iTween.EaseType.linear));

        if (!MenuHandler._instance.IsShowWatchToUnlockPage)
        {
                if (mi_GunID < mg_AssaultGuns.Length)
                {
                    mg_BtnNextA.SetActive(true);
                }
                else
                {
                    mg_BtnNextA.SetActive(false);
                }

                if (mi_GunID <= 1)
                {
                    mg_BtnPrevA.SetActive(false);
                }
                else
                {
                    mg_BtnPrevA.SetActive(true);
                }
            }
        else
        {
            mg_BtnNextA.SetActive(false);
            mg_BtnPrevA.SetActive(false);
        }
		}


		Assign_GunDetails ();

        // Play and unlock-all are shown again here on each redraw. Check_GunAvailability then
        // decides between the Buy button and nothing for the current gun.
        if (!MenuHandler._instance.IsShowWatchToUnlockPage)
        {
			Check_GunAvailability ();
			mg_BtnPlay_S.SetActive (true);
			mg_BtnPlay_A.SetActive (true);
			mg_BtnUnlockAllUpgrades [0].SetActive (true);
			mg_BtnUnlockAllUpgrades [1].SetActive (true);
		}
		else
		{
			mg_BtnYoutube_S.SetActive (false);
			mg_BtnBuy_S.SetActive (false);
			mg_BtnYoutube_A.SetActive (false);
			mg_BtnBuy_A.SetActive (false);
			mg_BtnUnlockAllUpgrades [0].SetActive (false);
			mg_BtnUnlockAllUpgrades [1].SetActive (false);
			mg_BtnPlay_S.SetActive (false);
			mg_BtnPlay_A.SetActive (false);
        } 
	}

	/// <summary>
	/// Fills the current family's name, stat texts and bars. Accuracy and fire rate are treated as
	/// percentages: 80 gives "80 %" and a fill of 0.8. Reload time and magazine are divided by the
	/// family's gun count, so 2 with 4 guns gives a fill of 0.5.
	/// </summary>
	void Assign_GunDetails ()
	{
		if (StaticVariables.mi_Guntype == 1)
		{
			Text_SniperGunName.text = ms_SniperGunNames[mi_GunID -1];

			Text_SniperAccuracy.text = mf_SniperAccuracy[mi_GunID - 1] + " %";
			Text_SniperFireRate.text = mf_SniperFireRate[mi_GunID - 1] + " %";
			Text_SniperReloadTime.text = mf_SniperReloadTime[mi_GunID - 1] + "s";
			Text_SniperMagazine.text = mf_SniperMagazine[mi_GunID - 1].ToString();

			im_SniperAccuracy.fillAmount = mf_SniperAccuracy[mi_GunID - 1] / 100f;
			im_SniperFireRate.fillAmount = mf_SniperFireRate[mi_GunID - 1] / 100f;
			im_SniperReloadTime.fillAmount = mf_SniperReloadTime[mi_GunID - 1] / mg_SniperGuns.Length;
			im_SniperMagazine.fillAmount = mf_SniperMagazine[mi_GunID - 1] / mg_SniperGuns.Length;
		}
		else
		{
			Text_AssaultGunName.text = ms_Assault_GunNames[mi_GunID -1];

			Text_AssaultAccuracy.text = mf_AssaultAccuracy[mi_GunID - 1] + " %";
			Text_AssaultFireRate.text = mf_AssaultFireRate[mi_GunID - 1] + " %";
			Text_AssaultReloadTime.text = mf_AssaultReloadTime[mi_GunID - 1] + "s";
			Text_AssaultMagazine.text = mf_AssaultMagazine[mi_GunID - 1].ToString();

			im_AssaultAccuracy.fillAmount = mf_AssaultAccuracy[mi_GunID - 1] / 100f;
			im_AssaultFireRate.fillAmount = mf_AssaultFireRate[mi_GunID - 1] / 100f;
			im_AssaultReloadTime.fillAmount = mf_AssaultReloadTime[mi_GunID - 1] / mg_AssaultGuns.Length;
			im_AssaultMagazine.fillAmount = mf_AssaultMagazine[mi_GunID - 1] / mg_AssaultGuns.Length;
		}
	}

	/// <summary>
	/// For an owned gun, both the Buy and YouTube buttons are hidden. For a locked gun, Buy is
	/// shown with its coin cost. The YouTube button stays hidden in both cases.
	/// </summary>
	void Check_GunAvailability ()
	{
		if (StaticVariables.mi_Guntype == 1)
		{
            char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();
            if (charArray[mi_GunID - 1] == '1')
            {
                mg_BtnYoutube_S.SetActive(false);
                mg_BtnBuy_S.SetActive(false);
            }
            else
            {
                mg_BtnYoutube_S.SetActive(false);
                mg_BtnBuy_S.SetActive(true);
                Text_SniperCost.text = mi_SniperCost[mi_GunID - 1].ToString();
            }
		}
		else
		{
            char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();
            if (charArray[mi_GunID - 1] == '1')
            {
                mg_BtnYoutube_A.SetActive (false);
                mg_BtnBuy_A.SetActive(false);
            }
            else
            {
                mg_BtnYoutube_A.SetActive(false);
                mg_BtnBuy_A.SetActive(true);
                Text_AssaultCost.text = mi_AssaultCost[mi_GunID - 1].ToString();
            }
		}
	}

	/// <summary>
	/// Saves the shown gun as the family's selection, then records the target scene name in
	/// StaticVariables by level: forest and desert levels use one scene and all others the snow
	/// scene. Finally it loads the loading scene.
	/// </summary>
	public void LoadLevel()
	{
        if (StaticVariables.mi_Guntype == 1)
        {
            StaticVariables.mi_Selected_Sniper = mi_GunID;
        }
        else
        {
            StaticVariables.mi_Selected_Assault = mi_GunID;
        }

        if(StaticVariables._iForestLevels.Contains(StaticVariables.mi_CurrentLevel) || StaticVariables._iDesertLevels.Contains(StaticVariables.mi_CurrentLevel))
        {
            StaticVariables._sSceneToLoad = "Forest_19";
        }
        else
        {
            StaticVariables._sSceneToLoad = "Snow_19";
        }
        SceneManager.LoadScene ("LoadingScene");
	}

    /// <summary>
    /// Page switch: after 0.1s every page is tweened out, scaled to zero and deactivated, and after
    /// another 0.15s only page ID is reactivated at full scale and tweened in. A brief flicker
    /// between pages is expected.
    /// </summary>
    public IEnumerator Enable_UIObj (int ID)
	{
        Debug.LogError("UpgradeManager EnableUIObj ID=" + ID);

        yield return new WaitForSeconds(0.1f);

	for(int i=0;i<mg_UIObjs.Length;i++)
	{
		mg_UIObjs[i].GetComponent<PageAnimHandler>().Call_TweenOut();
		mg_UIObjs[i].gameObject.transform.localScale = Vector3.zero;
		mg_UIObjs[i].gameObject.SetActive(false);
	}

	yield return new WaitForSeconds(0.15f);

		mg_UIObjs[ID].gameObject.SetActive(true);
		mg_UIObjs[ID].gameObject.transform.localScale = Vector3.one;
		mg_UIObjs[ID].GetComponent<PageAnimHandler>().Call_TweenIn();
	}

	/// <summary>
	/// Same sequence as Enable_UIObj for the watch-to-unlock mode, except that the page tweens in
	/// through the overload taking 1.
	/// </summary>
	public IEnumerator Enable_UIObj_WatchPage(int ID)
	{
		yield return new WaitForSeconds(0.1f);

		for (int i = 0; i < mg_UIObjs.Length; i++)
		{
			mg_UIObjs[i].GetComponent<PageAnimHandler>().Call_TweenOut();
			mg_UIObjs[i].gameObject.transform.localScale = Vector3.zero;
			mg_UIObjs[i].gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.15f);

		mg_UIObjs[ID].gameObject.SetActive(true);
		mg_UIObjs[ID].gameObject.transform.localScale = Vector3.one;
		mg_UIObjs[ID].GetComponent<PageAnimHandler>().Call_TweenIn(1);
	}


	/// <summary>
	/// Coin purchase for the gun at mi_GunID. The cost may equal the balance: 300 coins buying a
	/// 300 gun leaves 0. The string is updated, a sound plays and the buy button refreshes. With
	/// too few coins, no coins change and the store purchase with id 1 is requested instead. Both
	/// paths then refresh the unlock-all buttons.
	/// </summary>
	void AdManagerCheck ()
	{
        if (StaticVariables.mi_Guntype == 1)
        {
            if (mi_SniperCost[mi_GunID - 1] <= StaticVariables.mi_TotalCoins)
            {
				Debug.Log ("---- AdManager  Success");
				if (mg_WarnPanel.activeInHierarchy)
				{
					mg_WarnPanel.SetActive (false);
				}
                StaticVariables.mi_TotalCoins -= mi_SniperCost[mi_GunID - 1];

                char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();

                charArray[mi_GunID - 1] = '1';
                StaticVariables.strUnlockedSnipers = string.Empty;

                foreach (char ch in charArray)
                {
                    StaticVariables.strUnlockedSnipers += ch.ToString();
                }

                if (Sound_Manager._instance)
				{
					Sound_Manager._instance.Sound_GunUnlocked.Play();
				}
				Check_GunAvailability ();
            }
            else
            {
                Debug.Log("----  Call Inapp AdManager");
                if (AdManager.instance)
                    AdManager.instance.BuyItem(1, true, null);
            }
        }
        else
        {
            if (mi_AssaultCost[mi_GunID - 1] <= StaticVariables.mi_TotalCoins)
            {
				Debug.Log ("---- AdManager  Success");
				if (mg_WarnPanel.activeInHierarchy)
				{
					mg_WarnPanel.SetActive (false);
				}

				StaticVariables.mi_TotalCoins -= mi_AssaultCost[mi_GunID - 1];

                
                char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();

                charArray[mi_GunID - 1] = '1';
                StaticVariables.strUnlockedAssaults = string.Empty;

                foreach (char ch in charArray)
                {
                    StaticVariables.strUnlockedAssaults += ch.ToString();
                }

                if (Sound_Manager._instance)
				{
					Sound_Manager._instance.Sound_GunUnlocked.Play();
				}
				Check_GunAvailability ();
            }
            else
            {
                Debug.Log("----  Call Inapp AdManager");
                if (AdManager.instance)
                    AdManager.instance.BuyItem(1, true, null);
            }
        }
		Check_BtnVisibility ();
	}

	/// <summary>
	/// Always unlocks gun 2 (index 1) of the current family, whatever gun is selected. Only the
	/// sniper branch hides the warning panel.
	/// </summary>
	void OnYoutube ()
	{

        if (StaticVariables.mi_Guntype == 1)
        {
            char[] charArray = StaticVariables.strUnlockedSnipers.ToCharArray();
            charArray[1] = '1';
            StaticVariables.strUnlockedSnipers = string.Empty;
            
            foreach (char ch in charArray)
            {
                StaticVariables.strUnlockedSnipers += ch.ToString();
            }
            if (mg_WarnPanel.activeInHierarchy)
            {
                mg_WarnPanel.SetActive (false);
            }
        }
        else
        {
            char[] charArray = StaticVariables.strUnlockedAssaults.ToCharArray();
            charArray[1] = '1';
            StaticVariables.strUnlockedAssaults = string.Empty;

            foreach (char ch in charArray)
            {
                StaticVariables.strUnlockedAssaults += ch.ToString();
            }
        }
		Check_GunAvailability ();
	}

    /// <summary>
    /// Copies the reference strings into the unlock strings. Check_BtnVisibility treats that
    /// equality as the fully unlocked state.
    /// </summary>
    public void UnlockAllUpgrades()
    {
        Debug.Log("---- Unlocked Upgrades");
        StaticVariables.strUnlockedSnipers = StaticVariables.strUnlockedSniperRef;
        StaticVariables.strUnlockedAssaults = StaticVariables.strUnlockedAssaultRef;

        Check_GunAvailability();
        Check_BtnVisibility();
    }

    /// <summary>
    /// Hides store and unlock buttons once their goal is reached: full sniper or assault strings,
    /// both together, all levels unlocked, or all of these at once. Each hidden case also hides the
    /// no-ads button. It only ever hides buttons, and nothing here turns them back on.
    /// </summary>
    public void Check_BtnVisibility()
    {
        if(StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef)
        {
            mg_BtnUnlockAllUpgrades[0].SetActive(false);
			mg_BtnNoads.SetActive(false);
        }
        
        if(StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            mg_BtnUnlockAllUpgrades[1].SetActive(false);
			mg_BtnNoads.SetActive(false);
        }

        if(StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && 
            StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef )
        {
            Debug.Log("---- Disable Guns Button");
            mg_BtnStoreUnlockUp.SetActive(false);
			mg_BtnNoads.SetActive(false);
        }
        
        if( StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels && 
            StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef && 
            StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef)
        {
            mg_BtnUnlockAll.SetActive(false);
			mg_BtnNoads.SetActive(false);
        }

        if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels)
        {
            mg_BtnStoreUnlockLvl.SetActive(false);
			mg_BtnNoads.SetActive(false);
        }
    }
}
