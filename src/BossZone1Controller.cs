/*
 * Runs a boss tank that waits until StartFighting, then each frame finds a target, picks an action
 * from its flags and carries it out. Above half health it fires three-barrel spreads. Once angry
 * it alternates three spreads with a rocket pair through _inormalTurn and _inormalShootCount, and
 * drops two slow traps near the target per cooldown. Change2SlowAction switches it to rockets only
 * for a while. Cooldowns are flags that coroutines clear after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Apex.Services;
using Apex.Messages;

public class BossZone1Controller : TankEnemyController, IHandleMessage<UnitNavigationEventMessage> {
	/// <summary>
	/// The this == null test catches a destroyed component, which Unity's overloaded equality
	/// reports as null. Only events for this boss are consumed.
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
		// Stuck ends the subscription for good, while a missing route sets isDestination but stays
		// subscribed.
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

	public Transform NormalPoints, SpecialyPoints;
	public BULLETTYPE SpecialCurrBulletType;
	private Bullet _specialCurrBullet;

	private bool _bdelay2ShootS;
	private bool _bangry, _bfollow, _bslow;
	public int _inormalTurn;
	private int _inormalShootCount;
	private int _inormalShootMaxCount = 3;
	private Transform _TspecialGun1, _TspecialGun2;

	public Transform TmaxMap, TminMap;

	private float _fslowSize = 2;
	public float ftimeDelay2SlowShoot = 10, ftimeWarningLife = 2, ftimeSlowTrapLife = 5;
	private float ftimeWait2Change;

	public GameObject PfbSlowTrap, PfbWarning;
	private bool _bdelay2ShootSlowTrap;



	// Use this for initialization
	void Start () {
		base.Start ();
		_specialCurrBullet = GetBullet (SpecialCurrBulletType);
		// The scene must hold objects named Rocket1 and Rocket2, and the first match of each is
		// used.
		_TspecialGun1 = GameObject.Find ("Rocket1").transform;
		_TspecialGun2 = GameObject.Find ("Rocket2").transform;

		ftimeWait2Change = currBullet.rps;
		GamePlay.Instance.EnemyList.Add (gameObject.GetComponent <EnemyController > ());
	}

	public void StartFighting(){
		_bfollow = true;
		TutorialHandle.Instance.ShowTutorial (TutorialHandle.TUTORIAL.BOSS_1);
	}

	// Update is called once per frame
	void Update () {
		if (!_bfollow) {
			return;
		}
		FindTarget ();
		ActionUpdate ();
		ActionProcess ();
	}

	private void ActionUpdate(){
		if (!_bfollow) {
			action = (int)Action.IDLE;
		} else {
			if (!_bangry) {
				action = (int)Action.ATTACK;
			} else {
				if (!_bslow) {
					action = (int)Action.ANGRY;
				} else {
					action = (int)Action.SLOW;
				}
			}
		}
	}

	private void NormalAttack(){
		if (Stop2Shoot ()) {
			_unit.Stop ();
		} else {
			FollowPath ();
		}
		if (_isDetect) {
			Aim ();
			NormalShoot ();
		} else {
			Rotate2Move ();
		}
	}

	/// <summary>
	/// Both guns are tried each frame, but _inormalTurn lets only one fire: 0 for spreads, 1 for
	/// rockets.
	/// </summary>
	private void AngryAttack(){
		if (Stop2Shoot ()) {
			_unit.Stop ();
		} else {
			FollowPath ();
		}
		if (_isDetect) {
			SpecialAim ();
			SpecialShoot ();
			Aim ();
			NormalShoot ();
		} else {
			Rotate2Move ();
		}
		// Two traps are dropped per cooldown of ftimeDelay2SlowShoot seconds, 10 by default.
		if(ReLoadSlowTrap ()){
			SlowShoot ();
			SlowShoot ();
			_bdelay2ShootSlowTrap = true;
			StartCoroutine (Delay2ShootSlowTrap (ftimeDelay2SlowShoot));
		}
	}
	private void SlowAttack(){
		AngryAttack ();
	}

	private void NormalShoot(){
		if (_inormalTurn != 0) {
			return;
		}
		if (ReLoad () && CanShoot ()) {
			if (gameObject.GetComponent<AnimationController> () != null) {
				gameObject.GetComponent<AnimationController> ().Shot (WrapMode.Once);
			}
			Shooting (PbfNormalBullet, currBullet, NormalPoints.GetChild(0));
			Shooting (PbfNormalBullet, currBullet, NormalPoints.GetChild(1));
			Shooting (PbfNormalBullet, currBullet, NormalPoints.GetChild(2));

			bdelay2Shoot = true;
			ShootTurnChange ();
			StartCoroutine (Delay2Shoot (currBullet.rps));
		}
	}

	private Vector3 RandomPoint(){
		Vector3 rt = Vector3.zero;
		// Integer Random.Range excludes its top, so 0..1198 mod 12 gives 0..11 and x runs from 0
		// to 5.5 in 0.5 steps, negated on an even roll; z is drawn the same way. A roll of 31
		// gives 31 % 12 = 7, so x = 3.5 or -3.5.
		int i = Random.Range(0, 1199)%12;
		rt.x = i*0.5f;
		i = Random.Range(0, 999)%2;
		if(i == 0) rt.x *= -1;

		int j = Random.Range(0, 1199)%12;
		rt.z = j*0.5f;
		j = Random.Range(0, 999)%2;
		if(j == 0) rt.z *= -1;
		return rt;
	}
	private bool CanSlowShoot(Vector3 randPoint){
		// Accepts a point only if it is at least _fslowSize (2) inside the map box on x and z:
		// with TmaxMap.x = 20, x = 17.5 passes and x = 18 does not.
		if (randPoint.x + _fslowSize < TmaxMap.position.x) {
			if (randPoint.x - _fslowSize > TminMap.position.x) {
				if (randPoint.z + _fslowSize < TmaxMap.position.z) {
					if (randPoint.z - _fslowSize > TminMap.position.z) {				
						return true;
					}
				}
			}
		}
		return false;
	}
	private void SlowShoot(){
		Vector3 randPoint;
		int itime = 0;
		// Tries up to 999 offsets around the target. A fit adds 100000, ending the loop with itime
		// above 9999; 999 misses end it at 1000 and no trap is placed.
		do {
			itime++;
			randPoint = RandomPoint () + _Ttarget.position;
			if (CanSlowShoot (randPoint)) {
				itime += 100000;
			}
		} while (itime < 1000);
		if (itime > 9999) {
			// The trap spawns inactive and SlowEffect enables it when the warning expires. It is
			// destroyed at warning plus trap life, 2 + 5 = 7 seconds by default, so it is live for
			// 5.
			GameObject temp = Instantiate (PfbWarning, randPoint + new Vector3(0, 0.1f, 0), Quaternion.Euler(90, 0, 0));
			temp.transform.parent = Clone;
			Destroy (temp, ftimeWarningLife);

			GameObject temp2 = Instantiate (PfbSlowTrap, randPoint, Quaternion.identity);
			temp2.SetActive (false);
			temp2.transform.parent = Clone;
			Destroy (temp2, ftimeSlowTrapLife + ftimeWarningLife);
			StartCoroutine (SlowEffect(temp2));
		}
	}
	IEnumerator SlowEffect(GameObject slowTrap){
		yield return new WaitForSeconds (ftimeWarningLife);
		slowTrap.SetActive (true);
	}
	/// <summary>
	/// While slowed only rockets fire, with no wait between turns, because ShootTurnChange keeps
	/// the shot count at 0 and a pending turn change is dropped. The spreads come back when it ends.
	/// </summary>
	public void Change2SlowAction(float time){
		ftimeWait2Change = 0;
		_inormalTurn = 1;
		_bslow = true;
		StartCoroutine (EndSlowAction (time));
	}
	IEnumerator EndSlowAction(float time){
		yield return new WaitForSeconds (time);
		ftimeWait2Change = currBullet.rps;
		_inormalShootMaxCount = 3;
		_inormalTurn = 0;
		_bslow = false;
	}

	/// <summary>
	/// Targets are flattened to each gun's height so the rockets turn only about the vertical axis,
	/// closing a tenth of the remaining angle per frame.
	/// </summary>
	private void SpecialAim(){
		Vector3 veAim = new Vector3(_Ttarget.position.x, _TspecialGun1.position.y, _Ttarget.position.z) - _TspecialGun1.position;
		_TspecialGun1.rotation = Quaternion.Slerp (_TspecialGun1.rotation, Quaternion.LookRotation (veAim), 0.1f);

		veAim = new Vector3(_Ttarget.position.x, _TspecialGun2.position.y, _Ttarget.position.z) - _TspecialGun2.position;
		_TspecialGun2.rotation = Quaternion.Slerp (_TspecialGun2.rotation, Quaternion.LookRotation (veAim), 0.1f);
	}

	void SpecialRotate2Move(){
		_TspecialGun1.rotation = Quaternion.Lerp (_TspecialGun1.rotation, transform.rotation, 0.1f);
		_TspecialGun2.rotation = Quaternion.Lerp (_TspecialGun2.rotation, transform.rotation, 0.1f);
	}

	/// <summary>
	/// The rocket cooldown is timed by the normal bullet's rps, and the pair counts as one shot in
	/// ShootTurnChange.
	/// </summary>
	private void SpecialShoot(){
		if(_inormalTurn != 1){
			return;
		}
		if (ReLoadS ()){
			print ("S Shoot");
			if (gameObject.GetComponent<AnimationController> () != null) {
				gameObject.GetComponent<AnimationController> ().Shot (WrapMode.Once);
			}
			Shooting (PbfRocketBullet, _specialCurrBullet, SpecialyPoints.GetChild(0));
			Shooting (PbfRocketBullet, _specialCurrBullet, SpecialyPoints.GetChild(1));

			_bdelay2ShootS = true;
			StartCoroutine (Delay2ShootS (currBullet.rps));
			ShootTurnChange ();
		}
	}
		
	/// <summary>
	/// Trace when angry: spreads raise the count to 1 and 2, each scheduling turn 0. The third
	/// reaches 3, resets to 0 and schedules turn 1. The rocket pair then raises it to 1 and
	/// schedules turn 0 again. Before anger the turn stays 0.
	/// </summary>
	private void ShootTurnChange(){
		if (!_bangry) {
			return;
		}
		if (_bslow) {
			_inormalShootCount = 0;
			return;
		}
		_inormalShootCount++;
		if (_inormalShootCount >= _inormalShootMaxCount) {
			_inormalShootCount = 0;
			StartCoroutine (Waiting2Change (1));
		} else {
			StartCoroutine (Waiting2Change (0));
		}
	}

	/// <summary>
	/// Skips the change if slow mode began during the wait, keeping slow mode's rocket turn.
	/// </summary>
	IEnumerator Waiting2Change(int turn){
		yield return new WaitForSeconds (ftimeWait2Change);
		if (!_bslow) _inormalTurn = turn;
	}

	public bool ReLoadS(){
		if (_bdelay2ShootS) {
			return false;
		}
		return true;
	}

	public IEnumerator Delay2ShootS(float time){
		yield return new WaitForSeconds (time);
		_bdelay2ShootS = false;
	}
	public bool ReLoadSlowTrap(){
		if (_bdelay2ShootSlowTrap) {
			return false;
		}
		return true;
	}

	public IEnumerator Delay2ShootSlowTrap(float time){
		yield return new WaitForSeconds (time);
		_bdelay2ShootSlowTrap = false;
	}

	void ActionProcess(){
		switch (action) {
		case (int)Action.IDLE:
			return;
		case (int)Action.ATTACK:
			NormalAttack ();
			break;
		case (int)Action.ANGRY:
			AngryAttack ();
			break;
		case (int)Action.SLOW:
			SlowAttack ();
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Damage is applied first, and the first time HP is at or below half the boss turns angry for
	/// good. With maxHP 1000, 500 triggers it and 501 does not.
	/// </summary>
	public override void ChangeHP(int hp){
		base.ChangeHP (hp);
		if (_bangry) {
			return;
		}
		if (tank.currHP <= tank.maxHP * 0.5f) {
			_bangry = true;
		} else {
			print ("currHP: " + tank.currHP);
		}
	}

	/// <summary>
	/// bdeath makes later calls do nothing, so score and quest progress are given once. Spawn-type
	/// tanks skip the KILL quest.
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
}
