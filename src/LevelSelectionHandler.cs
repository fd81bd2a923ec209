/*
 * Runs the level selection screen. Start builds the entry, label, lock and image lists from fixed
 * child slots under _content, then sets locks and in-app buttons from
 * StaticVariables.mi_UnlockedLevels. Picking an unlocked level makes it current, sets the gun type
 * and swaps the menu for the upgrade panel; picking a locked one asks AdManager to buy item 2.
 * GotoUpgrade loads the loading scene with Upgrade as its target. UnlockAllLvls unlocks every
 * level and refreshes the same views.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LevelSelectionHandler : MonoBehaviour {


	/// <summary>
	/// OnDisable clears this and OnEnable restores it, so it is null while the screen is hidden.
	/// </summary>
	public static LevelSelectionHandler _instance;
	public List<GameObject> mlist_Levels;
	public List<Text> mlist_LevelNum;
	public List<Image> mlist_Locks;
	public List<Image> mlist_Stars;

	public List<Sprite> mlist_sprL;
	public List<Sprite> mlist_sprUL;
	public List<Image> mlist_LvlImages;

	public ScrollRect _scrRect;
	public Transform _content;
	public RectTransform _contentRect;



	public GameObject mg_BtnStoreUnlockUp;
	public Scrollbar _horzBar;

	public GameObject UpgradeObj;

	public GameObject mg_BtnUnlockAll;

	void Awake()
	{
		_instance = this;
	}

	void OnEnable()
	{
		if(_instance == null)
		{
			_instance = this;
		}
		Set_ScrollOnPosition ();
	}
	void OnDisable()
	{
		if (_instance) {
			_instance = null;
		}
	
	}

	void Start () {
		// Each level entry must hold its number text at child 2, its lock at child 3 and its level
		// image at child 6. Labels are 1-based, so the first entry reads LEVEL 1.
		for (int i = 0; i < _content.transform.childCount; i++) {
			mlist_Levels.Add (_content.transform.GetChild (i).gameObject);
			mlist_LevelNum.Add (_content.transform.GetChild (i).GetChild (2).gameObject.GetComponent<Text>());

			mlist_Locks.Add (_content.transform.GetChild (i).GetChild (3).gameObject.GetComponent<Image>());
			mlist_LvlImages.Add (_content.transform.GetChild (i).GetChild (6).gameObject.GetComponent<Image>());
			mlist_LevelNum [i].text = "LEVEL " + (i + 1);
		}
		Check_Locks();
		Check_InappBtnVis ();
	}

	void Check_Locks()
	{
		// Entries below mi_UnlockedLevels show their image without a lock, and the rest up to
		// mi_TotalLevels show the lock, so each list needs at least mi_TotalLevels entries.
		for (int i = 0; i < StaticVariables.mi_UnlockedLevels; i++) {
			mlist_Locks [i].enabled = false;
			mlist_LvlImages [i].enabled = true;
		}
		for (int i = StaticVariables.mi_UnlockedLevels; i < StaticVariables.mi_TotalLevels; i++) {
			mlist_Locks [i].enabled = true;
			mlist_LvlImages [i].enabled = false;
		}

		for (int i = 0; i < StaticVariables.mi_UnlockedLevels; i++) {
			mlist_LvlImages [i].color = new Color (1, 1, 1, 1);
		}

	}
	public void Set_ScrollOnPosition()
	{

		// Each time the screen is enabled, every entry starts at zero scale and springs to full
		// size over half a second.
		for (int i = 0; i < mlist_Levels.Count; i++) {
			mlist_Levels [i].transform.localScale = Vector3.zero;
		}
		for (int i = 0; i < mlist_Levels.Count; i++) {
			iTween.ScaleTo (mlist_Levels [i].gameObject, iTween.Hash ("Scale", Vector3.one, "time", 0.5, "easetype", iTween.EaseType.spring));
		}

		// Scrolls toward the furthest unlocked level; for example, 10 of 20 unlocked gives 0.5 -
		// 0.08 = 0.42. With two or fewer unlocked, the bar is left where it is.
		if (StaticVariables.mi_UnlockedLevels > 2) {
			_horzBar.value = ((float)StaticVariables.mi_UnlockedLevels / StaticVariables.mi_TotalLevels)-0.08f;

		}
	}

	public void Select_Level(int _val)
	{
		if (Sound_Manager._instance) {
			Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();
		}
		

		// _val is the 1-based level number, so any value up to mi_UnlockedLevels is playable.
		if (_val <= StaticVariables.mi_UnlockedLevels) {
			StaticVariables.mi_CurrentLevel = _val;
			
			if (StaticVariables._iSniperLevels.Contains (_val)) {
				StaticVariables.mi_Guntype = 1;
			}
			if (StaticVariables._iAssaultLevels.Contains (_val)) {
				StaticVariables.mi_Guntype = 2;
			}

			MenuHandler._instance.UpgradeObj.SetActive (true);
			MenuHandler._instance.MenuObj.SetActive (false);

		} else {
			Debug.Log ("--- This is Locked Level ---- Call Inapp");

			if(AdManager.instance)
			{
				AdManager.instance.BuyItem (2, true, null);
			}
		
		}

	}

	public void GotoUpgrade()
	{
		Debug.Log("---- Selected_Lvl :::: " + StaticVariables.mi_CurrentLevel);
		StaticVariables._sSceneToLoad = "Upgrade";
		SceneManager.LoadScene ("LoadingScene");
	}

	public void OnBtnClick (string _str)
	{
		if (Sound_Manager._instance) {
			Sound_Manager._instance.Sound_Button.GetComponent<AudioSource>().Play();
		}
		switch (_str) {
		case "Btn_UALevels":
			break;

		}
	}

	public void UnlockAllLvls()
	{
		StaticVariables.mi_UnlockedLevels = StaticVariables.mi_TotalLevels;
		Check_Locks ();
		Check_InappBtnVis ();
	}

	public void Check_InappBtnVis()
	{
		// The unlock-levels buttons hide once every level is open. The store unlock button hides
		// once both weapon strings match their reference strings, and the unlock-all button hides
		// only when both conditions hold.
		if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels) {
			for (int i = 0; i < MenuHandler._instance.mg_BtnUAlvls.Length; i++) {
				MenuHandler._instance.mg_BtnUAlvls [i].SetActive (false);
			}
		}
		if (StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
			StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef) {
			mg_BtnStoreUnlockUp.SetActive (false);
		}
		if (StaticVariables.mi_UnlockedLevels == StaticVariables.mi_TotalLevels &&
			StaticVariables.strUnlockedSnipers == StaticVariables.strUnlockedSniperRef &&
			StaticVariables.strUnlockedAssaults == StaticVariables.strUnlockedAssaultRef) {
			mg_BtnUnlockAll.SetActive (false);
		}
	}

}
