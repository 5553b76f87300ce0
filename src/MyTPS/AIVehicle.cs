/*
 * Steers one pooled car or bike on each physics step by turning a destination into AIAccel,
 * AISteer and AIBrake values for other code to drive the wheels with. FixedUpdate runs the
 * obstacle rays, the wait-and-reverse routine and braking near the player. It then aims at the
 * player for police, at a list of points for mission cars, or along road nodes and junctions for
 * traffic through AIControl and RandomWay. Init must run when a car is taken from the pool,
 * because it resets health, smoke, death and steering state. HitVehicle collects damage, and
 * DestroyVehicle spawns the wreck, hurts and pushes nearby bodies, ejects occupants and returns
 * the car to its pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class AIVehicle : MonoBehaviour
    {
        /// <summary>
        /// Starts as Player and Init switches it to AI; a collision reads it on the other car to
        /// decide the last argument passed to HitVehicle.
        /// </summary>
        public VehicleStatus vehicleStatus = VehicleStatus.Player;
        public VehicleType vehicleType;
        public bool policeAI;
        public bool awakeInit;
        public bool destroyAfterCrash;
        public Transform raycastPoint;
        public LayerMask layerMask;
        public LayerMask policeLayerMask;
        public float forwardSpeed = 1;
        public float steerSpeed = 1;
        /// <summary>
        /// Arrival radius around the next node or mission point, compared squared against
        /// raycastPoint; mission cars also start slowing inside about 2.24 times this radius.
        /// </summary>
        public float nextNodeDistance = 10;
        /// <summary>
        /// Scales every obstacle ray: the forward ray reaches 5 times this value and the two side
        /// rays 3 times it.
        /// </summary>
        public float rayCastLentgh = 1;
        public float rayCastBackLentgh = 1;
        /// <summary>
        /// Sideways part of the side rays, whose direction is (±3·rayCastAngle, 0,
        /// 3·rayCastLentgh), so larger values splay them further out.
        /// </summary>
        public float rayCastAngle = 1;
        /// <summary>
        /// Full health: mHealth counts down from it, smoke starts below a third of it, and once
        /// below it the car no longer brakes near the player.
        /// </summary>
        public float health;
        /// <summary>
        /// Chooses the police pool the car returns to when destroyed, 1, 2 or 3; any other value
        /// returns it to no pool.
        /// </summary>
        public int hashPolVehicle;
        [HideInInspector] public bool AIActive = true;
        [HideInInspector] public WayMove wayMove = WayMove.Center;
        public bool drawGozmos = true;
        /// <summary>
        /// Radius of both overlap checks in DestroyVehicle; blast damage falls from 200 at the
        /// centre to 100 at this edge.
        /// </summary>
        public float explsRadius = 15;
        public GameObject destrBody;
        public GameObject smokeParticle;

        /// <summary>
        /// /////////////////////////Mission values///////////////////
        /// </summary>
        public bool missionMove;
        public bool agression;
        public bool onExit;
        /// <summary>
        /// Route for mission cars; currentPoint indexes the point being driven to, and passing the
        /// last one reloads arena points, calls CarRPGMove or stops the car.
        /// </summary>
        public List<Transform> missionPoints;
        public int currentPoint;

        ////////////////////base values
        [HideInInspector] public bool trafficStop;
        [HideInInspector] public Transform currentNode;
        [HideInInspector] public Transform lastNode;
        [HideInInspector] public Transform nextNode;
        /// <summary>
        /// Node state copied from the junction exit last taken; each plain node's nodeState is
        /// compared with it to decide whether that node's signal applies.
        /// </summary>
        [HideInInspector] public string myStatue;
        [HideInInspector] public float AIAccel;
        [HideInInspector] public float AISteer;
        [HideInInspector] public bool AIBrake;
        [HideInInspector] public bool oneWay;
        /// <summary>
        /// Sideways offset added to the aim point before the steering angle is taken;
        /// maxWidthDistance holds the width it was rolled from, so a new roll happens only when
        /// that width changes.
        /// </summary>
        [HideInInspector] public float widthDistance;
        [HideInInspector] public float minWidthDistance;
        [HideInInspector] public float maxWidthDistance;

        [HideInInspector] public float vehicleSpeed;
        [HideInInspector] public AudioSource horn;
        [HideInInspector] public bool notPol;
        [HideInInspector] public bool stop;
        [HideInInspector] public bool automaticGear;
        [HideInInspector] public bool neutralGear;
        [HideInInspector] public int currentGear;
        [HideInInspector] public float motorRPM;
        [HideInInspector] public float powerShift;
        [HideInInspector] public Rigidbody rb;

        /// <summary>
        /// Seconds left to wait, horn sounded, before the reverse routine goes on; it is only set
        /// when zero and not already reversing.
        /// </summary>
        float waitingTime;
        /// <summary>
        /// Extra steering in degrees from side ray hits; each step it is decayed toward zero and
        /// then blended toward the new hit target.
        /// </summary>
        private float raycastSteer;
        private float currentFwdSpeed;
        /// <summary>
        /// Seconds spent braking after the wait; at 3 the car starts reversing, and any non-zero
        /// value inverts the steering.
        /// </summary>
        private float stopTimer;
        private float targetAngle;
        private int randomWays;
        /// <summary>
        /// wayActive ends the selection loop in RandomWay; waysActive latches a junction so its
        /// exit is chosen only once while the car is on it.
        /// </summary>
        private bool wayActive;
        private bool waysActive;
        bool RearGear;
        private Transform player;
        private Node nodeComponent;
        [HideInInspector] public float mHealth;
        /// <summary>
        /// Seconds in reverse without a ray hit; one full second ends the reverse routine.
        /// </summary>
        float hittingTimer;
        bool hitting = false;

        /// <summary>
        /// Left hits store positive values and right hits negative ones, so their sum pushes
        /// steering away from the closer side; rayTimer holds the time gathered between ray bursts.
        /// </summary>
        float RightHitDistance;
        float LeftHitDistance;
        float rayTimer;

        /// <summary>
        /// Cruise speed copied into forwardSpeed on every step while following mission points.
        /// </summary>
        [HideInInspector] public float misForSpeed;
        [HideInInspector] public bool smoke;
        [HideInInspector] public bool dead;
        public bool react = false;

        void Start()
        {
            // With awakeInit the car is set up in place instead of through Init, so it starts with
            // AIActive false and full health.
            if (awakeInit)
            {
                player = GameManager.instance.player;
                stop = false;
                notPol = false;
                AIActive = false;
                smoke = false;
                dead = false;
                mHealth = health;
                hitting = false;
            }

            // Runs on both paths, so rb is set whether or not awakeInit is used.
            rb = GetComponent<Rigidbody>();
        }

        public void Init()
        {
            player = GameManager.instance.player;
            // Police start out reacting, so HitVehicle skips the occupant reaction for them; other
            // cars react on their first hit from a known shooter.
            if (policeAI)
            {
                react = true;
            }
            else
            {
                react = false;
            }
            if (GetComponent<CarComponents>())
            {
                foreach (Door door in GetComponent<CarComponents>().doors)
                {
                    // Closes every door, which may have been left open on an earlier use of the
                    // pooled car.
                    door.door.localEulerAngles = Vector3.zero;
                }
            }
            stop = false;
            notPol = false;
            vehicleStatus = VehicleStatus.AI;
            AIActive = true;
            // On one-way nodes widthDistanceRefrash rolls a random lane offset instead of using a
            // fixed side.
            if (currentNode && currentNode.GetComponent<Node>().mode == "OneWay")
            {
                oneWay = true;
            }
            currentFwdSpeed = forwardSpeed;
            smoke = false;
            dead = false;
            mHealth = health;
            smokeParticle.SetActive(false);
            hitting = false;
            // Clears the reverse routine and ray steering from the previous use so the car does not
            // brake, back up or swerve on spawn.
            RearGear = false;
            stopTimer = 0;
            waitingTime = 0;
            RightHitDistance = 0f;
            LeftHitDistance = 0f;
            rayTimer = 0f;
        }

        void FixedUpdate()
        {
            if (!AIActive)
            {
                return;
            }
            // Brake, signal stop and target speed are rebuilt each step, so any brake or slowdown
            // lasts only for the step that sets it.
            AIBrake = false;
            trafficStop = false;
            currentFwdSpeed = forwardSpeed;

            // Fades the previous ray steering so it dies away once obstacles clear.
            if (raycastSteer != 0)
            {
                raycastSteer = Mathf.SmoothStep(raycastSteer, 0, Time.deltaTime * 10);
            }
            float angle = 0f;
            float rate = 0f;

            /////////////////////rays//////control
            if (!missionMove && rayTimer > 0.1f)
            {
                // Each burst starts clear; a hit on any ray sets the hitting flag and its own
                // stored distance, so a later miss keeps what an earlier ray found.
                hitting = false;
                RightHitDistance = 0;
                LeftHitDistance = 0;
                ///1.ray forward-5sqr 2:forwardleft-3sqr 3:back-5sqr 4:forwardRight-3sqr
                for (int i = 0; i < 4; i++)
                {
                    // Ray table: ray 0 forward from the centre, ray 1 from one unit left angled
                    // left, ray 2 backward from the centre, ray 3 from one unit right angled
                    // right; rate sets the side offset and angle the forward reach.
                    switch (i)
                    {
                        case 0:
                            rate = 0f;
                            angle = 5f;
                            break;
                        case 1:
                            rate = -3;
                            angle = 3f;
                            break;
                        case 2:
                            rate = 0f;
                            angle = -rayCastBackLentgh;
                            break;
                        case 3:
                            rate = 3f;
                            angle = 3f;
                            break;
                    }

                    bool hit;

                    RaycastHit rayHit;

                    // The origin's x is rate/3, which puts the side rays one unit left or right of
                    // raycastPoint; police cars cast against their own mask.
                    hit = Physics.Raycast(raycastPoint.TransformPoint((rate == 0) ? 0f : rate / 3f, 0f, 0f), raycastPoint.TransformDirection(rate * rayCastAngle, 0f, angle * rayCastLentgh), out rayHit, angle * rayCastLentgh, policeAI ? policeLayerMask.value : layerMask.value);
                    if (hit)
                    {
                        hitting = true;
                        if (i == 1)
                        {
                            // Stores 10 minus the hit distance, so a hit at 2 gives 8 and closer
                            // obstacles push the steering harder to the right.
                            LeftHitDistance = 10 - rayHit.distance;
                            if (vehicleSpeed > 10f)
                            {
                                // Each side hit above speed 10 takes one off this step's target
                                // speed.
                                currentFwdSpeed--;
                            }
                            // A side hit closer than 0.5 starts the reverse routine; the wait and
                            // the horn are rolled only once per routine.
                            if (rayHit.distance < 0.5f)
                            {
                                if (waitingTime == 0 && !RearGear)
                                {
                                    waitingTime = Random.Range(2.0f, 5f);
                                    if (horn)
                                    {
                                        horn.Play();
                                    }
                                }
                                RearGear = true;
                            }
                        }
                        else if (i == 0)
                        {
                            // A forward hit counts as a fixed left hit of 5, so the car steers
                            // right by default.
                            LeftHitDistance = 5;
                            // angle is 5 here, so the threshold is a raw hit distance of 2.5, and
                            // this wait is rolled longer, from 5 to 10 seconds.
                            if (rayHit.distance < angle / 2)
                            {
                                if (waitingTime == 0 && !RearGear)
                                {
                                    waitingTime = Random.Range(5f, 10f);
                                    if (horn)
                                    {
                                        horn.Play();
                                    }
                                }
                                RearGear = true;
                            }
                        }
                        else if (i == 2)
                        {
                            // Anything detected behind while the car is moving makes it brake.
                            if (vehicleSpeed > 0)
                            {
                                AIBrake = true;
                            }
                        }
                        else if (i == 3)
                        {
                            // Stores the hit distance minus 10, so a hit at 4 gives −6 and steers
                            // left.
                            RightHitDistance = -10 + rayHit.distance;
                            if (vehicleSpeed > 10f)
                            {
                                currentFwdSpeed--;
                            }
                            if (rayHit.distance < 0.5f)
                            {
                                if (waitingTime == 0 && !RearGear)
                                {
                                    waitingTime = Random.Range(2.5f, 5f);
                                    if (horn)
                                    {
                                        horn.Play();
                                    }
                                }
                                RearGear = true;
                            }
                        }
                    }
                }
                // Without a hit the burst ends and rayTimer restarts, so the rays pause for another 0.1
                // s; while something stays hit they run every step.
                if (!hitting)
                {
                    rayTimer = 0;
                }
            }
            else
            {
                // Mission cars never cast rays, so for them rayTimer only keeps growing.
                rayTimer += Time.deltaTime;
            }

            // Within 5 units of the player (25 squared), an undamaged non-mission car brakes;
            // stop, set when a mission route ends, also holds the brake.
            if (((raycastPoint.position - player.position).sqrMagnitude < 25 && mHealth == health && !missionMove) || stop)
            {
                AIBrake = true;
            }

            ////////////////////////////Reverse gear control
            if (RearGear)
            {
                // The routine waits with the horn, then brakes while still blocked until stopTimer
                // passes 3, then reverses until nothing has been hit for one second.
                if (waitingTime <= 0)
                {
                    if (hitting)
                    {
                        // stopTimer stops growing once it passes 3, which keeps the throttle below
                        // in its reverse branch.
                        if (stopTimer <= 3)
                        {
                            stopTimer += Time.deltaTime;
                            AIBrake = true;
                        }
                        hittingTimer = 0;
                    }
                    else
                    {
                        hittingTimer += Time.deltaTime;
                        if (hittingTimer >= 1f)
                        {
                            stopTimer = 0;
                            waitingTime = 0;
                            RearGear = false;
                        }
                    }
                }
                else
                {
                    waitingTime -= Time.deltaTime;
                }
            }

            if (!AIBrake && !RearGear)
            {
                // Scales the target speed into a small input: a forwardSpeed of 15 gives 0.5 for
                // police and 0.3 for other cars.
                AIAccel = (currentFwdSpeed) / (policeAI ? 30f : 50f);
            }
            else
            {
                // After 3 s of blocked braking the input turns negative, e.g. −0.15 for speed 15,
                // which backs the car away; before that it idles.
                if (stopTimer >= 3)
                    AIAccel = -(currentFwdSpeed) / 100;
                else
                    AIAccel = 0;
            }

            // The target is the sum of both side distances times 50, so 8 and −6 give 100; the
            // clamp on targetAngle caps the effect.
            raycastSteer = Mathf.SmoothStep(raycastSteer, (RightHitDistance + LeftHitDistance) * 50, Time.deltaTime * 7f);

            // targetAngle still holds last step's value here, since it is recomputed at the end;
            // while reversing the wheels turn the other way.
            if (stopTimer != 0)
            {
                // Dividing by 40 maps degrees to a steering input; Mathf.SmoothStep clamps t, so a
                // steerSpeed of 3 or more snaps straight to the target.
                AISteer = Mathf.SmoothStep(AISteer, -targetAngle / 40f, steerSpeed / 3);
            }
            else
            {
                AISteer = Mathf.SmoothStep(AISteer, targetAngle / 40f, steerSpeed / (policeAI ? 2f : 3f));
            }

            /////find point position
            Vector3 destination;
            if (policeAI)
            {
                // Police aim straight at the player and ignore the road nodes.
                destination = transform.InverseTransformPoint(GameManager.instance.player.transform.position);
            }
            else if (missionMove)
            {
                // MissionControl may clear nextNode; the destination then becomes the car's own
                // position, which gives an angle of 0.
                MissionControl();
                if (nextNode != null)
                {
                    destination = transform.InverseTransformPoint(nextNode.position);
                }
                else
                {
                    destination = Vector3.zero;
                }
            }
            else
            {
                // AIControl advances the nodes first, so nextNode has to be set when the car
                // spawns.
                AIControl();
                destination = transform.InverseTransformPoint(nextNode.position);
            }

            // Adds the lane offset before taking the angle: a point 10 ahead with widthDistance 2
            // gives atan2(2,10) ≈ 11.3°, then ray steering is added and the sum is clamped to
            // ±100.
            targetAngle = Mathf.Atan2(destination.x + widthDistance, destination.z);
            targetAngle *= Mathf.Rad2Deg;
            targetAngle = Mathf.Clamp(targetAngle + raycastSteer, -100, 100);
        }

        /// <summary>
        /// Two-way roads use the node's width as a fixed offset; one-way roads roll an offset
        /// within ±width only when the width differs from the last roll, so the car keeps its lane
        /// along nodes of equal width.
        /// </summary>
        public void widthDistanceRefrash(Node node)
        {
            if (node != null)
            {
                if (oneWay)
                {
                    if (maxWidthDistance != node.widthDistance)
                    {
                        maxWidthDistance = node.widthDistance;

                        widthDistance = Random.Range(-node.widthDistance, node.widthDistance);
                    }
                }
                else
                {
                    widthDistance = node.widthDistance;
                }
            }
        }

        /// <summary>
        /// When raycastPoint comes within nextNodeDistance of nextNode, that node becomes current;
        /// junctions then pick an exit once, and plain nodes apply their signal and give the next
        /// link in the chosen direction.
        /// </summary>
        void AIControl()
        {
            if (nextNode)
            {
                if (nextNode.GetComponent<WaysControl>())
                {
                    if ((raycastPoint.position - nextNode.position).sqrMagnitude < nextNodeDistance * nextNodeDistance && currentNode != nextNode)
                    {
                        // At a junction the node the car came from is kept as lastNode, so
                        // RandomWay will not choose the way back.
                        lastNode = currentNode;
                        currentNode = nextNode;
                    }
                }
                else if ((raycastPoint.position - nextNode.position).sqrMagnitude < nextNodeDistance * nextNodeDistance && nextNode != currentNode)
                {
                    currentNode = nextNode;
                }
            }
            if (currentNode != null)
            {
                if (currentNode.GetComponent<WaysControl>())
                {
                    // waysActive holds the choice until a plain node clears it, so the junction is
                    // not rolled again on every step inside its radius.
                    if (!waysActive)
                    {
                        WaysControl WayCtr = currentNode.GetComponent<WaysControl>();

                        nextNode = RandomWay(nextNode, (WayCtr.ways));

                        waysActive = true;
                    }
                }
                else
                {
                    nodeComponent = currentNode.GetComponent<Node>();
                    widthDistanceRefrash(currentNode.GetComponent<Node>());
                    if (nodeComponent)
                    {
                        // The signal applies only when the node state and myStatue are the
                        // opposite pair of NextPoint and PreviousPoint.
                        if ((nodeComponent.nodeState == "NextPoint" && myStatue == "PreviousPoint") || (nodeComponent.nodeState == "PreviousPoint" && myStatue == "NextPoint"))
                        {
                            if (nodeComponent.trafficMode != TrafficMode.Go)
                            {
                                trafficStop = true;
                                AIBrake = true;
                                // A target speed of −1 plus the brake holds the car at the signal;
                                // the check repeats each step until trafficMode returns to Go.
                                currentFwdSpeed = -1;
                            }
                        }
                    }

                    // Right follows previousNode links and Left follows nextNode links; Center
                    // leaves nextNode unchanged.
                    if (wayMove == WayMove.Right)
                    {
                        lastNode = currentNode;
                        nextNode = nodeComponent.previousNode;
                    }
                    else if (wayMove == WayMove.Left)
                    {
                        lastNode = currentNode;
                        nextNode = nodeComponent.nextNode;
                    }
                    waysActive = false;
                }
            }
        }

        /// <summary>
        /// pointBrakeTime is the braking time when nearing each mission point, 1 s for the first point and 0.5
        /// s after each arrival; exitDelay is the delay before occupants leave a car whose route has
        /// ended.
        /// </summary>
        float pointBrakeTime = 1f;
        float exitDelay = 3f;
        void MissionControl()
        {
            if (nextNode)
            {
                float dist = (raycastPoint.position - nextNode.position).sqrMagnitude;

                AIBrake = false;

                // FixedUpdate copied forwardSpeed earlier in this step, so speed changes made here
                // take effect on the next step.
                forwardSpeed = misForSpeed;

                // Squared distances, so 5 times the squared radius means about 2.24 radii: with
                // nextNodeDistance 10 the car crawls from about 22.4 units and brakes while pointBrakeTime
                // lasts.
                if (dist < nextNodeDistance * nextNodeDistance * 5)
                {
                    forwardSpeed = 1;
                    if (pointBrakeTime > 0)
                    {
                        AIBrake = true;
                        pointBrakeTime -= Time.deltaTime;
                    }
                }
                if (dist < nextNodeDistance * nextNodeDistance && currentNode != nextNode)
                {
                    pointBrakeTime = 0.5f;
                    currentPoint++;
                    // Arena cars load fresh points and loop, CarRPGMove cars get OnPoint, and any
                    // other car stops for good with nextNode null.
                    if (currentPoint != missionPoints.Count)
                    {
                        nextNode = missionPoints[currentPoint];
                    }
                    else
                    {
                        if (GetComponent<ArenaCar>())
                        {
                            currentPoint = 0;
                            missionPoints.Clear();
                            missionPoints.AddRange(RepeatMissionManager.inst.GetArenaPoints());
                            nextNode = missionPoints[0];
                        }
                        else if (GetComponent<CarRPGMove>())
                        {
                            GetComponent<CarRPGMove>().OnPoint();
                        }
                        else
                        {
                            // A null nextNode sends later steps into the exit branch below.
                            stop = true;
                            nextNode = null;
                        }
                    }
                }
            }
            else
            {
                // Reached when nextNode is null, either at the route's end or after HitVehicle
                // clears it; once exitDelay runs out the occupants are released a single time.
                if (exitDelay > 0)
                {
                    exitDelay -= Time.deltaTime;
                }
                else
                {
                    if (!onExit)
                    {
                        Minimap.inst.RemoveObject(transform);
                        onExit = true;

                        foreach (Transform child in GetComponent<CarComponents>().sitPoint)
                        {
                            if (child.childCount > 0)
                            {
                                AIManager occupant = child.GetComponentInChildren<AIManager>();
                                // Each occupant is set to shoot the player at short range and is
                                // added to the minimap, while the car itself is taken off it.
                                occupant.shortDistance = true;
                                occupant.outShooting = true;
                                occupant.target = GameManager.instance.player;
                                Minimap.inst.AddObject(occupant.transform, 0);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A single way is always taken; otherwise a random way is rolled until it is not lastNode.
        /// The choice sets oneWay, wayMove and myStatue, which AIControl and the signal check read
        /// later.
        /// </summary>
        Transform RandomWay(Transform node, int maxWays)
        {
            WaysControl WayCtr = currentNode.GetComponent<WaysControl>();

            while (!wayActive)
            {
                if (maxWays == 1)
                {
                    randomWays = 1;

                    // A way mode of 0 marks a one-way exit.
                    oneWay = WayCtr.way1Mode == 0;

                    // An exit named "1", or a one-way exit, is followed through nextNode links
                    // (Left), otherwise through previousNode links (Right); way names must parse
                    // as integers or int.Parse throws.
                    if (int.Parse(WayCtr.way1.name) == 1 || oneWay)
                    {
                        wayMove = WayMove.Left;
                    }
                    else
                    {
                        wayMove = WayMove.Right;
                    }

                    node = WayCtr.way1;
                    myStatue = WayCtr.way1.GetComponent<Node>().nodeState;


                    wayActive = true;
                }
                else
                {
                    // Integer Random.Range excludes its upper bound, so maxWays 3 rolls 1, 2 or 3;
                    // a roll that matches lastNode leaves wayActive false and the loop rolls
                    // again.
                    randomWays = Random.Range(1, maxWays + 1);

                    switch (randomWays)
                    {
                        case 1:
                            if (WayCtr.way1 != lastNode)
                            {
                                oneWay = WayCtr.way1Mode == 0;

                                if (int.Parse(WayCtr.way1.name) == 1 || oneWay)
                                {
                                    wayMove = WayMove.Left;
                                }
                                else
                                {
                                    wayMove = WayMove.Right;
                                }

                                node = WayCtr.way1;
                                myStatue = WayCtr.way1.GetComponent<Node>().nodeState;


                                wayActive = true;
                            }
                            break;
                        case 2:
                            if (WayCtr.way2 != lastNode)
                            {
                                oneWay = WayCtr.way2Mode == 0;

                                if (int.Parse(WayCtr.way2.name) == 1 || oneWay)
                                {
                                    wayMove = WayMove.Left;
                                }
                                else
                                {
                                    wayMove = WayMove.Right;
                                }

                                node = WayCtr.way2;
                                myStatue = WayCtr.way2.GetComponent<Node>().nodeState;


                                wayActive = true;
                            }
                            break;
                        case 3:
                            if (WayCtr.way3 != lastNode)
                            {
                                oneWay = WayCtr.way3Mode == 0;

                                if (int.Parse(WayCtr.way3.name) == 1 || oneWay)
                                {
                                    wayMove = WayMove.Left;
                                }
                                else
                                {
                                    wayMove = WayMove.Right;
                                }

                                node = WayCtr.way3;
                                myStatue = WayCtr.way3.GetComponent<Node>().nodeState;


                                wayActive = true;
                            }
                            break;
                        case 4:
                            if (WayCtr.way4 != lastNode)
                            {
                                oneWay = WayCtr.way4Mode == 0;

                                if (int.Parse(WayCtr.way4.name) == 1 || oneWay)
                                {
                                    wayMove = WayMove.Left;
                                }
                                else
                                {
                                    wayMove = WayMove.Right;
                                }

                                node = WayCtr.way4;
                                myStatue = WayCtr.way4.GetComponent<Node>().nodeState;


                                wayActive = true;
                            }
                            break;
                    }
                }
            }
            // Clears the loop flag for the next junction.
            wayActive = false;

            // Makes maxWidthDistance differ from any node width, so the next refresh on a one-way
            // road rolls a fresh offset.
            maxWidthDistance = maxWidthDistance - 0.1f;
            if (lastNode != null)
            {
                widthDistanceRefrash(lastNode.GetComponent<Node>());
            }

            return node;
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Contacts on layer 12 are ignored; DestroyVehicle pushes that same layer.
            if (collision.gameObject.layer == 12)
            {
                return;
            }
            // A relative speed above 10 (100 squared) costs 5 health; the last argument is true
            // only when the other collider's AIVehicle has Player status.
            if (collision.relativeVelocity.sqrMagnitude > 100)
            {
                if (collision.collider.GetComponent<AIVehicle>() && collision.collider.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
                {
                    HitVehicle(5, null, true);
                }
                else
                {
                    HitVehicle(5, null, false);
                }
            }
        }

        public void HitVehicle(float damage, Transform shooter, bool fromGG)
        {
            mHealth -= damage;
            // An aggressive mission car hit on its last leg drops its target, so MissionControl
            // sends its occupants out.
            if (missionMove && agression && currentPoint == missionPoints.Count - 1 && GetComponent<CarComponents>())
            {
                nextNode = null;
            }
            // On the first hit with a known shooter, every seated occupant, or the bike's rider,
            // reacts toward the shooter; react then stays true, so later hits skip this.
            if (vehicleStatus == VehicleStatus.AI && !react && shooter != null)
            {
                react = true;
                if (GetComponent<CarComponents>())
                {
                    foreach (Transform child in GetComponent<CarComponents>().sitPoint)
                    {
                        if (child.childCount > 0)
                        {
                            child.GetChild(0).GetComponent<AIManager>().Reaction(shooter, null, true, true);
                        }
                    }
                }
                else
                {
                    GetComponent<BikeComponents>().sitPoint.GetChild(0).GetComponent<AIManager>().Reaction(shooter, null, true, true);
                }
            }
            // With health 90, smoke starts below 30, after 13 hits of 5 (25 left); the flag keeps
            // it from being turned on again.
            if (mHealth < health / 3f && !smoke)
            {
                smoke = true;
                smokeParticle.SetActive(true);
            }

            // dead is set after DestroyVehicle and keeps later hits from destroying the car again.
            if (mHealth <= 0 && !dead)
            {
                DestroyVehicle(fromGG);
                dead = true;
            }
        }

        void DestroyVehicle(bool fromGG)
        {
            Minimap.inst.RemoveObject(transform);

            if (GetComponent<ArenaCar>())
            {
                GetComponent<ArenaCar>().Death();
            }

            // Shakes the camera only when the player is within 25 units (625 squared).
            if ((transform.position - GameManager.instance.player.transform.position).sqrMagnitude < 625)
            {
                EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 6f, 0.2f, 1.2f);
            }
            // Mask for layers 9 and 10; only colliders there that carry StatesManager take blast
            // damage.
            int mask = (1 << 9) | (1 << 10);

            Collider[] characterColliders = Physics.OverlapSphere(transform.position, explsRadius, mask);
            foreach (Collider nearbyCollider in characterColliders)
            {
                StatesManager character = nearbyCollider.GetComponent<StatesManager>();
                if (character != null)
                {
                    float dist = (transform.position - nearbyCollider.transform.position).magnitude;
                    if (dist < explsRadius)
                    {
                        // Damage falls off linearly over twice the radius, so it ranges from 200
                        // to 100: radius 15 and distance 6 give 200·(1−0.2) = 160.
                        float damage = 200f * (1f - (dist / (explsRadius * 2)));
                        character.ExplosionHit(damage, fromGG, true);
                    }
                }
            }
            /////////////////explosion hit
            mask = 1 << 12;
            Collider[] colliders = Physics.OverlapSphere(transform.position, explsRadius, mask);
            foreach (Collider nearbyCollider in colliders)
            {
                Rigidbody body = nearbyCollider.GetComponent<Rigidbody>();
                if (body != null && !body.isKinematic)
                {
                    // The impulse is 30 times the offset, applied at the blast centre, so a body
                    // 10 units away gets an impulse of 300.
                    Vector3 direction = body.transform.position - transform.position;
                    body.AddForceAtPosition(direction * 30, transform.position, ForceMode.Impulse);
                }
            }

            // The wreck copies destrBody's pose and has no parent, so it stays after the car is
            // pooled or destroyed.
            GameObject wreck = Instantiate(destrBody, destrBody.transform.position, destrBody.transform.rotation, null);

            ObjectPooler.instance.SpawnFromPool("BigExpl", transform.position + Vector3.up, Quaternion.identity);
            wreck.SetActive(true);

            CarComponents carComponent = GetComponent<CarComponents>();
            if (carComponent != null)
            {
                //exit player or AI
                foreach (Transform sPoint in carComponent.sitPoint)
                {
                    // Car occupants are unparented before death so they stay behind when the car
                    // is pooled; a player occupant also gets the player camera back.
                    if (sPoint.childCount != 0)
                    {
                        Transform man = sPoint.GetChild(0);
                        man.parent = null;
                        StatesManager manStates = man.GetComponent<StatesManager>();
                        if (!manStates.isAI)
                        {
                            manStates.DeathInVehicle(false);
                            GameManager.instance.vehicleCamera.enabled = false;
                            GameManager.instance.playerCamera.enabled = true;
                        }
                        else
                        {
                            manStates.DeathInVehicle(fromGG);
                        }
                    }
                }
            }
            BikeComponents bikeComponents = GetComponent<BikeComponents>();
            if (bikeComponents != null)
            {
                if (bikeComponents.sitPoint.childCount != 0)
                {
                    Transform man = bikeComponents.sitPoint.GetChild(0);
                    // A bike rider is instead parented to the wreck.
                    man.parent = wreck.transform;
                    StatesManager manStates = man.GetComponent<StatesManager>();
                    if (!manStates.isAI)
                    {
                        manStates.DeathInVehicle(false);
                        GameManager.instance.vehicleCamera.enabled = false;
                        GameManager.instance.playerCamera.enabled = true;
                    }
                    else
                    {
                        manStates.DeathInVehicle(fromGG);
                    }
                }
            }
            Instantiate(smokeParticle, wreck.transform);
            // A single call with the default ForceMode.Force gives the wreck one strong upward
            // push.
            wreck.GetComponent<Rigidbody>().AddForce(Vector3.up * 15000);
            GameManager.instance.getInVehicle.SetActive(false);

            // Otherwise the car is deactivated into its pool, and Init must run before it is used
            // again.
            if (destroyAfterCrash)
            {
                Destroy(gameObject);
            }
            else
            {
                if (policeAI)
                {
                    switch (hashPolVehicle)
                    {
                        case 1:
                            PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, gameObject);
                            break;
                        case 2:
                            PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, gameObject);
                            break;
                        case 3:
                            PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, gameObject);
                            break;
                    }
                    // Cars marked notPol are not counted, and this path never takes the police
                    // count below zero.
                    if (!notPol && PoliceManager.inst.curPoliceCars > 0)
                    {
                        PoliceManager.inst.curPoliceCars--;
                    }
                }
                else
                {
                    // Traffic cars free a slot in currentVehicles before going back to the pool.
                    GameManager.instance.currentVehicles--;

                    PoolerForAI.instance.ReturnInPool(PoolObjs.vehicles, gameObject);
                }
            }
        }

        /// <summary>
        /// Draws the same four rays as FixedUpdate from the same origins and directions, so the two
        /// ray tables must be changed together; raycastPoint needs a GizmoObject for the colour.
        /// </summary>
        void OnDrawGizmos()
        {
            if (!drawGozmos || raycastPoint == null)
            {
                return;
            }
            float angle = 0f;
            float rate = 0f;
            if (raycastPoint)
            {
                Gizmos.color = raycastPoint.GetComponent<GizmoObject>().gizmoColor;
            }
            else
            {
                Gizmos.color = Color.red;
            }

            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        rate = 0f;
                        angle = 5f;
                        break;
                    case 1:
                        rate = -3;
                        angle = 3f;
                        break;
                    case 2:
                        rate = 0f;
                        angle = -rayCastBackLentgh;
                        break;
                    case 3:
                        rate = 3f;
                        angle = 3f;
                        break;
                }
                Gizmos.DrawRay(raycastPoint.TransformPoint((rate == 0) ? 0f : rate / 3f, 0f, 0f), raycastPoint.TransformDirection(rate * rayCastAngle, 0f, angle * rayCastLentgh));
            }
        }
    }
}
