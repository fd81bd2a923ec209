/*
 * Holds the setup for a sniper or an assault level and counts kills until the level is complete.
 * On Start, StaticVariables.mi_Guntype picks the mode. Sniper mode collects every dino under one
 * parent. Assault mode builds the current wave's list through Set_Target and sums the children of
 * every wave parent to get the total shown. Each kill calls Check_LevelTargets, which lowers the
 * remaining count, updates the UI and then either sets the LC state or schedules NextWave.
 * NextWave advances _iWavenum, builds that wave's list and reassigns the player. Alert,
 * slow-motion and X-ray calls act on the dino lists built here, so they depend on Start having
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelInfo : MonoBehaviour {

	
	/// <summary>
	/// Set in Awake, with each Awake overwriting it; other scripts reach the level through it.
	/// </summary>
	public static LevelInfo _instance;


	public enum e_PlayerType
	{
		None,
		Sniper,
		Assault
	}
	/// <summary>
	/// Chosen in Start from StaticVariables.mi_Guntype. Check_LevelTargets treats any value other
	/// than Sniper as assault.
	/// </summary>
	public e_PlayerType m_PlayerType;
	public bool isJeepEnable;

	/// <summary>
	/// Keeps Make_AllDinoAlert to one alert at a time; AssignPlayer clears it when a new assault
	/// wave starts.
	/// </summary>
	public bool mb_DinosAlert;

	[System.Serializable]
	public class SniperLevelInfo
	{
		public bool mb_XRayMode;
		public bool mb_WaveBased;
		public bool mb_WeakpointDino;
		public GameObject mg_DinoObj;
		public List<CreateDino> mlist_CreateObj;
		public List<DinoBehaviourHandler> mlist_Dinos;
		
		/// <summary>
		/// Remaining sniper targets: set to the dino count in Start and lowered on each kill.
		/// Completion fires at zero or below.
		/// </summary>
		public int mi_LevelTarget;

	}
	public SniperLevelInfo SniperInfo;

	[System.Serializable]
	public class AssaultLevelInfo
	{
		public Waves[] m_Waves;
	}
	public AssaultLevelInfo AssaultInfo;

	[System.Serializable]
	public class Waves
	{
		public GameObject mg_WaveObj;
		public GameObject mg_DinoObj;
		public List<CreateDino> mlist_CreateObj;
		public List<DinoBehaviourHandler> mlist_Dinos;
		public Transform mt_PlayerPos;
		/// <summary>
		/// Remaining kills in this wave, set by Set_Target to the number of dinos found and lowered
		/// by Check_LevelTargets.
		/// </summary>
		public int mi_TargetsinWaves;

	}


	/// <summary>
	/// Sum of dino children across all waves, used only for the total-targets text in assault mode.
	/// </summary>
	int _iTotalTargets = 0;

	/// <summary>
	/// Index of the active wave. It indexes both m_Waves and stopPoints, so it must stay below both
	/// lengths.
	/// </summary>
	public int _iWavenum=0;
	/// <summary>
	/// Kills across the whole level. It is not reset between waves, so the UI shows a running
	/// count.
	/// </summary>
	int _iKilledCount = 0;

	/// <summary>
	/// Stop positions for the AiCar child, one per wave index.
	/// </summary>
	[SerializeField]public int[] stopPoints;

	public bool needPlayerControl=true;

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		if (StaticVariables.mi_Guntype == 1) {

			m_PlayerType = e_PlayerType.Sniper;

			AssaultInfo.m_Waves [_iWavenum].mg_WaveObj.SetActive (true);

			// Each child of mg_DinoObj is expected to carry a CreateDino, whose first child
			// carries the DinoBehaviourHandler. The second loop reads the list the first loop
			// fills, so their order matters.
			for (int i = 0; i < SniperInfo.mg_DinoObj.transform.childCount; i++) {
				SniperInfo.mlist_CreateObj.Add (SniperInfo.mg_DinoObj.transform.GetChild (i).transform.gameObject.GetComponent<CreateDino> ());
			}
		
			for (int i = 0; i < SniperInfo.mlist_CreateObj.Count; i++) {
				SniperInfo.mlist_Dinos.Add (SniperInfo.mlist_CreateObj [i].transform.GetChild (0).transform.gameObject.GetComponent<DinoBehaviourHandler> ());
			
				SniperInfo.mlist_Dinos [i].mg_Player = GameManager._instance.mg_PlayerIns;
			}
			// For example, five CreateDino children give a level target of 5 and the total text
			// "5".
			SniperInfo.mi_LevelTarget = SniperInfo.mlist_Dinos.Count;
			InGameUIHandler._instance.Text_TtlTargets.text = SniperInfo.mi_LevelTarget + "";
		} else if (StaticVariables.mi_Guntype == 2) {

			m_PlayerType = e_PlayerType.Assault;
			// Only the first wave's list is built here; NextWave builds each later wave when it
			// starts.
			Set_Target ();

			// Counts children of every wave's dino parent; for example, waves with 4, 3 and 5
			// children show a total of 12.
			for (int i = 0; i < AssaultInfo.m_Waves.Length; i++) {
				_iTotalTargets += AssaultInfo.m_Waves [i].mg_DinoObj.transform.childCount;
			}

			InGameUIHandler._instance.Text_TtlTargets.text = _iTotalTargets + "";
		}

		StaticVariables._iSlowMotionCount = 1;

		// Wave-based sniper levels freeze every dino first, and the coroutine then releases them
		// one at a time.
		if (SniperInfo.mb_WaveBased) {

			for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++) {			
				SniperInfo.mlist_Dinos [i].mb_CanMove = false;
			
			}
			StartCoroutine (Call_SniperWaveBase (2));
		
		}
			

		Debug.Log("waveNum "+_iWavenum);

		// Only levels with an AiCar child get a stop point, taken from stopPoints at the current
		// wave index, which is 0 at start.
		if(this.GetComponentInChildren<AiCar>())
		{

			this.GetComponentInChildren<AiCar>().stopPoint = this.stopPoints[_iWavenum];
		}
	
	
	}	


	/// <summary>
	/// Sets each dino running in list order and waits 4 or 5 whole seconds between them, since the
	/// int overload of Random.Range excludes its upper bound.
	/// </summary>
	IEnumerator Call_SniperWaveBase(float _delay)
	{
		for (int i = 0; i < SniperInfo.mlist_Dinos.Count;i++) {
		
			SniperInfo.mlist_Dinos[i].mb_CanMove = true;
			SniperInfo.mlist_Dinos[i].m_DinoState = DinoBehaviourHandler.e_DinoState.Run;

			yield return new WaitForSeconds (Random.Range (4, 6));
		}
	}
	/// <summary>
	/// Appends to the current wave's lists rather than clearing them, so each wave is set up once.
	/// It then sets the wave's kill target to the number of dinos found.
	/// </summary>
	public void Set_Target()
	{
		Debug.Log("------------- SetTarget");

		// The wave object is activated before its dinos are read.
		AssaultInfo.m_Waves [_iWavenum].mg_WaveObj.SetActive (true);

		for (int i = 0; i < AssaultInfo.m_Waves[_iWavenum].mg_DinoObj.transform.childCount; i++) {
			AssaultInfo.m_Waves [_iWavenum].mlist_CreateObj.Add (AssaultInfo.m_Waves [_iWavenum].mg_DinoObj.transform.GetChild (i).transform.gameObject.GetComponent<CreateDino> ());
		}
		Debug.Log ("dinoobj child count=" + AssaultInfo.m_Waves [_iWavenum].mlist_CreateObj.Count);

		for (int i = 0; i < AssaultInfo.m_Waves[_iWavenum].mlist_CreateObj.Count; i++) {
			AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Add (AssaultInfo.m_Waves[_iWavenum].mlist_CreateObj [i].transform.GetChild (0).transform.gameObject.GetComponent<DinoBehaviourHandler> ());
			AssaultInfo.m_Waves [_iWavenum].mlist_Dinos [i].mg_Player = GameManager._instance.mg_PlayerIns;
		}

		AssaultInfo.m_Waves[_iWavenum].mi_TargetsinWaves = AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count;
	}

	public void Check_LevelTargets()
	{
		if (m_PlayerType == e_PlayerType.Sniper) {
			SniperInfo.mi_LevelTarget--;
			_iKilledCount++;
			InGameUIHandler._instance.Text_CurrentTargets.text = _iKilledCount + "";

			// Punches the target panel by half its scale over half a second to mark the kill.
			iTween.PunchScale (InGameUIHandler._instance.mg_TargetPanel.gameObject, 
				iTween.Hash (
					"x", 0.5f,
					"y",0.5f,
					"time", 0.5f
				)
			);

			// The state check stops the LC state and its UI from being triggered again on later
			// kills, or after LF has been set.
			if (SniperInfo.mi_LevelTarget <= 0) {
				if (GameManager._instance.m_GameState != GameManager.e_GameState.LC && GameManager._instance.m_GameState != GameManager.e_GameState.LF) {
					Debug.Log ("----  Sniper Level Tareget Done :::: LC");
					GameManager._instance.m_GameState = GameManager.e_GameState.LC;
					// Shows the LC UI after a 3 second delay. Sounds are stopped only if a
					// Sound_Manager exists.
					StartCoroutine (InGameUIHandler._instance.Show_UIObj (GameManager.e_GameState.LC, 3.0f));
					if (Sound_Manager._instance) {
						Sound_Manager._instance.Stop_AllSounds ();
						Sound_Manager._instance.Sound_Levelcomplete.Play ();
					}
				}
			}
	
		}
	
		else {
		
			// Kills are ignored once the current wave's count is zero, so calls that arrive
			// between waves do not drive it negative.
			if (AssaultInfo.m_Waves [_iWavenum].mi_TargetsinWaves > 0) {

				AssaultInfo.m_Waves [_iWavenum].mi_TargetsinWaves--;
				_iKilledCount++;
				InGameUIHandler._instance.Text_CurrentTargets.text = _iKilledCount + "";

				iTween.PunchScale (InGameUIHandler._instance.mg_TargetPanel.gameObject, 
					iTween.Hash (
						"x", 0.5f,
						"y", 0.5f,
						"time", 0.5f
					)
				);

				if (AssaultInfo.m_Waves [_iWavenum].mi_TargetsinWaves == 0) {
				
					// With 3 waves, clearing wave index 2 ends the level; clearing any earlier
					// wave starts the next one 3 seconds later.
					if (AssaultInfo.m_Waves.Length-1 == _iWavenum) {					
						if (GameManager._instance.m_GameState != GameManager.e_GameState.LC && GameManager._instance.m_GameState != GameManager.e_GameState.LF) {
							Debug.Log ("----  Assault Level Tareget Done :::: LC");
							GameManager._instance.m_GameState = GameManager.e_GameState.LC;
							StartCoroutine (InGameUIHandler._instance.Show_UIObj (GameManager.e_GameState.LC, 3.0f));
						}
					} else {
						// Invoke calls the method by its name string, so renaming NextWave would
						// leave this call with no target.
						Invoke ("NextWave", 3.0f);
					}

				}

			}
		}

	}


	/// <summary>
	/// Fades the screen, increments _iWavenum and builds that wave's list, then AssignPlayer points
	/// those dinos at the player and clears the alert flag. Set_Target must run before
	/// AssignPlayer, because AssignPlayer walks the list that Set_Target fills.
	/// </summary>
	void NextWave()
	{
		StartCoroutine (InGameUIHandler._instance.im_FadeObj.GetComponent<FadeInOut> ().Call_Fade (0.1f, 0.5f));

		_iWavenum++;

		Set_Target ();
		AssignPlayer ();
		Debug.LogError ("---- Activate Next Wave :::: " + _iWavenum);

		InGameUIHandler._instance.Hide_Scratch ();
		InGameUIHandler._instance.StartCoroutine (InGameUIHandler._instance.ShowNextWave ());

		// When isJeepEnable is set, the AiCar child gets the stop point for the new wave index.
		if (isJeepEnable) {
			this.GetComponentInChildren<AiCar>().stopPoint = this.stopPoints[_iWavenum];
		}
		// Below level 6, mb_Reached is cleared so Make_AllDinoAlert holds off, and ReachedTarget
		// is invoked one second later. From level 6 on, an alert is shown instead.
		if (StaticVariables.mi_CurrentLevel < 6) {
			AssaultMovement._instance.mb_Reached = false;
			InGameUIHandler._instance.mg_PlayArea.Invoke ("Call_TweenOut", 0.2f);
			AssaultMovement._instance.Invoke ("ReachedTarget", 1.0f);
		}
		if (StaticVariables.mi_CurrentLevel >= 6) {
			InGameUIHandler._instance.Invoke ("Show_Alert", 1.0f);
		}


	}

	/// <summary>
	/// Sniper mode alerts every dino and also sets weak points when mb_WeakpointDino is on. Assault
	/// mode alerts only the current wave's dinos.
	/// </summary>
	public void Make_AllDinoAlert()
	{
		if(!mb_DinosAlert)
		{
			mb_DinosAlert = true;
			
			if(StaticVariables.mi_Guntype == 1)
			{
				for(int i=0;i<SniperInfo.mlist_Dinos.Count;i++)
				{
					SniperInfo.mlist_Dinos[i].Alert();

					if(SniperInfo.mb_WeakpointDino)
					{
						SniperInfo.mlist_Dinos[i].Set_Wkpt();
					}
				}
			}
			else
			{
				// In assault mode dinos are alerted only after the player has reached the wave
				// position; before that the flag is cleared again, so a later alert still counts.
				if(AssaultMovement._instance.mb_Reached)
				{
					Debug.Log(" Make_AllDinoAlert _iWavenum " +_iWavenum);
					for(int i=0;i<AssaultInfo.m_Waves[_iWavenum].mlist_Dinos.Count;i++)
					{
						AssaultInfo.m_Waves[_iWavenum].mlist_Dinos[i].Alert();		
					}
				}
				else
				{
					mb_DinosAlert = false;
				}
			}
		}
	}

	/// <summary>
	/// Points each dino's mg_Player at the player object. In assault mode it covers only the
	/// current wave and also clears mb_DinosAlert so the new wave can be alerted.
	/// </summary>
	public void AssignPlayer()
	{
		if (StaticVariables.mi_Guntype == 1) {
			for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++) {
				SniperInfo.mlist_Dinos [i].mg_Player = GameManager._instance.mg_PlayerIns.gameObject;
			}	
		} else if (StaticVariables.mi_Guntype == 2) {
			mb_DinosAlert = false;
			for (int i = 0; i < AssaultInfo.m_Waves [_iWavenum].mlist_Dinos.Count; i++) {
				AssaultInfo.m_Waves [_iWavenum].mlist_Dinos [i].mg_Player = GameManager._instance.mg_PlayerIns.gameObject;
			}

		}
	}
	/// <summary>
	/// Sets the GameManager X-ray flag and switches every sniper dino's shader; assault wave dinos
	/// are not touched.
	/// </summary>
	public void Call_XRayMode(bool _isActive)
	{
		if (_isActive) {
			GameManager._instance.mb_XRayOn = true;
			for(int i=0;i<SniperInfo.mlist_Dinos.Count;i++)
			{
				SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Set_TransparancyShader();
			}
		} else {
			GameManager._instance.mb_XRayOn = false;
			for(int i=0;i<SniperInfo.mlist_Dinos.Count;i++)
			{
				SniperInfo.mlist_Dinos[i].GetComponent<DinoBehaviourHandler>().Set_NormalShader();
			}
		}

	}

	/// <summary>
	/// Picks the dino list by GameManager._isSniperLevel rather than the gun type; in assault mode
	/// only the current wave's dinos are slowed.
	/// </summary>
	public void Enable_SlowMotion()
	{
		if (GameManager._instance._isSniperLevel) {
			for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++) {
				SniperInfo.mlist_Dinos [i].GetComponent<DinoBehaviourHandler> ().Call_SlowMotion (true);
			}
		} else {			
			for (int i = 0; i < AssaultInfo.m_Waves [_iWavenum].mlist_Dinos.Count; i++) {
				AssaultInfo.m_Waves [_iWavenum].mlist_Dinos [i].GetComponent<DinoBehaviourHandler> ().Call_SlowMotion (true);
			}

		}
	}

	/// <summary>
	/// Mirror of Enable_SlowMotion, passing false to the same dinos.
	/// </summary>
	public void Disable_SlowMotion()
	{
		if (GameManager._instance._isSniperLevel) {
			for (int i = 0; i < SniperInfo.mlist_Dinos.Count; i++) {
				SniperInfo.mlist_Dinos [i].GetComponent<DinoBehaviourHandler> ().Call_SlowMotion (false);
			}
		} else {			
			for (int i = 0; i < AssaultInfo.m_Waves [_iWavenum].mlist_Dinos.Count; i++) {
				AssaultInfo.m_Waves [_iWavenum].mlist_Dinos [i].GetComponent<DinoBehaviourHandler> ().Call_SlowMotion (false);
			}

		}
	}
}
