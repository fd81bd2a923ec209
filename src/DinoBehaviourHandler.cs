/// <summary>
//  script attached on Dino
/// </summary>
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Drives one dinosaur's animation state, NavMesh movement, death and hit effects. Each frame
/// Update passes the state enum to the Animator as the integer "AnimCount". While gameplay runs,
/// the dino is alive and its agent is on, it roams to random NavMesh points until alerted by the
/// level-wide alert flag, a player within range or mb_RespondinStart. Once alerted, Check_Behavior
/// sets an agent destination and, half a second later, AttackToPlayer, RunAway or AttackOthers
/// chooses Run, Attack or Idle from the remaining distance. Apply_Damage lowers health and, at
/// zero, plays the death, removes the dino from the level lists and destroys it. Flying dinos skip
/// all agent logic.
/// </summary>
public class DinoBehaviourHandler : MonoBehaviour
{
	//Set_DinoStates
	public bool Is_FlyingDino = false;
	/// <summary>
	/// The order sets the integers sent to "AnimCount" (Idle 0 through Died 6), so reordering
	/// changes what the Animator receives.
	/// </summary>
	public enum e_DinoState
	{
		Idle,
		Walk,
		Run,
		Eat,
		Attack,
		Hurt,
		Died
	}

	public e_DinoState m_DinoState;

	public enum e_DinoBihaviour
	{
		RunAway,
		AttacktoPlayer,
		AttackOthers
	}

	public e_DinoBihaviour m_DinoBihaviour;
	/// <summary>
	/// When true, Start puts the dino in Run and Update runs Check_Behavior instead of roaming,
	/// even before any alert.
	/// </summary>
	public bool mb_RespondinStart = false;

	public GameObject mg_Player; 
	public Animator m_Animator;
	public UnityEngine.AI.NavMeshAgent m_Agent;

	public float mf_HealthVal;
	public Collider[] m_Colliders;
	//RunAway variables
	[Header("RunAway_Obj's")]
	public Transform mt_TargetPos;
	public float mf_WalkSpeed;
	public float mf_RunSpeed;
	float Yval;

	//Attack Variables
	[Header("Attck_Obj's")]
	public float mf_DistoAttack;
	public GameObject AttackOthersObj;
	public bool mb_CanMove;
	Vector3 _relativepos;
	float Distance;
	/// <summary>
	/// Seconds since the last player-distance check in Update, reset every 2 seconds.
	/// </summary>
	float playerCheckInterval = 0;
	/// <summary>
	/// Set only by the proximity check and never cleared here, so one close approach keeps the dino
	/// on Check_Behavior for good.
	/// </summary>
	bool isPlayerReachNear = false;


	//Hit Shader Stuff
	[Header("Blood Effects")]
	public GameObject obj_HitBloodProjector;
	GameObject _bloodEffect;
	GameObject _bloodProjector;
	public GameObject BloodPart;
	[HideInInspector]
	public int _distanceRange=70;//max distance at which dino can get alert;

	//Dino Organ Details
	[Header(" Dino_Organs")]
	public Material mat_Transparancy;
	public Material mat_Normal;
	public GameObject mg_Brain;
	public GameObject mg_Heart;
	public GameObject mg_Lungs;

	public bool mb_Brain = false;
	public bool mb_Heart = false;
	public bool mb_Lungs = false;

	[Header("WeakPoint Details")]
	public List<GameObject> mg_Wkpts;

	//Use-based States
	bool isAttack;
	bool isSlowMotion;

	void Start()
	{
		m_Animator = GetComponent<Animator> ();
		m_Colliders = gameObject.GetComponentsInChildren<Collider>();

		// Flying dinos never fetch m_Agent or set their initial movement.
		if (Is_FlyingDino) {
			return;
		}

		m_Agent=GetComponent<UnityEngine.AI.NavMeshAgent>();

		if (mb_RespondinStart) {
			m_DinoState = e_DinoState.Run;
			mb_CanMove = true;
		}
		else if (m_DinoState == e_DinoState.Walk ||m_DinoState == e_DinoState.Run)
			mb_CanMove = true;
		
		// In sniper X-ray or weakpoint mode, every child collider starts switched off.
		if (GameManager._instance.scr_LevelInfo.SniperInfo.mb_XRayMode || GameManager._instance.scr_LevelInfo.SniperInfo.mb_WeakpointDino)
			Disable_Colliders ();
	}

	/// <summary>
	/// Enables movement, so Update's alerted branches can run.
	/// </summary>
	public void Alert(){
		mb_CanMove = true;
		Yval = transform.position.y;
	}

	void Update()
	{
		// Runs before the game-state and health checks, so the Animator follows m_DinoState even
		// when paused or dead.
		m_Animator.SetInteger("AnimCount",(int)m_DinoState);

		if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay)
			return;
		
		if (Is_FlyingDino)
			return;
		
		// Dead dinos, and those halted by Make_Idle, StopDino or reaching a RunAway target, stop
		// here and skip the proximity check below.
		if(mf_HealthVal<=0||!m_Agent.enabled)
			return;
		
		// Alert sources are checked in order: level-wide alert, then player proximity, then
		// mb_RespondinStart; otherwise the dino roams.
		if(mb_CanMove && mf_HealthVal>0 && GameManager._instance.scr_LevelInfo.mb_DinosAlert)
			Check_Behavior();
		else if( mb_CanMove && mf_HealthVal>0 && isPlayerReachNear)
			Check_Behavior ();
		else if(mb_CanMove && mf_HealthVal>0){			
			
			if ( mb_RespondinStart )
				Check_Behavior ();
			else
				RoamBehaviour ();
		}
		playerCheckInterval += Time.deltaTime;
		if (playerCheckInterval >= 2f) {
			playerCheckInterval = 0;
			// Example: a player 60 units away is inside the 70-unit range, so Alert runs and the
			// next frame takes the proximity branch.
			if (Vector3.Distance (transform.position, GameManager._instance._playerControl.transform.position) < _distanceRange) {
				Alert ();
				isPlayerReachNear = true;
			}
		}
	}

	/// <summary>
	/// Called every frame while alerted, so the destination follows a moving target and a new
	/// delayed callback is queued each frame, each reading remainingDistance 0.5 seconds later.
	/// </summary>
	void Check_Behavior()
	{
		if(m_DinoBihaviour==e_DinoBihaviour.AttacktoPlayer){
			if (m_Agent.enabled == true) {
				// The chase target is the player object's first child, not the root.
				m_Agent.SetDestination (mg_Player.transform.GetChild (0).transform.position);
				Invoke ("AttackToPlayer",0.5f);
			}
		}
		else if (m_DinoBihaviour == e_DinoBihaviour.RunAway) {
			m_Agent.SetDestination (mt_TargetPos.position);
			Invoke ("RunAway", 0.5f);
		} 
		else if (m_DinoBihaviour == e_DinoBihaviour.AttackOthers) {
			if (m_Agent.enabled == true) {
				Invoke ("AttackOthers",0.5f);
				m_Agent.SetDestination (AttackOthersObj.transform.position);
			}
		}			
	}

	/// <summary>
	/// Example with mf_DistoAttack 10: 15 units left gives Run at run speed, or 1 in slow motion; 8
	/// units left turns the dino toward the player, zeroes its speed and enters Attack once.
	/// </summary>
	void AttackToPlayer()
	{
		if (m_Agent.enabled == true) {
			if (m_Agent.remainingDistance > mf_DistoAttack) {
				isAttack = false;
				m_DinoState = e_DinoState.Run;
				m_Agent.speed = isSlowMotion ? 1f : mf_RunSpeed;
			} else if (m_Agent.remainingDistance <= mf_DistoAttack) {
				_relativepos = mg_Player.transform.GetChild (0).transform.position - transform.position;
				Quaternion rotation = Quaternion.LookRotation (_relativepos);
				// Lerp by 2 times deltaTime turns only part of the way per call, giving a gradual
				// turn.
				transform.rotation = Quaternion.Lerp (transform.rotation, rotation, 2f * Time.deltaTime);

				if (!isAttack) {
					m_Agent.speed = 0f;
					isAttack = true;
					m_DinoState = e_DinoState.Attack;

					if (Sound_Manager._instance) {
						Sound_Manager._instance.Sound_DinoAttack.Play ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Same distance rule as AttackToPlayer, but with no turning toward the target.
	/// </summary>
	void AttackOthers()
	{
		if (m_Agent.enabled == true) {
			if (m_Agent.remainingDistance > mf_DistoAttack) {
				isAttack = false;
				m_DinoState = e_DinoState.Run;
				m_Agent.speed = isSlowMotion ? 1f : mf_RunSpeed;
			} else if (m_Agent.remainingDistance<=mf_DistoAttack &&  !isAttack) {
				m_Agent.speed = 0f;
				isAttack = true;
				m_DinoState = e_DinoState.Attack;
				if (Sound_Manager._instance)
					Sound_Manager._instance.Sound_DinoAttack.Play ();
			}
		}
	}

	/// <summary>
	/// Deals 10 damage only for AttacktoPlayer dinos, so the other behaviours never hurt the player
	/// through it.
	/// </summary>
	public void DamagetoPlayer()
	{
		Debug.Log ("DamagetoPlayer ");
		if (m_DinoBihaviour == e_DinoBihaviour.AttacktoPlayer)
			playercontroller._instance.ApplyDamagetoPlayer (10);
	}

	/// <summary>
	/// Shows the scratch overlay, enables the camera's RGB filter and has GameManager run Call_LF
	/// after 1 second.
	/// </summary>
	void SetTime()
	{
		InGameUIHandler._instance.Show_Scratch (0.75f);
		Camera.main.GetComponent<CameraFilterPack_Color_RGB> ().enabled = true;
		GameManager._instance.Invoke ("Call_LF", 1f);
	}

	/// <summary>
	/// Within 0.1 units of the target the dino idles and its agent is turned off, so Update stops
	/// driving it, and the level is set to end with the "Target RanAway" reason after 1 second.
	/// </summary>
	void RunAway()
	{
		if(!m_Agent.enabled) return;

		if (m_Agent.remainingDistance > 0.1f) {
			m_DinoState = e_DinoState.Run;
			m_Agent.speed = isSlowMotion ? 1f : mf_RunSpeed;
		} else {
			m_DinoState = e_DinoState.Idle;
			m_Agent.enabled = false;

			Debug.Log ("---- LF Due to Dino RanAway"+name);
			InGameUIHandler._instance.Text_LFReason.text = "Target RanAway";
			GameManager._instance.Invoke ("Call_LF", 1f);
		}
	}

	void RoamBehaviour()
	{	Vector3 randompos;
		UnityEngine.AI.NavMeshHit outhit;
		// A new wander point is chosen only when the current destination is less than 5 units
		// away.
		if (m_Agent.remainingDistance < 5f) {
			m_Agent.speed = isSlowMotion ? 1f : mf_WalkSpeed;
			m_DinoState = e_DinoState.Walk;

			// A random point up to 50 units from the dino is snapped to the nearest NavMesh
			// position within 50 units.
			randompos = Random.insideUnitSphere * 50f;
			randompos += transform.position;

			UnityEngine.AI.NavMesh.SamplePosition (randompos, out outhit, 50f,UnityEngine.AI.NavMesh.AllAreas);
			Vector3 desPos = outhit.position;
			m_Agent.SetDestination (desPos);
		}
	}

	/// <summary>
	/// _shotval selects the shot name: 0 head, 1 brain, 2 heart, 3 lung, 4 body. Any other value
	/// still runs the removal and destruction but leaves m_DinoState unchanged.
	/// </summary>
	public void Apply_Damage(float _val,int _shotval)
	{
		if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay)
			return;
		if(mf_HealthVal>0)
		{
			mf_HealthVal -= _val;
		}
		if(mf_HealthVal<=0)
		{	
			// Clamps overkill, e.g. 30 health minus 50 damage gives -20, stored as 0.
			mf_HealthVal = 0f;
			if (!Is_FlyingDino)
				m_Agent.enabled = false;

			// Turns the Animator back on after Make_Idle or StopDino so the Died state can
			// animate.
			m_Animator.enabled = true;

			if (_shotval == 0) {			// Head
				InGameUIHandler._instance.Show_ShotName ("Head Shot");
				m_DinoState = e_DinoState.Died;
				if (Is_FlyingDino) {
					if (GetComponent<hoMove> ())
						GetComponent<hoMove> ().Stop ();
					if (GetComponent<iTween> ())
						iTween.Stop (gameObject);
					if (GetComponent<hoMove> ())
						GetComponent<hoMove> ().enabled = false;

					if(Camera.main.GetComponent<BleedBehavior>())
						Camera.main.GetComponent<BleedBehavior> ().enabled = false;

					// With Unity's default gravity, the added Rigidbody makes the stopped flyer
					// fall.
					gameObject.AddComponent<Rigidbody> ();
				}
					
			} else if (_shotval == 1) {		// Brain 
				InGameUIHandler._instance.Show_ShotName ("Brain Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance)
					Sound_Manager._instance.Sound_DinoDie.Play ();	
			} else if (_shotval == 2) {		//Heart
				InGameUIHandler._instance.Show_ShotName ("Heart Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance)
					Sound_Manager._instance.Sound_DinoDie.Play ();				

			} else if (_shotval == 3) {		//Lung
				InGameUIHandler._instance.Show_ShotName ("Lung Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance)
					Sound_Manager._instance.Sound_DinoDie.Play ();				

			} else if (_shotval == 4) {		//body
				if (Is_FlyingDino) {
					if (GetComponent<hoMove> ())
						GetComponent<hoMove> ().Stop ();
					if (GetComponent<iTween> ())
						iTween.Stop (gameObject);
					if (GetComponent<hoMove> ())
						GetComponent<hoMove> ().enabled = false;

					if(Camera.main.GetComponent<BleedBehavior>())
						Camera.main.GetComponent<BleedBehavior> ().enabled = false;

					gameObject.AddComponent<Rigidbody> ();
				}

				InGameUIHandler._instance.Show_ShotName ("Body Shot");
				m_DinoState = e_DinoState.Died;
				if (Sound_Manager._instance)
					Sound_Manager._instance.Sound_DinoDie.Play ();
			}

			// The dino leaves the sniper list or the current wave's list before Check_LevelTargets
			// runs, so that check sees it gone.
			if (GameManager._instance._isSniperLevel) {
				GameManager._instance.scr_LevelInfo.SniperInfo.mlist_Dinos.Remove (this);
			}
			else{
				GameManager._instance.scr_LevelInfo.AssaultInfo.m_Waves[GameManager._instance.scr_LevelInfo._iWavenum].mlist_Dinos.Remove(this);
			}
			Invoke ("Disable_Colliders",0f);
			GameManager._instance.scr_LevelInfo.Check_LevelTargets ();
			// Destruction at 3.5 seconds follows PlayDinoDieEffect at 3.2 seconds, so the effect
			// still reads a live position.
			Object.Destroy (this.gameObject, 3.5f);
			Debug.Log ("Destroy Dino");
			Invoke ("PlayDinoDieEffect", 3.2f);

			if (gameObject.GetComponent<MapMarker> ()) {
				gameObject.GetComponent<MapMarker> ().isActive = false;
				gameObject.GetComponent<MapMarker> ().markerSprite = null;
			}
		}
	}

	void PlayDinoDieEffect()
	{
		// Turning the shared effect object off and then on restarts it at this dino's position.
		InGameUIHandler._instance.DinoDieEffect.SetActive (false);
		InGameUIHandler._instance.DinoDieEffect.transform.position = this.gameObject.transform.position;
		InGameUIHandler._instance.DinoDieEffect.SetActive (true);
		InGameUIHandler._instance.Hide_Scratch ();
	}

	void Disable_Colliders()
	{
		// Uses the array cached in Start, which includes colliders on child objects.
		foreach (Collider mc_Collider in m_Colliders) {
			mc_Collider.enabled = false;
		}
	}

	public void Make_Idle()
	{
		// With the agent off, Update returns early, so neither behaviour nor the proximity check
		// runs again until the agent is re-enabled.
		m_Agent.enabled = false;
		m_Animator.enabled = false;
		mb_CanMove = false;
	}

	public void Activate_BloodProjector(RaycastHit hit)
	{
		// Blood particles face away from the hit surface; the projector goes 7 units along the
		// dino's right, is parented to the hit transform so it moves with it, and aims at the hit
		// point.
		_bloodEffect = Object.Instantiate (BloodPart, hit.point, Quaternion.FromToRotation (Vector3.up,hit.normal));
		_bloodProjector = Object.Instantiate (obj_HitBloodProjector, hit.point, Quaternion.identity);
		_bloodProjector.transform.position = _bloodEffect.transform.position + transform.right * 7f;

		_bloodProjector.transform.parent = hit.transform;
		_bloodProjector.transform.LookAt (hit.point);

		if (Sound_Manager._instance)
			Sound_Manager._instance.Sound_BloodSplit.Play ();

	
	}

	void Set_Organs(bool _isActive)
	{
		// Only the first flagged organ is toggled, in the order brain, heart, lungs.
		if (_isActive == true) {
			if (mb_Brain)
				mg_Brain.SetActive (true);
			else if (mb_Heart)
				mg_Heart.SetActive (true);
			else if (mb_Lungs)
				mg_Lungs.SetActive (true);
		} 
		else {
			if (mb_Brain)
				mg_Brain.SetActive (false);
			else if (mb_Heart)
				mg_Heart.SetActive (false);
			else if (mb_Lungs)
				mg_Lungs.SetActive (false);
		}
	}

	public void Set_TransparancyShader()
	{
		// Swaps the first child's skinned mesh to the transparent material and reveals the flagged
		// organ; Set_NormalShader reverses both steps.
		transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material = mat_Transparancy;
		Set_Organs (true);
	}

	public void Set_NormalShader()
	{
		transform.GetChild (0).GetComponent<SkinnedMeshRenderer> ().material = mat_Normal;
		Set_Organs (false);
	}

	public void Set_Wkpt()
	{
		// All weak points are hidden, then one is shown; Random.Range excludes its upper bound, so
		// with 3 points the index is 0 to 2. An empty list does nothing.
		if (mg_Wkpts.Count > 0) {
			for (int i = 0; i < mg_Wkpts.Count; i++) {
				mg_Wkpts [i].SetActive (false);
			}
			int r=Random.Range (0, mg_Wkpts.Count);
			mg_Wkpts[r].SetActive (true);
		}
	}

	public void Call_SlowMotion(bool _status)
	{
		isSlowMotion = _status;
		if (_status) {				// slomo activated
			// Animations also run at half speed while slow motion is on.
			m_Animator.speed = 0.5f;
			// In slow motion the agent moves at a fixed speed of 1 whatever its state, and the
			// behaviour callbacks keep it there; leaving slow motion restores walk or run speed,
			// and other states keep the current speed.
			m_Agent.speed = 1f;
		} 
		else {						// sloomo deactivated
			
			m_Animator.speed = 1f;
			if (m_DinoState == e_DinoState.Walk) {
				m_Agent.speed = mf_WalkSpeed;
			} else if (m_DinoState == e_DinoState.Run) {
				m_Agent.speed = mf_RunSpeed;
			}
		}
	}

	//when this script is active dino will be stopped
	public void StopDino()
	{
		// With the agent off, Update returns early, so the dino stays frozen until StartDino.
		m_Animator.enabled = false;
		m_Agent.enabled = false;
	}

	// when this script is enabled we can make dino active again.
	public void StartDino()
	{
		// mb_CanMove is left unchanged, so movement resumes only if it was already true or a later
		// alert sets it.
		m_Animator.enabled = true;
		m_Agent.enabled = true;
	}

}
