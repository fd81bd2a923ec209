/*
 * Sets the gun type from the sniper and assault level lists in StaticVariables and activates the
 * scene object for the current level. With testing on, Awake can replace the current level.
 * Enable_Level, called later, switches to gameplay, enables only the current level's object and
 * asks GameManager to set the initial properties.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class LevelManager : MonoBehaviour {


	public static LevelManager _instance;


	public GameObject[] mg_Levels;
	public int[] mi_LevelTimes;
	public string[] ms_LvlObjmsgs;


	[HeaderAttribute("========== Testing Region ========")]
	public bool Is_Test;
	public int mi_SelectedLevel;

	void Awake()
	{		
		_instance = this;
		// With Is_Test on, mi_SelectedLevel replaces the current level; a level found in neither
		// list keeps the previous gun type.
		if (Is_Test) {
			StaticVariables.mi_CurrentLevel = mi_SelectedLevel;
			if (StaticVariables._iSniperLevels.Contains (StaticVariables.mi_CurrentLevel)) {
				StaticVariables.mi_Guntype = 1;
			}
			if (StaticVariables._iAssaultLevels.Contains (StaticVariables.mi_CurrentLevel)) {
				StaticVariables.mi_Guntype = 2;
			}
		}
		Debug.LogError ("LevelManager currentLevel=" + StaticVariables.mi_CurrentLevel + ":::Guntype = " + StaticVariables.mi_Guntype);
	}

	void Start () {

	}	
	public void Enable_Level()
	{
		// Unlike Awake, this treats any level not in the sniper list as assault.
		if (StaticVariables._iSniperLevels.Contains (StaticVariables.mi_CurrentLevel)) {
			StaticVariables.mi_Guntype = 1;
		} 
		else {
			StaticVariables.mi_Guntype = 2;
		}

		GameManager._instance.m_GameState = GameManager.e_GameState.GamePlay;
		StartCoroutine (InGameUIHandler._instance.Show_UIObj (GameManager.e_GameState.GamePlay, 0.001f));

		for(int i=0;i<mg_Levels.Length;i++)
		{
			mg_Levels[i].SetActive(false);
		}
		// Levels are 1-based, so level 3 enables mg_Levels[2].
		mg_Levels[StaticVariables.mi_CurrentLevel-1].SetActive(true);
		GameManager._instance.Set_InitialProperties();

		if(StaticVariables.mi_CurrentLevel == 17 ) 
		{
			GameManager._instance._playerControl.transform.FindChild("Main Camera").GetComponent<Camera>().farClipPlane = 250.0f;
		}
	}
}
