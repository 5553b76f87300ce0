/*
 * Drives one computer-run character through a per-frame state machine keyed on aiState. Each Init
 * variant resets the per-life flags, picks a starting state, can seat the character in a vehicle
 * through CreateSit, and subscribes to the player's shoot, death and vehicle in/out events. Update
 * refreshes the squared distance and direction to target, then lets the current state build
 * movement input (MuckAbout, UpdateDirection, CheckBlock, AIPunch, AIShoot) before states.AITick
 * consumes it. Reaction turns player events into state changes according to aiAgressive, while
 * GetinCar, GetinBike and GetInTaxi step boarding and exits by animation progress on layer 4.
 * AIDeath and OnDisable undo the subscriptions; AIDeath also records the kill, can raise police
 * pressure and drops items.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace MyTPS
{
	public class AIManager : MonoBehaviour
	{
		[HideInInspector]public NavMeshAgent navAgent;
		[HideInInspector]public StatesManager states;
		/// <summary>
		/// Current behaviour. Normally changed through ChangeAIState so the entry effects run; the
		/// StandUp branches and InitMission assign it directly and skip them.
		/// </summary>
		public AIStates aiState;
		/// <summary>
		/// Chooses how Reaction responds to player events. Init rerolls it when randomAI is set.
		/// </summary>
		public AIAgressive aiAgressive;
		public bool randomAI;
		public bool policeAI;
		/// <summary>
		/// Set true by InitPolice.
		/// </summary>
		public bool attackAfterFlame;
		/// <summary>
		/// When true, AIDeath skips DropItem.
		/// </summary>
		public bool notDrop;
		[HideInInspector]public AICarStatus carStat;
		[HideInInspector]public AIBikeStatus bikeStat;
		[HideInInspector]public AITaxi taxiStat;
		[HideInInspector]public Transform target;
		/// <summary>
		/// Weapon id passed to EquipRuntimeWeapon on entering shoot and matched against item weapon
		/// ids in DropItem. Random Init sets 0 for punchers and 1 for shooters.
		/// </summary>
		public int hashWeapon;
		/// <summary>
		/// Base shooting range. Police add PoliceManager.inst.plusShootDis to it.
		/// </summary>
		public float shootDistanceNormal;
		/// <summary>
		/// Radius within which a shot near a non-police character that did not hit it still gets a
		/// reaction. It is squared into sqrReactDis on every init.
		/// </summary>
		public float reactionDistance = 26.5f;
		/// <summary>
		/// When false, a kill credited to the player neither starts police spawning nor adds stars.
		/// </summary>
		public bool policeReaction = true;
		public GameObject policeFlash;

		/// <summary>
		/// Set at the end of AIDeath so OnDisable does not remove the event handlers a second time.
		/// </summary>
		private bool dead;
		private float delta;
		/// <summary>
		/// Once true, Reaction ignores every further player event until an init or walkAway clears
		/// it.
		/// </summary>
		[HideInInspector]public bool fear;
		[HideInInspector]public int hashPolice;
		private float policeShootDis;
		private float sqrReactDis;
		/// <summary>
		/// Live shooting range with hysteresis: AIShoot widens it by 4 for police or 3 for others
		/// while a target is in range, and restores the base once the target leaves.
		/// </summary>
		private float shootDis;
		/// <summary>
		/// True while this officer is shown on the minimap, so add and remove happen only once
		/// each.
		/// </summary>
		private bool polFlash;
		/// <summary>
		/// True for shooters while the player is in a vehicle. It skips the line-of-sight test in
		/// AIShoot so a vehicle body does not count as an obstacle.
		/// </summary>
		private bool waitSit;
		/// <summary>
		/// Police sight result, handed to PoliceManager through InSight.
		/// </summary>
		private bool vision;
		/// <summary>
		/// True when AIShoot's sight ray hit something that is not the player. It also suppresses
		/// Vision.
		/// </summary>
		private bool obst;
		/// <summary>
		/// Direction and squared distance to target, refreshed in Update. They keep their last
		/// values while target is null.
		/// </summary>
		private Vector3 dir;
		private float sqrDistance;
		private bool mission;

		/// <summary>
		/// Eye offset used as the origin of sight and shot rays.
		/// </summary>
		private Vector3 heightHead = Vector3.up*1.2f;
		private bool gettingOnCar;
		private bool gettingOnBike;
		private bool onTaxi;

		/// <summary>
		/// Set by Stopping after the vehicle has stood still for 5 s while reacting. GetinCar and
		/// GetinBike then exit and flee.
		/// </summary>
		private bool fearGetOut;
		/// <summary>
		/// Set for a shooter in a vehicle when shot at. The boarding state machines then exit and
		/// enter shoot.
		/// </summary>
		[HideInInspector]public bool outShooting;
		/// <summary>
		/// Latched by Distance once a police car is close and slow. It selects the per-seat exit
		/// path in GetinCar, and only InitPolice clears it.
		/// </summary>
		[HideInInspector]public bool shortDistance;
		/// <summary>
		/// Public request to be pulled out of a vehicle, or for a taxi passenger to leave.
		/// </summary>
		[HideInInspector]public bool getOut;
		/// <summary>
		/// Seconds between punches. It starts at 1, then AIPunch rerolls it between 2.5 and 3.5.
		/// </summary>
		private float punchInterval = 1f;
		/// <summary>
		/// Seat index into carComponents.sitPoint and carComponents.doors.
		/// </summary>
		public int sitNumber;

		private CarComponents carComponents;
		private BikeComponents bikeComponents;
		public AIVehicle m_AIVehicle;
		private VehicleControl m_VehicleControl;
		private BikeControl m_BikeControl;
		private DestroyGameObject dgo;
		private Transform handle;
		private Transform door;
		private Transform sitPoint;

		private bool init;
		/// <summary>
		/// Player's StatesManager, cached on the first init of any kind and reused after that.
		/// </summary>
		private StatesManager pl;
		/// <summary>
		/// Punch timer, compared with punchInterval.
		/// </summary>
		private float punchTimer;
		/// <summary>
		/// Seconds the reacting vehicle has been slow, used by Stopping.
		/// </summary>
		private float slowTimer;
		private Vector3 getOutPoint;
		/// <summary>
		/// While true, Update checks through CheckVehicle whether the vehicle has died under the
		/// character.
		/// </summary>
		private bool gettingIntoOut;


		/// <summary>
		/// Rotation is left to StatesManager via inp.rotateDirection, while the agent still moves
		/// the transform.
		/// </summary>
		void Awake()
		{
			dgo = GetComponent<DestroyGameObject> ();
			states = GetComponent<StatesManager> ();
			navAgent = GetComponent<NavMeshAgent> ();
			navAgent.updateRotation = false;
			navAgent.updatePosition = true;
		}

		/// <summary>
		/// Runs only for a character that is still alive and has been initialised at least once (pl
		/// set). Dead characters already removed their handlers in AIDeath.
		/// </summary>
		void OnDisable(){
			if (!dead && pl != null) {
				if (policeAI) {
                    PoliceManager.inst.inSightEvent -= InSight;

                    if (polFlash) {
						Minimap.inst.RemovePolice (transform);
					}
				}
				pl.shootEvent -= Reaction;
				pl.deathEvent -= TargetDeath;
				pl.GetComponent <DriveVehicle> ().inOutEvent -= TargetInOutCar;
			}
		}

		/// <summary>
		/// Sets up a civilian or random-police character. A non-null car seats it in that vehicle
		/// instead of starting on the NavMesh.
		/// </summary>
		public void Init(Transform car)
		{
			// Keeps Update idle while the state is rebuilt.
			init = false;

			if (pl == null) {
				pl = GameManager.instance.player.GetComponent<StatesManager> ();
			}

			// The police start weapon id, 0 or 1, is set before states.Init runs.
			if (policeAI) {
				states.startWeaponID = Random.Range (0, 2);
			}

			states.Init ();
			shootDis = shootDistanceNormal;
			sqrReactDis = reactionDistance*reactionDistance;

			if (randomAI) {
				// roll is an integer from 0 to 19. Values 0–13 give passive (70%), 14–18 give
				// puncher (25%), and only 19 gives shooter (5%).
				int roll = Random.Range (0, 20);
				if (roll < 14) {
					aiAgressive = AIAgressive.passive;
				} else if (roll < 19) {
					hashWeapon = 0;
					aiAgressive = AIAgressive.puncher;
				} else {
					hashWeapon = 1;
					aiAgressive = AIAgressive.shooter;
				}
			}

			states.curState = CharState.normal;
			// init is false here, so ChangeAIState reapplies walk's entry effects even if aiState
			// already equals walk.
			ChangeAIState (AIStates.walk);
			gettingOnCar = false; 
			gettingOnBike = false; 
			onTaxi = false;
			target = null;
			dead = false;
			fear = false;
			getOut = false;
			waitSit = false; 
			fearGetOut = false; 
			outShooting = false;
			vision = false; 
			obst = false; 
			polFlash = false;
			gettingIntoOut = false;
			dgo.enabled = true;
			states.states.isCrouching = false;
			mission = false;

			if (car) {
				CreateSit (car);
			} else {
				navAgent.enabled = true;
				m_AIVehicle = null;
			}

			// Police get the longer base range and join PoliceManager's sight polling.
			if (policeAI) {
				policeShootDis = shootDistanceNormal+PoliceManager.inst.plusShootDis;
				shootDis = policeShootDis;
                PoliceManager.inst.inSightEvent += InSight;
				hashPolice = 1;
			}

			// Every init adds these handlers again, so each init must be matched by AIDeath or
			// OnDisable removing them.
			pl.shootEvent += Reaction;
			pl.deathEvent += TargetDeath;
			pl.GetComponent <DriveVehicle> ().inOutEvent += TargetInOutCar;
			init = true;
		}

		/// <summary>
		/// Sets up a pursuing officer. The target is the player from the start, and fear is true so
		/// Reaction is ignored. On foot it shoots at once; in a car it sits in seat sit until
		/// Distance or GetinCar lets it out.
		/// </summary>
		public void InitPolice(Transform car, int hashPolice, int sit = -1)
		{
			init = false;

			if (pl == null) {
				pl = GameManager.instance.player.GetComponent<StatesManager> ();
			}

			states.Init ();
			this.hashPolice = hashPolice;
			hashWeapon = PoliceManager.inst.hashWeapon;
			target = pl.transform;
			attackAfterFlame = true;
			fear = true;
			dead = false;
			waitSit = false; 
			fearGetOut = false; 
			outShooting = false; 
			getOut = false;
			polFlash = false;
			states.states.isCrouching = false;
			mission = false;

			// The car path leaves state changes to CreateSit and TakeVehicleComponent, which put
			// the character in inCar.
			if (car != null) {
				CreateSit (car, sit);
			} else {
				states.curState = CharState.normal;
				ChangeAIState (AIStates.shoot);
				dgo.enabled = true;
				gettingOnCar = false;  
				gettingOnBike = false;
				m_AIVehicle = null;
			}
			
			sqrReactDis = reactionDistance*reactionDistance;
			policeShootDis = shootDistanceNormal+PoliceManager.inst.plusShootDis;
			shootDis = policeShootDis;
			obst = false; 
			vision = false;
			shortDistance = false;
            PoliceManager.inst.inSightEvent += InSight;

            pl.shootEvent += Reaction;
			pl.deathEvent += TargetDeath;
			pl.GetComponent <DriveVehicle> ().inOutEvent += TargetInOutCar;
			init = true;
		}
			
		/// <summary>
		/// Sets up a mission character. agent decides whether it starts on the NavMesh, dgo stays
		/// disabled, and mission makes AIDeath report it as a bandit and remove its minimap marker.
		/// </summary>
		public void InitMission(bool agent, Transform car, int sit = 0, bool changeState = false)
		{
			init = false;

			if (pl == null) {
				pl = GameManager.instance.player.GetComponent<StatesManager> ();
			}

			shootDis = shootDistanceNormal;
			sqrReactDis = reactionDistance*reactionDistance;
			states.Init ();
			states.curState = CharState.normal;
			// Assigned directly, so none of ChangeAIState's entry effects run for the mission
			// state.
			if (changeState) {
				aiState = AIStates.mission;
			}
			gettingOnCar = false; 
			gettingOnBike = false;
			target = null;
			dead = false; 
			fear = true;
			waitSit = false; 
			fearGetOut = false; 
			outShooting = false;
			vision = false; 
			obst = false; 
			polFlash = false;
			gettingIntoOut = false;
			dgo.enabled = false;
			mission = true;

			if (car) {
				CreateSit (car, sit);
			}else{
				if (agent) {
					navAgent.enabled = true;
				} else {
					navAgent.enabled = false;
				}
				m_AIVehicle = null;
			}

			if (policeAI) {

                PoliceManager.inst.inSightEvent += InSight;
				policeShootDis = shootDistanceNormal+PoliceManager.inst.plusShootDis;
				shootDis = policeShootDis;
				hashPolice = 1;
			}

			pl.shootEvent += Reaction;
			pl.deathEvent += TargetDeath;
			pl.GetComponent <DriveVehicle> ().inOutEvent += TargetInOutCar;
			init = true;
		}

		/// <summary>
		/// Sets up a taxi passenger. It only runs AITick until TaxiComponent supplies a car and
		/// sets onTaxi, and after that GetInTaxi drives it.
		/// </summary>
		public void InitTaxi()
		{
			init = false;

			if (pl == null) {
				pl = GameManager.instance.player.GetComponent<StatesManager> ();
			}

			states.Init ();
			shootDis = shootDistanceNormal;
			sqrReactDis = reactionDistance*reactionDistance;
			aiAgressive = AIAgressive.passive;

			states.curState = CharState.normal;
			taxiStat = AITaxi.ToCar;
			ChangeAIState (AIStates.taxi);
			gettingOnCar = false; 
			gettingOnBike = false; 
			onTaxi = false;
			target = null;
			dead = false;
			fear = false;
			getOut = false;
			waitSit = false; 
			fearGetOut = false; 
			outShooting = false;
			vision = false; 
			obst = false; 
			polFlash = false;
			gettingIntoOut = false;
			dgo.enabled = false;
			navAgent.enabled = false;
			m_AIVehicle = null;
			states.states.isCrouching = false;
			mission = false;


			pl.shootEvent += Reaction;
			pl.deathEvent += TargetDeath;
			pl.GetComponent <DriveVehicle> ().inOutEvent += TargetInOutCar;
			init = true;
		}


		void Update()
		{
			// Nothing runs before set-up completes or after death.
			if (!init || states.states.isDead)
				return;	

			if (target != null) 
			{
				Vector3 toTarget = target.position - transform.position;
				sqrDistance = toTarget.sqrMagnitude;
				dir = toTarget.normalized;
			}
			delta = Time.deltaTime;

			switch (aiState) 
			{
			case AIStates.stay:

				states.AITick (delta);
				AimPosition ();

				UpdateDirection ();
				break;

			case AIStates.walk:

				// Walking waits for the agent to finish path calculation before picking or
				// following a route.
				if (!navAgent.isActiveAndEnabled || navAgent.pathPending) {
					return;
				}
				MuckAbout ();
				states.AITick (delta);
				AimPosition ();

				UpdateDirection ();
				break;

			case AIStates.run:
				
				CheckBlock ();
				states.AITick (delta);
				AimPosition ();
				break;

			case AIStates.fight:

				CheckBlock ();
				AIPunch (delta);
				states.AITick (delta);
				AimPosition ();

				UpdateDirection ();
				break;

			case AIStates.shoot:

				AIShoot ();
				CheckBlock ();
				states.AITick (delta);
				AimPosition ();
				UpdateDirection ();

				if (policeAI) Vision ();
				break;

			case AIStates.inCar:

				AimPosition ();
				if (gettingIntoOut) CheckVehicle ();
				// Police in a car watch for the player and stop the car when close. Civilians only
				// time a standstill while their vehicle is reacting.
				if (policeAI) {
					CarVision ();
					Distance ();
				} else {
					if (m_AIVehicle.react) Stopping ();
				}
				if (gettingOnCar) {
					GetinCar ();
				} else if (gettingOnBike) {
					GetinBike ();
				}
				break;

			// Burning characters get no AI input at all.
			case AIStates.onFire:
				break;

			case AIStates.walkAway:

				CheckBlock ();
				states.AITick (delta);
				AimPosition ();
				break;

			case AIStates.mission:

				states.AITick (delta);
				AimPosition ();
				break;

			case AIStates.taxi:

				AimPosition ();
				if (onTaxi) {
					GetInTaxi ();
				} else {
					states.AITick(delta);
				}
				break;
			}
		}

		/// <summary>
		/// Does nothing when the state is unchanged, except while init is false, so the entry
		/// effects always run again during set-up.
		/// </summary>
		public void ChangeAIState(AIStates state){

			if (aiState != state || !init) {
				aiState = state;
			} else {
				return;
			}

			switch (state) {
			case AIStates.stay:
				states.inp.moveAmount = 0;
				break;

			case AIStates.walk:
				states.inp.moveAmount = 0.2f;
				break;

			// Callers set inp.moveDirection before entering run. This state only starts the sprint
			// and picks a speed between 0.9 and 1.1.
			case AIStates.run:
				navAgent.enabled = false;
				states.anim.SetBool (states.hashAnim.sprint, true);
				states.inp.moveAmount = Random.Range (0.9f, 1.1f);
				break;

			case AIStates.fight:
				navAgent.enabled = false;
				states.inp.moveAmount = 1f;
				break;

			// Equips the hashWeapon weapon. Police move a little faster, from 1 to 1.2.
			case AIStates.shoot:

				states.EquipRuntimeWeapon (hashWeapon);
				navAgent.enabled = false;

				if (policeAI) {
					states.inp.moveAmount = Random.Range (1f, 1.2f);
				} else {
					states.inp.moveAmount = Random.Range (0.9f, 1.1f);
				}
				break;

			case AIStates.inCar:
				break;

			case AIStates.onFire:

				states.inp.moveAmount = 0;
				states.inp.moveDirection = Vector3.zero;
				navAgent.enabled = false;
				break;

			// Heads away from the player and clears target and fear, so later shots can trigger
			// Reaction again.
			case AIStates.walkAway:

				states.states.isAiming = false;
				states.states.isCrouching = false;
				states.inp.moveDirection = (transform.position - GameManager.instance.player.position).normalized;
				states.inp.moveAmount = 0.3f;
				fear = false;
				target = null;
				break;

			case AIStates.taxi:

				states.inp.moveAmount = 0f;
				
				break;
			}
		}

		/// <summary>
		/// Police answer with shooting. Everyone else flees straight away from the player with fear
		/// set.
		/// </summary>
		public void Run()
		{
			if (policeAI) {	
				ChangeAIState (AIStates.shoot);
			} else {
				navAgent.enabled = false;
				states.inp.moveDirection = (transform.position - GameManager.instance.player.position).normalized;
				states.states.isAiming = false;
				target = null;
				fear = true;
				ChangeAIState (AIStates.run);
			}
		}

		/// <summary>
		/// Handler for the player's shootEvent. It is ignored once the character is afraid, and the
		/// response is delayed through ReactionIE.
		/// </summary>
		public void Reaction (Transform fighterPos, Transform deathPoint, bool shoot, bool getHit)
		{
			if (fear)
				return;

			StartCoroutine (ReactionIE (fighterPos, deathPoint, shoot, getHit));
		}

		public IEnumerator ReactionIE (Transform fighterPos, Transform deathPoint, bool shoot, bool getHit)
		{
			// A direct hit, or any police character, skips the distance check. Example: with
			// reactionDistance 26.5, sqrReactDis is 702.25, so a shot 30 m away (900) is ignored.
			if (!getHit && !policeAI) {
				float dis = (((deathPoint != null) ? deathPoint.position : fighterPos.position) - transform.position).sqrMagnitude;
				if (dis > sqrReactDis)
					yield break;
			}
			
			// fear is checked only before this wait, so two events in the same instant can both
			// start a reaction.
			yield return new WaitForSeconds (Random.Range (0.25f, 0.35f));

			if (shoot) 
			{
				switch (aiState) 
				{
				case AIStates.stay:
				case AIStates.walk:
				case AIStates.run:
				case AIStates.fight:
				case AIStates.shoot:
				case AIStates.walkAway:
				case AIStates.mission:
				case AIStates.taxi:

					switch (aiAgressive) 
					{
					case AIAgressive.passive:

						states.PlayAudioShot (states.screamAudio);
						// Passive characters run away from the body when one is given, otherwise
						// from the shooter.
						states.inp.moveDirection = (transform.position - ((deathPoint != null) ? deathPoint.position : fighterPos.position)).normalized;
						fear = true;
						ChangeAIState (AIStates.run);
						break;

					case AIAgressive.puncher:

						states.PlayAudioShot (states.screamAudio);
						states.states.isAiming = false;
						states.inp.moveDirection = (transform.position - ((deathPoint != null) ? deathPoint.position : fighterPos.position)).normalized;
						fear = true;
						ChangeAIState (AIStates.run);
						break;

					case AIAgressive.shooter:
						// The first police shooter to react raises the wanted level from 0 to 1
						// stars, when PoliceManager allows stars.
						if (policeAI && PoliceManager.inst.canStars && (PoliceManager.inst.stars == 0)) {
							PoliceManager.inst.PlusStar (1);
						}
						target = fighterPos;
						fear = true;
						ChangeAIState (AIStates.shoot);
						break;
					}
					break;

				// Passive and puncher drivers speed their vehicle to 8 and set react, which
				// Stopping then times. Shooters are flagged to leave the vehicle and fight.
				case AIStates.inCar:

					switch (aiAgressive) 
					{
					case AIAgressive.passive:
						m_AIVehicle.react = true;
						m_AIVehicle.forwardSpeed = 8;
						fear = true;
						break;
					case AIAgressive.puncher:
						m_AIVehicle.react = true;
						m_AIVehicle.forwardSpeed = 8;
						fear = true;
						break;
					case AIAgressive.shooter:
						target = fighterPos;	
						outShooting = true;
						break;
					}
					break;
				}

			} else 
			{
				// Events with shoot false: passive characters flee, punchers close in to fight,
				// and shooters open fire.
				switch (aiAgressive) {

				case AIAgressive.passive:
					states.inp.moveDirection = transform.position - fighterPos.position;
					fear = true;
					ChangeAIState (AIStates.run);
					break;

				case AIAgressive.puncher:
					target = fighterPos;
					ChangeAIState (AIStates.fight);
					break;

				case AIAgressive.shooter:

					if (policeAI && PoliceManager.inst.canStars && (PoliceManager.inst.stars == 0)) {
						PoliceManager.inst.PlusStar (1);
					}
					target = fighterPos;
					fear = true;
					ChangeAIState (AIStates.shoot);
					break;
				}
			}
		}


		/// <summary>
		/// The NavMesh route wins when the agent is on. Otherwise the character heads for target,
		/// standing still while aiming.
		/// </summary>
		void UpdateDirection ()
		{	
			if (navAgent.enabled) {
				states.inp.moveDirection = navAgent.desiredVelocity;

			} else if (target != null) {
				if (states.states.isAiming) {
					states.inp.moveDirection = Vector3.zero;
				} else {
					states.inp.moveDirection = dir;
				}
			}
		}

		/// <summary>
		/// A punch is possible within sqrt(2.6) ≈ 1.61 m. punchTimer counts time in range, and once it
		/// passes punchInterval a random punch variant 0–4 plays. Example: the first punch comes 1 s after
		/// closing in, later ones every 2.5–3.5 s.
		/// </summary>
		void AIPunch (float delta)
		{
			if (target != null && sqrDistance < 2.6f) {
				states.states.isAiming = true;
				if (punchTimer > punchInterval) {
					int punchVariant = Random.Range (0, 5);
					states.anim.SetFloat (states.hashAnim.punchRandom, punchVariant);
					states.anim.SetBool (states.hashAnim.punch, true);
					states.PunchHit ();
					punchInterval = Random.Range (2.5f, 3.5f);
					punchTimer = 0;
				} else {
					states.anim.SetBool (states.hashAnim.punch, false);
					punchTimer += delta;
				}
			} else {
				states.states.isAiming = false;
				states.anim.SetBool (states.hashAnim.punch, false);
			}
		}

		/// <summary>
		/// Sight check first: a 50-unit ray from the eyes toward target. A hit whose root is not
		/// tagged GG blocks firing, except a Player-status AIVehicle or a Tank with someone seated,
		/// which let it through. A miss counts as clear.
		/// </summary>
		void AIShoot ()
		{	
			RaycastHit hitInfo;
			if (!waitSit && Physics.Raycast (transform.position + heightHead, dir, out hitInfo,50,-167937, QueryTriggerInteraction.Ignore)) {
				if (!hitInfo.transform.root.CompareTag("GG")) {
					AIVehicle vehicle = hitInfo.transform.root.GetComponent<AIVehicle> ();
					Tank tank = hitInfo.transform.root.GetComponent<Tank> ();
					if (vehicle != null) {
						if (vehicle.vehicleStatus != VehicleStatus.Player) {
							states.states.isAiming = false;
							states.states.isCrouching = false;
							obst = true;
							return;
						}
					} else if (tank != null) {
						if (tank.sitPoint.childCount == 0) {
							states.states.isAiming = false;
							states.states.isCrouching = false;
							obst = true;
							return;
						}
					} else {
						states.states.isAiming = false;
						states.states.isCrouching = false;
						obst = true;
						return;
					}
				}
			}
			obst = false;

			// Example with shootDistanceNormal 20: a target at 19 m starts firing and widens the
			// range to 23. Firing then continues until the target is beyond 23 m, when the range
			// drops back to 20.
			if (target != null && sqrDistance < shootDis*shootDis) {

                if (policeAI) {
					if (shootDis == policeShootDis) {
						shootDis += 4;
					}
				} else {
					if (shootDis == shootDistanceNormal) {
						shootDis += 3;
					}
				}

				states.states.isAiming = true;
				float curTime = Time.realtimeSinceStartup;
				RuntimeWeapon weapon = states.curWeapon;

				if (weapon.curAmmo > 0) {

					// Fires at a third of the weapon's rate. Example: fireRate 0.1 gives at most
					// one shot per 0.3 s of real time, and never while interacting.
					if (curTime - weapon.lastFired > weapon.w_actual.fireRate*3 && !states.states.isInteracting) {
						weapon.lastFired = curTime;
						weapon.ShootWeapon ();
						states.a_hook.RecoilAnim ();
						AIHandleShootingLogic (weapon);
                        // Random.Range(0, 10) yields 0–9, so the crouch toggles on about 10% of
                        // shots.
                        if (Random.Range(0, 10) > 8) {
							states.states.isCrouching = !states.states.isCrouching;
						}
					}
				} else {
					states.Reload ();
				}
			} else {

				states.states.isAiming = false;
				states.states.isCrouching = false;

				if (policeAI) {
					if (shootDis != policeShootDis) {
						shootDis -= 4;
					}
				} else {
					if (shootDis != shootDistanceNormal) {
						shootDis -= 3;
					}
				}
			}
		}

		/// <summary>
		/// Casts one ray per bullet from one unit in front of the eyes toward the target's head.
		/// Each axis is scattered by up to spread×0.1 (police) or ×0.2 (others), scaled by distance
		/// over range. Example: spread 2, police, target at half range gives up to ±0.1 per axis.
		/// </summary>
		void AIHandleShootingLogic (RuntimeWeapon weapon)
		{
			Vector3 pos = transform.position + heightHead;
			pos += dir;
			for (int i = 0; i < weapon.w_actual.bulletAmount; i++) {
				// The target can be cleared partway through a burst, for example by TargetDeath.
				if (target == null)
					break;
				Vector3 targetPos = target.position + heightHead;
				Vector3 randomVector = Vector3.one;
				float scatter = weapon.w_actual.spread;
				if (policeAI) {
					scatter *= 0.1f;
				} else {
					scatter *= 0.2f;
				}
				float dis = ((targetPos - pos).magnitude) / weapon.w_actual.range;
				randomVector.x *= Random.Range (-scatter, scatter);
				randomVector.y *= Random.Range (-scatter, scatter);
				randomVector.z *= Random.Range (-scatter, scatter);
				targetPos += randomVector * dis;
                
				Vector3 shootDir = targetPos - pos;
				bool hasHit = false;
				RaycastHit hit = Ballistics.RaycastShoot (pos, shootDir, weapon.w_actual.range, ref hasHit, states.ignoreEnemiesLayers);
				if (hasHit) {
                    StatesManager enemyManager = hit.transform.GetComponent<StatesManager>();
					if (enemyManager != null && enemyManager != this) {
						enemyManager.GetHit(weapon, false, policeAI ? 0 : 1);
					}
					// Vehicles under the hit take the weapon damage and get a pooled hit effect at
					// the impact point.
					VehicleHit vehicleHit = hit.transform.root.GetComponent<VehicleHit>();
                    if (vehicleHit != null) {
						vehicleHit.HitVehicle(weapon.w_actual.damage, null, false, false);
						GameObject hitEffect = ObjectPooler.instance.SpawnFromPool ("Hit", hit.point, Quaternion.LookRotation (hit.normal, Vector3.up));
						hitEffect.GetComponent<ParticleSystem> ().Play ();
					}
				}
			}
		}

		/// <summary>
		/// Police on foot see the player within 20 m (400 squared) unless AIShoot found the line
		/// blocked.
		/// </summary>
		void Vision ()
		{
			if ((sqrDistance < 400f) && !obst) {
				vision = true;
			} else {
				vision = false;
			}
		}

		/// <summary>
		/// In a car, sight needs both the 20 m range and a 50-unit ray along dir hitting something
		/// in its layer mask.
		/// </summary>
		void CarVision()
		{
			RaycastHit hit;
			if ((sqrDistance < 400f) && Physics.Raycast (transform.position + heightHead, dir, out hit, 50,1)) {
				vision = true;
			} else {
				vision = false;
			}
		}

		/// <summary>
		/// Within about 18.7 m (350 squared) the police car is told to stop. Once it is down to
		/// speed 3 or less, shortDistance latches and GetinCar starts the exit.
		/// </summary>
		void Distance()
		{	if (!shortDistance) {
				if (sqrDistance < 350f) {
					m_AIVehicle.stop = true;
				}
				if(m_AIVehicle.stop && m_AIVehicle.vehicleSpeed <= 3f){
					shortDistance = true;
				}
			}
		}

		/// <summary>
		/// Below a squared speed of 10 (about 3.16 m/s), slowTimer accumulates. After 5 s fearGetOut is
		/// set, and any faster movement resets the count.
		/// </summary>
		void Stopping()
		{
			if (m_AIVehicle.rb.velocity.sqrMagnitude < 10)
			{
				if (slowTimer >= 5){
					fearGetOut = true;
				} else {
					slowTimer += Time.deltaTime;
				}
			} else {
				slowTimer = 0;
			}
		}

		/// <summary>
		/// A destroyed vehicle kills the character inside it as well.
		/// </summary>
		void CheckVehicle()
		{
			if (m_AIVehicle.dead) {
				states.DeathInVehicle(true);
			}
		}

		/// <summary>
		/// With a target, aim at 1 unit above its feet and turn toward it. Without one, aim 30
		/// units ahead from chest height.
		/// </summary>
		void AimPosition ()
		{
			if (target != null) {
				states.inp.aimPosition = target.position + Vector3.up;
				states.inp.rotateDirection = target.position - transform.position;
			} else {
				Ray ray = new Ray(transform.position + Vector3.up, transform.forward);
				states.inp.aimPosition = ray.GetPoint(30);
			}
		}

		/// <summary>
		/// Vehicles moving faster than 10 m/s (squared 100) deal 200 through ExplosionHit. The
		/// second argument is true only when an AIVehicle in the parents is player-driven.
		/// </summary>
		void OnCollisionEnter (Collision collision)
		{
			if (collision.collider.CompareTag("Vehicle")) {
				if (collision.rigidbody.velocity.sqrMagnitude > 100f) {					  
					if (collision.collider.GetComponentInParent<AIVehicle> () && collision.collider.GetComponentInParent<AIVehicle> ().vehicleStatus == VehicleStatus.Player) {
						states.ExplosionHit(200, true, true);
					} else {
						states.ExplosionHit(200, false, true);
					}
				}
			}
		}

		/// <summary>
		/// Records the kill, removes handlers and minimap entries, and when fromGG and
		/// policeReaction apply, raises police pressure and broadcasts the death so nearby
		/// characters react.
		/// </summary>
		public void AIDeath (bool fromGG)
		{
            // The PlayerPrefs kill count is read, incremented and reported only when
            // SocialInstance exists.
            if (SocialInstance.Instance) {
                int kills = PlayerPrefs.GetInt("Kills", 0);
                kills++;
                SocialInstance.Instance.ReportScore("LEADERBOARD_ID_PLACEHOLDER", kills);
                PlayerPrefs.SetInt("Kills", kills);
            }
            if (policeAI) {
                if (SocialInstance.Instance) {
                    SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
                }
                Analytics.CustomEvent("police_death");
                PoliceManager.inst.inSightEvent -= InSight;

                if (polFlash) {
					Minimap.inst.RemovePolice (transform);
				}

			} else if (mission) {
                Analytics.CustomEvent("bandits_death");
                Minimap.inst.RemoveObject (transform);
			} else {
                Analytics.CustomEvent("people_death");
            }
            // Handlers are removed before the broadcast below, so this character does not react to
            // its own death.
            pl.shootEvent -= Reaction;
			pl.deathEvent -= TargetDeath;
			pl.GetComponent <DriveVehicle> ().inOutEvent -= TargetInOutCar;

			if (fromGG && policeReaction) {

                if (!CreateAI.inst.createPolice) {
					CreateAI.inst.createPolice = true;
				}

				// Killing civilians adds police pressure only while below one star. Killing police
				// always adds it.
				if (!policeAI) {
					if (PoliceManager.inst.stars < 1) {
						PoliceManager.inst.Killing (1);
					}
				} else {
					PoliceManager.inst.Killing (1);
				}
					
				// Other characters receive shoot = true with this body as deathPoint, so passive
				// ones flee from where it fell.
				if (pl.shootEvent != null) {
					pl.shootEvent (pl.transform, transform, true, false);
				}
			}
				
			// A character who dies in a vehicle frees it as EmptyOn. A car occupant is shifted one
			// unit left, and the despawn wait restarts.
			if (m_AIVehicle != null) {
				m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
				if (m_AIVehicle.GetComponent<CarComponents> ()) {
					transform.position -= transform.right;	
				}
				dgo.wait = false;
				dgo.enabled = true;
				dgo.StartCoroutine ("Wait");
				transform.parent = null;
			}
			dgo.enabled = true;
			navAgent.enabled = false;
			if (!notDrop) {
				DropItem ();
			}
			// Marks death so OnDisable skips the removals already done here.
			dead = true;
		}

		/// <summary>
		/// Shooters have a 50% chance to drop every item matching hashWeapon. Non-police always
		/// drop every money item, offset by up to 2 units when a weapon also dropped.
		/// </summary>
		public void DropItem ()
		{
			bool droppedWeapon = false;
			if (aiAgressive == AIAgressive.shooter) {
				int dropWeapon = Random.Range (0, 2);
				if (dropWeapon == 0) {
					foreach (Item i in states.r_manager.all_items) {
						if (i.item == Items.weapon && i.weapon.id == hashWeapon) {
							Instantiate (i, transform.position, Quaternion.identity);
							droppedWeapon = true;
						}
					}
				}
			}
			if (!policeAI) {
				foreach (Item i in states.r_manager.all_items) {
					if (i.item == Items.money) {
						if (droppedWeapon) {
							// Only the x and y of a random point at radius 2 are kept, and they
							// are used as x and z offsets, so the distance is at most 2.
							Vector2 offset = Random.onUnitSphere * 2;
							Instantiate (i, new Vector3 (transform.position.x + offset.x, transform.position.y, transform.position.z + offset.y), Quaternion.identity);
						} else {
							Instantiate (i, transform.position, Quaternion.identity);
						}
					}
				}
			}

		}

		/// <summary>
		/// When the player dies, every character stops in place and stays put.
		/// </summary>
		void TargetDeath(bool fromGG)
		{
			target = null;
			if (navAgent.isActiveAndEnabled) {
				navAgent.isStopped = true;
			}
			states.inp.moveDirection = Vector3.zero;
			ChangeAIState (AIStates.stay);
		}

		/// <summary>
		/// Only shooters track this, turning the sight test off while the player is in a vehicle.
		/// </summary>
		void TargetInOutCar (bool inCar)
		{
			if (aiAgressive == AIAgressive.shooter ) {
				if (inCar) {
					waitSit = true;
				} else {
					waitSit = false;
				}
			}
		}

        /// <summary>
        /// Called by PoliceManager. A list collects each officer's vision and puts the officer on
        /// the minimap. A null list means the search is over: the marker is removed and officers on
        /// foot walk away.
        /// </summary>
        void InSight (List<bool> vis)
        {
			if (vis != null) {
				vis.Add (vision);
				if (!polFlash) {
					Minimap.inst.AddPolice (transform);
					polFlash = true;
				}
			} else {
				if (polFlash) {
					Minimap.inst.RemovePolice (transform);
					polFlash = false;
				}
				if (aiState != AIStates.inCar)
					ChangeAIState (AIStates.walkAway);
			}
		}

		/// <summary>
		/// Puts the character straight into a seated pose with physics and the agent off. car is
		/// expected to be the vehicle root or a child of it.
		/// </summary>
		void CreateSit (Transform car, int sit = 0)
		{
			navAgent.enabled = false;
			ComponentsStatus (false);
			TakeVehicleComponent (car, sit);

			if (car.root.GetComponent<CarComponents> ()) {
				states.anim.SetFloat ("CarStatus", 4);
				states.anim.SetBool ("DriveCar", true);
				states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
				carStat = AICarStatus.Sit;
				gettingOnCar = true;

			}

			if (car.root.GetComponent<BikeComponents> ()) {
				states.anim.SetFloat ("BikeStatus", 2);
				states.anim.SetBool ("DriveBike", true);
				states.anim.CrossFade ("Drive Bike", 0f, -1, 0f);
				bikeStat = AIBikeStatus.Sit;
				gettingOnBike = true;
			}
		}

		/// <summary>
		/// false turns the character into a passenger: kinematic body, collider, shadow and weapon
		/// model off, state empty. true restores all of these.
		/// </summary>
		public void ComponentsStatus (bool active)
		{	if (states.curWeapon.m_instance != null) {
				states.curWeapon.m_instance.SetActive (active);
			}
			dgo.enabled = active;
			states.curState = active ? CharState.normal : CharState.empty;
			states.shadow.SetActive (active);
			states.rigid.isKinematic = !active;
			states.controllerCollider.enabled = active;
		}

		/// <summary>
		/// Both checks run against the root. A car uses door 0 and its exit as the handle, plus
		/// seat sit. A bike uses its left handle trigger and single seat. Either one enters inCar.
		/// </summary>
		public void TakeVehicleComponent (Transform other, int sit)
		{
			if (other.transform.root.GetComponent<CarComponents> ()) {
				carComponents = other.transform.root.GetComponent<CarComponents> ();
				m_AIVehicle = other.transform.root.GetComponent<AIVehicle> ();
				m_VehicleControl = other.transform.root.GetComponent<VehicleControl> ();
				door = carComponents.doors [0].door;
				handle = carComponents.doors [0].exit;
				sitNumber = sit;
				sitPoint = carComponents.sitPoint [sitNumber];
				gettingOnCar = true;
				gettingOnBike = false;
				ChangeAIState (AIStates.inCar);	
			}
			if (other.transform.root.GetComponent<BikeComponents> ()) {
				bikeComponents = other.transform.root.GetComponent<BikeComponents> ();
				m_AIVehicle = other.transform.root.GetComponent<AIVehicle> ();
				m_BikeControl = other.transform.root.GetComponent<BikeControl> ();
				handle = bikeComponents.leftHandleTrigger;
				sitPoint = bikeComponents.sitPoint;
				gettingOnBike = true;
				gettingOnCar = false;
				ChangeAIState (AIStates.inCar);	
			}
		}

		/// <summary>
		/// Taxi passengers always use door 1 and seat 1. Setting onTaxi hands Update over to
		/// GetInTaxi.
		/// </summary>
		public void TaxiComponent (Transform other)
		{
			if (other.transform.root.GetComponent<CarComponents> ()) {
				carComponents = other.transform.root.GetComponent<CarComponents> ();
				m_VehicleControl = other.transform.root.GetComponent<VehicleControl> ();
				door = carComponents.doors [1].door;
				handle = carComponents.doors [1].exit;
				sitPoint = carComponents.sitPoint [1];
				onTaxi = true;
			}
		}

		/// <summary>
		/// Each stage waits for the layer-4 animation to reach a normalized time before moving on,
		/// and intermediate thresholds drive doors and movement.
		/// </summary>
		void GetinCar ()
		{ 
			switch (carStat) {

			case AICarStatus.Sit:		
				
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					
					// A police exit by seat: the driver (0) also releases the car and sets its
					// despawn distance to 400. Seats 1 and 3 use a different exit animation value
					// from 0 and 2.
					if (shortDistance) {
						switch (sitNumber) {
						case 0:
							states.anim.SetFloat ("CarStatus", 5);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
							m_AIVehicle.GetComponent<DestroyGameObject> ().dis = 400;
							m_VehicleControl.carSounds.openDoor.Play ();
							break;
						case 1:
							states.anim.SetFloat ("CarStatus", 11);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							m_VehicleControl.carSounds.openDoor.Play ();
							break;
						case 2:
							states.anim.SetFloat ("CarStatus", 5);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							m_VehicleControl.carSounds.openDoor.Play ();
							break;
						case 3:
							states.anim.SetFloat ("CarStatus", 11);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							m_VehicleControl.carSounds.openDoor.Play ();
							break;
						}
						gettingIntoOut = true;
						carStat = AICarStatus.OutCar;
					} else {
					
						// Fear or outShooting opens the driver door. Being pulled plays the pulled
						// animation toward a point one unit behind the handle.
						if (fearGetOut || outShooting) {
							states.anim.SetFloat ("CarStatus", 5);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							gettingIntoOut = true;
							m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
							m_AIVehicle.GetComponent<DestroyGameObject> ().dis = 400;
							m_VehicleControl.carSounds.openDoor.Play ();
							carStat = AICarStatus.OutCar;
						} 
						if (getOut) {
							states.anim.SetFloat ("PulledStatus", 1);
							states.anim.SetBool ("DriveCar", false);
							states.anim.SetBool ("Pulled", true);
							states.anim.CrossFade ("Pulled", 0f, -1, 0f);
							getOutPoint = handle.position - handle.forward + handle.up / 5;
							gettingIntoOut = true;
							m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
							carStat = AICarStatus.Pulled;
						}
					}
				}
				break;
				
			// Between 0.1 and 0.3 the door swings to 45°, then up to 1.0 the body slides toward
			// the exit. Police at seats 0 and 1 step out straight into shoot, and the other cases
			// close the door first.
			case AICarStatus.OutCar:				
				
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					
					if (shortDistance) {
						switch (sitNumber) {
						case 0:
						case 1:
							states.anim.SetBool ("DriveCar", false);
							gettingOnCar = false;
							transform.parent = null;
							gettingIntoOut = false;
							ComponentsStatus (true);
							transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
							carStat = AICarStatus.Idle;
							navAgent.enabled = false;
							m_AIVehicle = null;
							ChangeAIState (AIStates.shoot);
							break;
						case 2:
						case 3:
							states.anim.SetFloat ("CarStatus", 6);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							carStat = AICarStatus.CloseDoor;
							break;
						}

					} else {
					
						// Frightened drivers leave the door open and flee from the player.
						if (fearGetOut) {
							states.anim.SetBool ("DriveCar", false);
							gettingOnCar = false;
							transform.parent = null;
							gettingIntoOut = false;
							ComponentsStatus (true);
							transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
							carStat = AICarStatus.Idle;
							navAgent.enabled = false;
							m_AIVehicle = null;
							states.inp.moveDirection = (transform.position - GameManager.instance.player.position).normalized;
							ChangeAIState (AIStates.run);
						} else {
							states.anim.SetFloat ("CarStatus", 6);
							states.anim.CrossFade ("Drive Car", 0f, -1, 0.0f);
							carStat = AICarStatus.CloseDoor;
						}
					}
						
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.3f) {
				
					if (shortDistance) {
						carComponents.doors [sitNumber].open = true;
						transform.position = Vector3.MoveTowards (transform.position, carComponents.doors [sitNumber].exit.position, Time.deltaTime * 3f);
						transform.rotation = Quaternion.RotateTowards (transform.rotation, carComponents.doors [sitNumber].exit.rotation, Time.deltaTime * 250f);
					} else {
						carComponents.doors [sitNumber].open = true;
						transform.position = Vector3.MoveTowards (transform.position, handle.position, Time.deltaTime * 3f);
						transform.rotation = Quaternion.RotateTowards (transform.rotation, handle.rotation, Time.deltaTime * 250f);
					}

				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.1f) {
					if (shortDistance) {
						carComponents.doors[sitNumber].door.localRotation = Quaternion.RotateTowards	(carComponents.doors[sitNumber].door.localRotation, 
																			  Quaternion.Euler(0, carComponents.doors [sitNumber].left == true ? 45 : -45f, 0), Time.deltaTime * 250f);
					} else {
						door.localRotation = Quaternion.RotateTowards (door.localRotation, Quaternion.Euler (0, 45, 0), Time.deltaTime * 250f);
					}
				}
				break;
				
			// After half the close animation the character is released from the car, and police or
			// outShooting characters start shooting.
			case AICarStatus.CloseDoor:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.5f) {
					carComponents.doors[sitNumber].open = false;
					gettingOnCar = false;
					transform.parent = null;
					ComponentsStatus (true);
					m_VehicleControl.carSounds.closeDoor.Play ();
					transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
					carStat = AICarStatus.Idle;
					gettingIntoOut = true;
					navAgent.enabled = false;
					m_AIVehicle = null;

					if (outShooting || policeAI) {
						ChangeAIState (AIStates.shoot);
					}
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.2f) {
					
					if (policeAI) {
						carComponents.doors [sitNumber].door.localRotation = Quaternion.RotateTowards (carComponents.doors [sitNumber].door.localRotation, 
																				 Quaternion.Euler (0, 0, 0), Time.deltaTime * 250f);
					} else {
						door.localRotation = Quaternion.RotateTowards (door.localRotation, Quaternion.Euler (0, 0, 0), Time.deltaTime * 250f);
					}
					states.anim.SetBool ("DriveCar", false);
				}
				break;

			// After the pulled clip, the stand-up clip starts and the body slides toward
			// getOutPoint from 0.3 of the way through.
			case AICarStatus.Pulled:

				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					states.anim.SetFloat ("PulledStatus", 2);
					states.anim.CrossFade ("Pulled", 0f, -1, 0f);
					transform.parent = null;
					carStat = AICarStatus.StandUp;
				}

				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.3f) {
					transform.position = Vector3.MoveTowards (transform.position, getOutPoint, Time.deltaTime * 3f);
				}
				break;

			// Sets stay directly, then calls Reaction with getHit true so the distance check is
			// skipped for the puller.
			case AICarStatus.StandUp:

				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.8f) {
					gettingOnCar = false;
					ComponentsStatus (true);
					getOut = false;
					states.anim.SetBool ("Pulled", false);
					transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
					carStat = AICarStatus.Idle;
					aiState = AIStates.stay;
					gettingIntoOut = false;
					m_AIVehicle = null;
					if (target != null) {
						Reaction (target, null, true, true);
					}
				}
				break;

			// Clears the drive flag and ends stepping of this machine.
			case AICarStatus.Dead:

				states.anim.SetBool ("DriveCar", false);
				gettingOnCar = false;
				break;
			}
		}

		/// <summary>
		/// A bike follows the same staged pattern as a car, without doors. The rider is lowered
		/// 0.75 units when dismounting.
		/// </summary>
		void GetinBike ()
		{	
			switch (bikeStat) {
			case AIBikeStatus.Sit:
				
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					if (fearGetOut || outShooting) {
						states.anim.SetFloat ("BikeStatus", 3);
						states.anim.CrossFade ("Drive Bike", 0f, -1, 0.0f);
						gettingIntoOut = true;
						m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
						transform.position += Vector3.down*0.75f;
						bikeStat = AIBikeStatus.GettingOff;
					} 
					if (getOut) {
						transform.position += transform.up*0.2f;
						states.anim.SetFloat ("PulledStatus", 1);
						states.anim.SetBool ("DriveBike", false);
						states.anim.SetBool ("Pulled", true);
						states.anim.CrossFade ("Pulled", 0f, -1, 0.0f);
						getOutPoint = handle.position - handle.forward + handle.up / 5;
						gettingIntoOut = true;
						transform.position += Vector3.down*0.75f;
						m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
						bikeStat = AIBikeStatus.Pulled;
					}
				}
				break;
				
			case AIBikeStatus.GettingOff:
				
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.8f) {
					gettingOnBike = false;
					transform.parent = null;
					gettingIntoOut = false;
					ComponentsStatus (true);
					transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
					bikeStat = AIBikeStatus.Idle;
					navAgent.enabled = false;
					m_AIVehicle = null;

					// When both flags are set, run wins because it is applied last.
					if (outShooting) {
						ChangeAIState (AIStates.shoot);
					} 
					if (fearGetOut) {
						ChangeAIState (AIStates.run);
					}
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.4f) {
					
					transform.position = Vector3.MoveTowards (transform.position, handle.position, Time.deltaTime * 3f);
					transform.rotation = Quaternion.RotateTowards (transform.rotation, handle.rotation, Time.deltaTime * 250f);
					states.anim.SetBool ("DriveBike", false);
				}
				break;

			case AIBikeStatus.Pulled:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					states.anim.SetFloat ("PulledStatus", 2);
					states.anim.CrossFade ("Pulled", 0f, -1, 0f);
					transform.parent = null;
					bikeStat = AIBikeStatus.StandUp;
				}

				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.3f) {
					transform.position = Vector3.MoveTowards (transform.position, getOutPoint, Time.deltaTime * 3f);
				}
				break;

			case AIBikeStatus.StandUp:

				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.8f) {
					gettingOnBike = false;
					ComponentsStatus (true);
					getOut = false;
					states.anim.SetBool ("Pulled", false);
					transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
					bikeStat = AIBikeStatus.Idle;
					aiState = AIStates.stay;
					gettingIntoOut = false;
					m_AIVehicle = null;

					if (target != null) {
						Reaction (target, null, true, true);
					}
				}
				break;

			case AIBikeStatus.Dead:
				break;
			}
		}

		/// <summary>
		/// The passenger walks to the handle, and within 1 unit (squared distance under 1) is
		/// parented to the seat and frozen. It then snaps to the handle, opens the door, slides in,
		/// closes the door and waits for getOut before reversing.
		/// </summary>
		void GetInTaxi ()
		{
			switch (taxiStat) {
			case AITaxi.ToCar:
				states.AITick (delta);
				states.inp.moveAmount = 1;
				Vector3 heading = handle.position - transform.position;
				states.inp.moveDirection = heading.normalized;
				states.inp.rotateDirection = states.inp.moveDirection;
				fear = true;

				if (heading.sqrMagnitude < 1) {
					taxiStat = AITaxi.Idle;
					transform.parent = sitPoint;
					ComponentsStatus (false);
				}
				break;

			case AITaxi.Idle:
				transform.position = Vector3.MoveTowards (transform.position, handle.position, Time.deltaTime * 3f);
				transform.rotation = Quaternion.RotateTowards (transform.rotation, handle.rotation, Time.deltaTime * 250f);
				// MoveTowards and RotateTowards land exactly on their targets, so this equality
				// test is eventually met.
				if (transform.position == handle.position && transform.rotation == handle.rotation) {
					states.anim.SetFloat ("PasStatus", 0);
					states.anim.SetBool ("PasTaxi", true);
					states.anim.CrossFade ("Passenger", 0f, -1, 0.0f);
					m_VehicleControl.carSounds.openDoor.Play ();
					taxiStat = AITaxi.OpenDoor;
				}
				break;

			case AITaxi.OpenDoor:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					states.anim.SetFloat ("PasStatus", 1);
					states.anim.CrossFade ("Passenger", 0f, -1, 0.0f);
					taxiStat = AITaxi.inCar;	
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.6f) {
					door.localRotation = Quaternion.RotateTowards (door.localRotation, Quaternion.Euler (0, -45, 0), Time.deltaTime * 300f);
				}
				break;

			case AITaxi.inCar:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					states.anim.SetFloat ("PasStatus", 2);
					states.anim.CrossFade ("Passenger", 0f, -1, 0.0f);
					taxiStat = AITaxi.RollDoor;
					// Releases the taxi to drive once the passenger is seated.
					m_VehicleControl.stopCar = false;
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.3f) {
					transform.position = Vector3.MoveTowards (transform.position, sitPoint.position, Time.deltaTime * 3f);
					transform.rotation = Quaternion.RotateTowards (transform.rotation, sitPoint.rotation, Time.deltaTime * 250f);
				} else {
					transform.localRotation = Quaternion.RotateTowards (transform.localRotation,
										Quaternion.Euler (0, 0, 0), Time.deltaTime * 500f);
				}
				break;

			case AITaxi.RollDoor:
				    if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					states.anim.SetFloat ("PasStatus", 3);
					states.anim.CrossFade ("Passenger", 0f, -1, 0.0f);
					m_VehicleControl.carSounds.closeDoor.Play ();
					taxiStat = AITaxi.Sit;
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.5f) {
					door.localRotation = Quaternion.RotateTowards (door.localRotation, Quaternion.Euler (0, 0, 0), Time.deltaTime * 250f);
				}
				break;

			case AITaxi.Sit:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1 && getOut) {
					states.anim.SetFloat ("PasStatus", 4);
					states.anim.CrossFade ("Passenger", 0f, -1, 0.0f);
					m_VehicleControl.carSounds.openDoor.Play ();
					taxiStat = AITaxi.OutCar;
				} 
				break;

			case AITaxi.OutCar:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime >= 1) {
					states.anim.SetFloat ("PasStatus", 5);
					states.anim.CrossFade ("Passenger", 0f, -1, 0.0f);
					taxiStat = AITaxi.CloseDoor;
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.3f) {
					transform.position = Vector3.MoveTowards (transform.position, handle.position, Time.deltaTime * 3f);
					transform.rotation = Quaternion.RotateTowards (transform.rotation, handle.rotation, Time.deltaTime * 250f);
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.1f) {
					door.localRotation = Quaternion.RotateTowards (door.localRotation, Quaternion.Euler (0, -45, 0), Time.deltaTime * 250f);
				}
				break;

			case AITaxi.CloseDoor:
				if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.5f) {
					onTaxi = false;
					transform.parent = null;
					ComponentsStatus (true);
					m_VehicleControl.carSounds.closeDoor.Play ();
					transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
					m_VehicleControl.stopCar = false;
					// Resets to ToCar so the next TaxiComponent call starts boarding again.
					taxiStat = AITaxi.ToCar;
					ChangeAIState (AIStates.walkAway);
				} else if (states.anim.GetCurrentAnimatorStateInfo (4).normalizedTime > 0.2f) {
					door.localRotation = Quaternion.RotateTowards (door.localRotation, Quaternion.Euler (0, 0, 0), Time.deltaTime * 250f);
					states.anim.SetBool ("PasTaxi", false);
				}
				break;

			case AITaxi.Dead:
				break;
			}
		}

		/// <summary>
		/// Puts all three boarding machines in their Dead stage so they stop stepping.
		/// </summary>
		public void DeathInCar()
		{
			bikeStat = AIBikeStatus.Dead;
			carStat = AICarStatus.Dead;
			taxiStat = AITaxi.Dead;
		}

		/// <summary>
		/// Bounds of the NavMesh are shared by all instances and computed once. A negative size
		/// marks them as not yet computed.
		/// </summary>
		static float boundsSize = float.NegativeInfinity;
		static Vector3 minBoundsPoint, maxBoundsPoint;

		/// <summary>
		/// When the agent has almost stopped (below 0.3), a new random destination is picked.
		/// </summary>
		void MuckAbout ()
		{
			if (navAgent.desiredVelocity.magnitude < 0.3f && navAgent.isActiveAndEnabled) {
				navAgent.SetDestination (GetRandomTargetPoint ());
			}
		}

		/// <summary>
		/// Takes the axis-aligned box around all NavMesh vertices, picks a random point inside it
		/// and snaps it to the mesh within 1% of the box diagonal. Example: a 500-unit diagonal
		/// gives a 5-unit search radius.
		/// </summary>
		Vector3 GetRandomTargetPoint ()
		{
			if (boundsSize < 0f) {
				minBoundsPoint = Vector3.one * float.PositiveInfinity;
				maxBoundsPoint = -minBoundsPoint;

				Vector3[] vertices = NavMesh.CalculateTriangulation ().vertices;

				foreach (Vector3 t in vertices) {
					if (minBoundsPoint.x > t.x) {
						minBoundsPoint = new Vector3 (t.x, minBoundsPoint.y, minBoundsPoint.z);
					}
					if (minBoundsPoint.y > t.y) {
						minBoundsPoint = new Vector3 (minBoundsPoint.x, t.y, minBoundsPoint.z);
					}
					if (minBoundsPoint.z > t.z) {
						minBoundsPoint = new Vector3 (minBoundsPoint.x, minBoundsPoint.y, t.z);
					}
					if (maxBoundsPoint.x < t.x) {
						maxBoundsPoint = new Vector3 (t.x, maxBoundsPoint.y, maxBoundsPoint.z);
					}
					if (maxBoundsPoint.y < t.y) {
						maxBoundsPoint = new Vector3 (maxBoundsPoint.x, t.y, maxBoundsPoint.z);
					}
					if (maxBoundsPoint.z < t.z) {
						maxBoundsPoint = new Vector3 (maxBoundsPoint.x, maxBoundsPoint.y, t.z);
					}
				}
				boundsSize = Vector3.Distance (minBoundsPoint, maxBoundsPoint);
			}
			Vector3 randPos = new Vector3 (Random.Range (minBoundsPoint.x, maxBoundsPoint.x), 
								Random.Range (minBoundsPoint.y, maxBoundsPoint.y), 
								Random.Range (minBoundsPoint.z, maxBoundsPoint.z));
			NavMeshHit hit;
			NavMesh.SamplePosition (randPos, out hit, boundsSize/100, 1);
			return hit.position;
		}

		/// <summary>
		/// Three 1-unit rays from half height point forward, forward-left and forward-right. Their
		/// hits add a sideways push to moveDirection. Trace: forward only gives -right; forward and
		/// left gives +right; all three give +2·right; left only gives +right; left and right
		/// without forward cancel out.
		/// </summary>
		void CheckBlock()
		{	
			float dist = 0;
			float side = 0;
			Vector3 push = Vector3.zero;
			RaycastHit hit; 
			bool fwd = false;
			bool left = false;
			bool right = false;
			for (int j = 0; j < 3; j++) {
				switch (j) {
				case 0: 
					side = 0;
					dist = 1;
					break;
				case 1: 
					side = -1;
					dist = 1;
					break;
				case 2: 
					side = 1;
					dist = 1;
					break;
				}
					
				if (Physics.Raycast (transform.position + Vector3.up/2, transform.TransformDirection (side, 0, 1), out hit, dist, 16897,QueryTriggerInteraction.Ignore)) {
					if (j == 0) {
						fwd = true;
					} else if (j == 1) {
						left = true;
					} else if (j == 2) {
						right = true;
					}
				}
			}
			if (fwd) {
				push -= transform.right;
				if (left) {
					push += transform.right*2;
					if (right) {
						push += transform.right;
					}
				}
			} else {
				if (left) {
					push += transform.right;
				}
				if (right) {
					push -= transform.right;
				}
			}
			states.inp.moveDirection += push;
		}

		/// <summary>
		/// Draws the same three rays as CheckBlock in the editor, so both must be changed together.
		/// </summary>
		void OnDrawGizmos()
		{
			float dist = 0;
			float side = 0;

			Gizmos.color = Color.blue;
			for (int j = 0; j < 3; j++) {
				switch (j) {
				case 0: 
					side = 0;
					dist = 1;
					break;
				case 1: 
					side = -1;
					dist = 1;
					break;
				case 2: 
					side = 1;
					dist = 1;
					break;	
				}
				Gizmos.DrawRay (transform.position + Vector3.up/2, transform.TransformDirection (side * dist, 0, 1 * dist));
			}
		}
	}
}
