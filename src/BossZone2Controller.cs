/*
 * Runs a second boss that alternates two phases. In the attack phase it follows its path with
 * escorts from one spawn group and fires twin shots when facing its target. Starting time2Angry
 * seconds after StartFighting, it turns angry, removes the escorts, jumps to one end of a
 * four-point route in TangryMoveTargets and tweens along it leg by leg with DOTween, firing
 * artillery from the barrels that suit each leg. At the route's end StopAngry teleports it into a
 * random zone, spawns that zone's escorts and restarts the timer. Damage counts only once every
 * escort is counted dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Apex.Services;
using Apex.Messages;
using DG.Tweening;

public class BossZone2Controller : TankEnemyController, IHandleMessage<UnitNavigationEventMessage> {
	/// <summary>
	/// Consumes navigation events for this object only, and Stuck also ends the subscription.
	/// </summary>
	void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
	{
		if (this == null) {
			return;
		}
		if (message.entity != gameObject || message.isHandled) {
			return;
		}

		if (message.eventCode == UnitNavigationEventMessage.Event.WaypointReached) {
			message.isHandled = true;
			return;
		}
		if (message.eventCode == UnitNavigationEventMessage.Event.Stuck) {
			GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);
			message.isHandled = true;
			isDestination = true;
			return;
		}

		if(message.eventCode == UnitNavigationEventMessage.Event.DestinationReached) {
			message.isHandled = true;
			return;
		}

		if (message.eventCode == UnitNavigationEventMessage.Event.StoppedNoRouteExists) {
			message.isHandled = true;
			isDestination = true;
		}
	}
	public Transform NormalPoints, SpecialPoints;
	public BULLETTYPE SpecialCurrBulletType;
	private Bullet _specialCurrBullet;
	private int _icurrSPoint;
	private bool _isDelay2ShootS;
	private int _targetZone;

	public float time2Angry = 20;

	public Transform TangryMoveTargets;
	private int _currTarget, _preTarget, _desTarget, _startTarget, _changeTargetDir;
	public float flingerAtNodeForSecond;
	private List < TankController> _TCsupports = new List < TankController>();
	public float fmoveTime1 = 5;
	public float fmoveTime2 = 10;
	public Transform Tzones, TsupportSpwanPoints;
	public GameObject PfbSuport;
	private Vector3 _dir;
	private int _enemyDieCount, _enemyDieMaxCount;
	private GameObject _GOplayer;
	private bool isStart;

	// Use this for initialization
	void Start () {
		// Escorts of zone 0 appear at once, but the anger timer starts only in StartFighting.
		base.Start ();
		DOTween.Init ();
		_GOplayer = GameObject.FindWithTag("Player");
		_specialCurrBullet = GetBullet (SpecialCurrBulletType);
		CallSupport (0);
		action = (int)Action.ATTACK;
		GamePlay.Instance.EnemyList.Add (gameObject.GetComponent <EnemyController > ());
	}
	public void StartFighting(){
		// isStart keeps repeat calls from starting a second anger timer.
		if (isStart) {
			return;
		}
		isStart = true;
		StartCoroutine (Waiting4Angry(time2Angry));
		TutorialHandle.Instance.ShowTutorial (TutorialHandle.TUTORIAL.BOSS_2);
	}
	// Update is called once per frame
	void Update () {
		// Targets are searched only in the attack phase, since the angry route is fixed.
		if (action == (int)Action.ATTACK) {
			FindTarget ();	
		}
		ActionProcess ();
	}
	void ActionProcess(){
		switch (action) {
		case (int)Action.ATTACK:
			NormalAttack ();
			break;
		case (int)Action.ANGRY:
			AngryAttack ();
			break;
		default:
			break;
		}
	}

	private void NormalAttack(){
		// Attacks only when _isDetect and _isFace are both set; otherwise it turns and keeps
		// moving.
		if (_isDetect && _isFace) {
			Attack ();
		} else {
			Rotate2Move ();
			FollowPath ();
		}
	}
	private void AngryAttack(){
		AngryShoot ();
	}

	private void AngryShoot(){
		if (ReLoadS ()) {
			if (gameObject.GetComponent<AnimationController> () != null) {
				gameObject.GetComponent<AnimationController> ().Shot (WrapMode.Once);
			}
			// _targetZone picks the barrels: 0 fires both, while 1 and 2 fire one side, which
			// swaps with the travel direction. From point 0 the legs give zones 2, 0, 1, so child
			// 0, both, then child 1. From point 3 they give 1, 0, 2, which also resolves to child
			// 0, both, then child 1.
			switch (_targetZone) {
			case 0:
				Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (0));
				Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (1));
				break;
			case 1:
				if (_startTarget == 0) {
					Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (1));
				} else {
					Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (0));
				}
				break;
			case 2:
				if (_startTarget == 0) {
					Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (0));
				} else {
					Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (1));
				}
				break;
			default:
				Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (0));
				Shooting (PbfArtilleryBullet, _specialCurrBullet, SpecialPoints.GetChild (1));
				break;
			}
			_isDelay2ShootS = true;
			StartCoroutine (Delay2ShootS (_specialCurrBullet.rps));
		}
	}

	private void StopAngry(){
		// Random.Range(0, 100) mod the zone count picks a zone. If the player is within 1.5 of its
		// point, the zone's first child is used instead, so the boss does not land on the player.
		// Escort groups use the same index, so TsupportSpwanPoints needs a child for every zone.
		int i = Random.Range (0, 100)%Tzones.childCount;
		Vector3 iPos = Tzones.GetChild (i).position;
		bool _badjust = false;
		if (Apex.UnityExtensions.Approximately (iPos, _GOplayer.transform.position, 1.5f)) {
			iPos = Tzones.GetChild (i).GetChild(0).position;
			_badjust = true;
		}
		// Turret parts are zeroed so they line up with the hull after the jump.
		Body.localEulerAngles = Vector3.zero;
		Gun.localEulerAngles = Vector3.zero;
		transform.position = iPos;
		if (_badjust) {
			transform.LookAt(Tzones.GetChild (i).GetChild(0).position);
		} else {
			transform.LookAt(Tzones.GetChild (i).position);			
		}
		CallSupport (i);
		StartCoroutine(Waiting4Angry(time2Angry));
		action = (int)Action.ATTACK;
	}
	/// <summary>
	/// action must become ANGRY before StartAngry, which returns at once in ATTACK. Pathing is
	/// halted before the tween takes over.
	/// </summary>
	IEnumerator Waiting4Angry(float time){
		yield return new WaitForSeconds (time);
		action = (int)Action.ANGRY;
		_unit.Stop ();
		StartAngry ();
		Move2Target ();
	}

	/// <summary>
	/// Each finished tween calls this again, chaining legs until the destination is reached and
	/// StopAngry ends the phase. Legs take fmoveTime1 (5 s), except the middle leg between points 1
	/// and 2, which takes fmoveTime2 (10 s).
	/// </summary>
	void Move2Target(){
		if (_currTarget == _desTarget) {
			StopAngry ();
			return;
		}
		float _ftime = fmoveTime1;
		ChangeAngryTarget ();
		if ( (_preTarget == 2 && _currTarget == 1) || (_preTarget == 1 && _currTarget == 2) ) {
			_ftime = fmoveTime2;
		}
		transform.DOMove (TangryMoveTargets.GetChild (_currTarget).position, _ftime).SetEase (Ease.Linear).OnComplete (Move2Target);
	}

	/// <summary>
	/// Sets the facing and checks again after 0.1 s, reapplying it until the world angles are
	/// within 1 degree.
	/// </summary>
	IEnumerator DelayRotate(Vector3 dir){
		transform.localEulerAngles = dir;
		yield return new WaitForSeconds (0.1f);
		if (!Apex.UnityExtensions.Approximately (transform.eulerAngles, dir, 1)) {
			transform.localEulerAngles = dir;
			print ("Change rotation: " + transform.eulerAngles);
			StartCoroutine (DelayRotate (dir));
		}
	}
	private void StartAngry(){
		if (action == (int)Action.ATTACK) {
			print ("action 1");
			return;			
		}

		DeleteSuport ();
		// Random.Range(0, 100) mod 2 picks the direction with even odds: from point 3 to 0 facing
		// 180 degrees, or from point 0 to 3 facing 0.
		_desTarget  = Random.Range(0, 100)%2;
		if (_desTarget == 0) {
			_currTarget = 3;
			_changeTargetDir = -1;
			StartCoroutine (DelayRotate (Vector3.up * 180));
		} else {
			StartCoroutine (DelayRotate (Vector3.zero));
			_currTarget = 0;
			_desTarget =3;
			_changeTargetDir = 1;
		}
		_startTarget = _currTarget;
		transform.position = TangryMoveTargets.GetChild (_currTarget).position;
	}

	/// <summary>
	/// Nothing changes once the destination is reached. Resetting Body, Gun and Model lets the
	/// LookAt turn the whole tank toward the next point.
	/// </summary>
	public void ChangeAngryTarget(){
		_preTarget = _currTarget;
		if (_currTarget != _desTarget) {
			_currTarget = GetCurrTarget();
			_targetZone = GetTargetZone ();
			Body.localEulerAngles = Vector3.zero;
			Gun.localEulerAngles = Vector3.zero;
			Model.localEulerAngles = Vector3.zero;
			transform.LookAt (TangryMoveTargets.GetChild (_currTarget).position);
			print ("change target:\ncurrTarget: " + _currTarget + "\nrotation: " + transform.localRotation);
		}
	}

	private int GetCurrTarget(){
		_currTarget += _changeTargetDir;
		return _currTarget;
	}

	private int GetTargetZone(){
		int rt = 0;
		switch (_currTarget) {
		case 0:
			rt = 2;
			break;
		case 1:
			if (_preTarget == 0) {
				rt = 2;
			} else {
				rt = 0;
			}
			break;
		case 2:
			if (_preTarget == 1) {
				rt = 0;
			} else {
				rt = 1;
			}
			break;
		case 3:
			rt = 1;
			break;
		default:
			rt = 0;
			break;
		}
		return rt;
	}

	/// <summary>
	/// Returns early without spawn points or a prefab, leaving the counters as they were. Otherwise
	/// it resets both counters and spawns one escort at each point of the group, skipping points
	/// within 1 unit of the player.
	/// </summary>
	public void CallSupport(int zone){		
		if ((TsupportSpwanPoints == null) || (TsupportSpwanPoints.childCount == 0) || PfbSuport == null) {
			return;
		}
		_enemyDieCount = 0;
		_enemyDieMaxCount = 0;
		for (int i=0; i < TsupportSpwanPoints.GetChild (zone).childCount; i++) {
			Transform spawnPoint = TsupportSpwanPoints.GetChild (zone).GetChild (i);
			if( !Apex.UnityExtensions.Approximately(spawnPoint.position, _GOplayer.transform.position, 1)){
				GameObject support = Instantiate (PfbSuport, spawnPoint.position, spawnPoint.rotation);
				GamePlay.Instance.EnemyList.Add(support.GetComponent <EnemyController > ());
				support.transform.parent = Clone;
				_TCsupports.Add (support.GetComponent<TankController> () );
				// Only spawned escorts are counted, so if every point is skipped the maximum stays
				// 0 and the boss takes damage at once.
				_enemyDieMaxCount++;
			}
		}
	}

	private void DeleteSuport(){
		foreach (TankController item in _TCsupports) {
			if (item != null) {
				if (item.PbfHealthBar) {
					Destroy (item.PbfHealthBar);
				}
				Destroy (item.gameObject);
			}
			// Escorts removed here count as killed, and so do those that died uncounted, so
			// damage is accepted again after a charge.
			_enemyDieCount++;
		}
		_TCsupports.Clear ();
	}
	public bool ReLoadS(){
		if (_isDelay2ShootS) {
			return false;
		}
		return true;
	}

	public IEnumerator Delay2ShootS(float time){
		yield return new WaitForSeconds (time);
		_isDelay2ShootS = false;
	}

	private void CleanDieSP(){
		// i steps back after RemoveAt, so the entry that shifts into slot i is checked too.
		for (int i=0; i < _TCsupports.Count; i++) {
			if (_TCsupports [i] == null) {
				_enemyDieCount++;
				_TCsupports.RemoveAt (i--);
			}
		}
	}
	public override void ChangeHP(int hp){
		CleanDieSP ();
		// Destroyed escorts are counted first. With three escorts and two down, 2 < 3 and the
		// damage is ignored.
		if (_enemyDieCount < _enemyDieMaxCount) {
			return;
		}
		base.ChangeHP (hp);
	}


	/// <summary>
	/// bdeath keeps a second call from giving the reward again.
	/// </summary>
	public override void Death(){
		if (bdeath) {
			return;
		}
		bdeath = true;
		ParticleHandler.Instance.InitEffect (ParticleHandler.EFFECT.TANK_DEATH, transform);
		GamePlay.Instance.AddScore (bonusScore);
		if (EtankType != TANK_TYPE.SPAWN) {
			GamePlay.Instance.ChangeQuest (1, QUEST .KILL);
		}
		Destroy (PbfHealthBar);
		GamePlay.Instance.DoneQuest ();
		Destroy (gameObject);
	}
	/// <summary>
	/// Fires one bullet from each of the first two children of NormalPoints per reload.
	/// </summary>
	public override void Shoot(){
		if (ReLoad ()) {
			Shooting (PbfNormalBullet, currBullet, NormalPoints.GetChild(0));
			Shooting (PbfNormalBullet, currBullet, NormalPoints.GetChild(1));
			bdelay2Shoot = true;
			StartCoroutine (Delay2Shoot (currBullet.rps));
		}
	}

}
