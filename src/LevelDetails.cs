/*
 * Controls one level tile on the level-selection screen: on Start it gives its parent the locked
 * or unlocked sprite by comparing mi_LevelNum with mi_UnlockedLevels, and the tile for the highest
 * unlocked level makes itself current, animates and shows its details. SelectLevel does the same
 * for any clicked unlocked tile after disabling the other tile animators, and Call_DetailsPanel
 * tints and fades in the mission panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelDetails : MonoBehaviour
{
	public int mi_LevelNum;
	public Sprite spr_Locked, spr_Unlocked;
	public GameObject mg_Level, mg_MissionPanel;
	public Text Text_LevelNum, Text_ReqFireRate, Text_Difficulty, Text_Rewards;
	public int mi_FireRate, mi_Rewards;
	public string ms_Difficulty;
	public Color clr_Sniper, clr_Assault;
	private void Start()
	{
		// The parent's image is what changes sprite, and Check_Lock relies on this having run.
		mg_Level = this.transform.parent.gameObject;
		if(mi_LevelNum>StaticVariables.mi_UnlockedLevels)
			mg_Level.GetComponent<Image>().sprite = spr_Locked;
		else
			mg_Level.GetComponent<Image>().sprite = spr_Unlocked;
		if(mi_LevelNum==StaticVariables.mi_UnlockedLevels)
		{
			this.gameObject.GetComponent<Animator>().enabled = true;
			Call_DetailsPanel();
		}
		if (mi_LevelNum == StaticVariables.mi_UnlockedLevels)
		{
			StaticVariables.mi_CurrentLevel=mi_LevelNum;
			// A level in both lists ends as gun type 2 because the assault check runs second; a
			// level in neither keeps the previous gun type.
			if(StaticVariables._iSniperLevels.Contains(mi_LevelNum))
			{
				StaticVariables.mi_Guntype = 1;
			}
			if(StaticVariables._iAssaultLevels.Contains(mi_LevelNum))
			{
				StaticVariables.mi_Guntype = 2;
			}
		}
	}

	public void Check_Lock()
	{
		if (mi_LevelNum > StaticVariables.mi_UnlockedLevels)
			mg_Level.GetComponent<Image>().sprite = spr_Locked;
		else
			mg_Level.GetComponent<Image>().sprite = spr_Unlocked;
	}

	public void SelectLevel()
	{
		if (mi_LevelNum <= StaticVariables.mi_UnlockedLevels)
		{
			StaticVariables.mi_CurrentLevel = mi_LevelNum;
			Call_DetailsPanel();
			for (int i = 0; i < MenuHandler._instance.animators.Count; i++)
			{
				MenuHandler._instance.animators[i].enabled = false;
			}
			this.gameObject.GetComponent<Animator>().enabled = true;
			// The gun type follows the selected level, so a locked tile changes neither.
			if(StaticVariables._iSniperLevels.Contains(mi_LevelNum))
			{
				StaticVariables.mi_Guntype = 1;
			}
			if(StaticVariables._iAssaultLevels.Contains(mi_LevelNum))
			{
				StaticVariables.mi_Guntype = 2;
			}
		}
		else
		{
			Debug.Log("---- Call Inapp");
		}
	}

	private void Call_DetailsPanel()
	{
		if (StaticVariables._iSniperLevels.Contains(mi_LevelNum))
			mg_MissionPanel.GetComponent<Image>().color = clr_Sniper;
		else
			mg_MissionPanel.GetComponent<Image>().color = clr_Assault;
		// Fades the panel's CanvasGroup alpha from 0 to 1 over a second through SpriteFade, which
		// iTween finds by name.
		iTween.ValueTo(mg_MissionPanel.gameObject, iTween.Hash("from", 0, "to", 1, "Time", 1f, "easetype", iTween.EaseType.linear, "OnUpdate", "SpriteFade", "OnComplete", "OnFadeComplete", "OnCompleteTarget", gameObject, "onupdatetarget", gameObject));
		Text_LevelNum.text = "Mission " + mi_LevelNum;
		Text_ReqFireRate.text = mi_FireRate + " %";
		Text_Rewards.text = mi_Rewards + " %";
		// Only the exact strings Basic, Medium and Hard recolour the text; any other value keeps
		// its current colour.
		if (ms_Difficulty == "Basic")
			Text_Difficulty.color = Color.green;
		else if (ms_Difficulty == "Medium")
			Text_Difficulty.color = Color.yellow;
		else if (ms_Difficulty == "Hard")
			Text_Difficulty.color = Color.red;
		Text_Difficulty.text = ms_Difficulty;
	}

	private void SpriteFade(float _val)
	{
		mg_MissionPanel.gameObject.GetComponent<CanvasGroup>().alpha = _val;
	}
}
