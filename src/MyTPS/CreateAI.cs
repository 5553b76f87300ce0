/*
 * Keeps the world populated around the player by spawning pooled pedestrians, traffic and police
 * out of sight, and by relocating vehicles and humans passed back to it. Update runs four separate
 * countdowns, each gated by a create flag and a count cap. People are placed on the NavMesh by
 * CreateAIHuman, and vehicles on road nodes that NodeDistance picks, through InstantiateVehicle
 * and InstantiatePoliceVehicle. The counts live in GameManager and PoliceManager and are raised
 * here on each spawn, and the police tier follows PoliceManager.inst.stars. Awake collects the
 * nodes before Start reads the player's StatesManager from GameManager.player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace MyTPS
{
    /// <summary>
    /// Expects GameManager and PoliceManager on the same GameObject, since Awake reads both with
    /// GetComponent.
    /// </summary>
    public class CreateAI : MonoBehaviour
    {
        public static CreateAI inst;
        public LayerMask nodeMask = -1;                                     // mask for nodes
        public Camera cam;
        /// <summary>
        /// Together with createVehicles and createHumans, these flags are set at once by
        /// CreateObjects; Update skips any spawn kind whose flag is off.
        /// </summary>
        public bool createPolice = false,
                    createPoliceVeh = false;
        /// <summary>
        /// Countdowns start at these values, so the first civilian car and human are tried one
        /// second after start and the first police human after four.
        /// </summary>
        float vehicleTimer = 1;                                             // timer for create of civilian vehicle
        float humanTimer = 1;                                               // timer for create of civilian human
        float policeTimer = 4;                                              // timer for create of police humans
        float policeVehTimer = 10;                                          // timer for create of police vehicles
        /// <summary>
        /// Reload values copied into the countdowns only when a spawn succeeds; a failed attempt
        /// leaves the countdown at zero or below, so it is tried again next frame.
        /// </summary>
        public float humanTime = 2;                                         // timer for create of civilian human
        public float policeTime = 4;                                        // timer for create of police humans
        public float vehTime = 3;                                           // timer for create of civilian vehicle
        /// <summary>
        /// Used directly as the police-vehicle countdown in Update, and reset to vehTime after a
        /// successful spawn, so its own value only sets the first delay.
        /// </summary>
        public float vehPolTime = 10;                                       // timer for create of police vehicles
        public bool createVehicles = true;
        public bool createHumans = true;
        GameManager gm;
        PoliceManager pm;
        StatesManager pl;
        /// <summary>
        /// Scratch references shared by the spawn methods, holding the last vehicle and occupant
        /// taken from the pool; every call overwrites them.
        /// </summary>
        GameObject AiVehicleCreated;                                        // random created vehicle
        GameObject humanInCar;                                              // random created human
        /// <summary>
        /// Radius, in world units, of the clearance sphere checked at a node before a vehicle is
        /// placed or moved there.
        /// </summary>
        float offsetDistance = 5;                                           // offsetDistance from a bad distance
        int randomWay;
        /// <summary>
        /// Collider moved to each candidate spawn point so its bounds can be tested against the
        /// camera frustum.
        /// </summary>
        public Collider checkBound;
        public GameObject paths;
        public List<Node> nodes;                                            // list of nodes
        /// <summary>
        /// Seat index passed to InitPolice, reset to 0 for each police vehicle and raised once per
        /// occupant.
        /// </summary>
        int seatIndex;
        /// <summary>
        /// Cooldown shared by every call to ChangeVehicleTransform, so one successful relocation
        /// delays the next relocation of any vehicle.
        /// </summary>
        float relocationCooldown;

        private void Awake()
        {
            gm = GetComponent<GameManager>();
            pm = GetComponent<PoliceManager>();
            // GetComponentsInChildren returns the active Node components at any depth under paths;
            // they are copied into a list that NodeDistance scans.
            Node[] nodeObj = paths.GetComponentsInChildren<Node>();         // get all nodes from scene
            nodes = new List<Node>();                                       // create new list
            foreach (Node n in nodeObj)
            {
                nodes.Add(n);                                               // add node into the list
            }
            inst = this;
        }

        void Start()
        {
            // pl is used for the in-car checks in Update and ChangeHumanTransorm, and as the
            // target that police vehicles face.
            pl = gm.player.GetComponent<StatesManager>();
        }

        /// <summary>
        /// Create random vehicle
        /// </summary>
        public bool InstantiateVehicle(Node CurrentNode)
        {
            // Rejects the node if any collider tagged Vehicle lies within offsetDistance of it, so
            // a spawn never overlaps existing traffic.
            Collider[] col = Physics.OverlapSphere(CurrentNode.transform.position, offsetDistance);
            foreach (Collider c in col)
            {
                if (c.CompareTag("Vehicle"))
                {
                    return false;
                }
            }
            // The driver counts as one of the humans, so each car fills one vehicle slot and one
            // human slot.
            gm.currentVehicles++;
            gm.currentHumans++;
            // The driver is taken at the origin, then parented to seat 0 of a car or the single
            // seat of a bike and zeroed so it sits exactly on the seat.
            humanInCar = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, Vector3.zero, Quaternion.identity);
            AiVehicleCreated = PoolerForAI.instance.TakeFromPool(PoolObjs.vehicles, CurrentNode.transform.position, Quaternion.identity);

            if (AiVehicleCreated.GetComponent<CarComponents>())
            {
                CarComponents carObj = AiVehicleCreated.GetComponent<CarComponents>();
                humanInCar.transform.parent = carObj.sitPoint[0];
            }
            if (AiVehicleCreated.GetComponent<BikeComponents>())
            {
                BikeComponents bikeObj = AiVehicleCreated.GetComponent<BikeComponents>();
                humanInCar.transform.parent = bikeObj.sitPoint;
            }
            humanInCar.transform.localPosition = Vector3.zero;
            humanInCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
            if (AiVehicleCreated.GetComponent<AIVehicle>())
            {
                AIVehicle vh = AiVehicleCreated.GetComponent<AIVehicle>();
                // TwoWay nodes pick a direction at random: Random.Range(1, 3) on ints returns 1 or
                // 2, so each lane gets half the spawns. The car faces its target node, then
                // TransformPoint(widthDistance, 0, 0) shifts it along its own right axis, e.g. 3
                // local units for a width of 3.
                if (CurrentNode.mode == "TwoWay")                           // if node on a way where are two pathds for movement way
                {
                    randomWay = Random.Range(1, 3);
                    if (randomWay == 1)
                    {
                        vh.wayMove = WayMove.Left;
                        vh.myStatue = "NextPoint";
                        AiVehicleCreated.transform.LookAt(CurrentNode.nextNode);
                        vh.currentNode = CurrentNode.transform;
                        vh.nextNode = CurrentNode.nextNode;
                        vh.lastNode = CurrentNode.transform;
                        AiVehicleCreated.transform.position = AiVehicleCreated.transform.TransformPoint(CurrentNode.widthDistance, 0, 0);
                    }
                    else
                    {
                        vh.wayMove = WayMove.Right;
                        vh.myStatue = "PreviousPoint";
                        AiVehicleCreated.transform.LookAt(CurrentNode.previousNode);
                        vh.currentNode = CurrentNode.transform;
                        vh.nextNode = CurrentNode.previousNode;
                        vh.lastNode = CurrentNode.transform;
                        AiVehicleCreated.transform.position = AiVehicleCreated.transform.TransformPoint(CurrentNode.widthDistance, 0, 0);
                    }
                }
                else
                {                                                           // if OneWay
                    // One-way nodes always head to nextNode with a random sideways offset:
                    // Random.Range(-w, w) / 2 lies between -w/2 and w/2, so a width of 4 places
                    // the car up to 2 units to either side of the node.
                    vh.wayMove = WayMove.Left;
                    vh.myStatue = "PreviousPoint";
                    AiVehicleCreated.transform.LookAt(CurrentNode.nextNode);
                    vh.currentNode = CurrentNode.transform;
                    vh.nextNode = CurrentNode.nextNode;
                    vh.lastNode = CurrentNode.transform;
                    AiVehicleCreated.transform.position = AiVehicleCreated.transform.TransformPoint(Random.Range(-CurrentNode.widthDistance, (CurrentNode.widthDistance)) / 2, 0, 0);
                }
                // Init runs only after lane, nodes and position are set, and the driver's
                // AIManager then receives the vehicle transform.
                vh.Init();                                                  // Init controller
                humanInCar.GetComponent<AIManager>().Init(AiVehicleCreated.transform);
                return true;
            }
            return false;
        }

        /// <summary>
        ///  Create random police vehicle
        /// </summary>
        /// <param name="node"></param>
        bool InstantiatePoliceVehicle(Transform node)
        {
            // Same clearance test as for civilian traffic: any Vehicle-tagged collider within
            // offsetDistance rejects the node.
            Collider[] col = Physics.OverlapSphere(node.position, offsetDistance);
            foreach (Collider c in col)
            {
                if (c.CompareTag("Vehicle"))
                {
                    return false;
                }
            }
            // A downward ray from the node must hit something. The pool spawn point is half a unit
            // above that hit, but the vehicle is then moved back onto the node position itself.
            if (Physics.Raycast(node.position, -Vector3.up, out RaycastHit hit))
            {
                seatIndex = 0;
                pm.curPoliceCars++;
                // Star levels 1 and 2 send police at tier 1, level 3 sends SWAT at tier 2 and
                // level 4 sends soldiers at tier 3, each level with its own vehicle pool.
                switch (PoliceManager.inst.stars)
                {
                    case 1:
                    case 2:
                        AiVehicleCreated = PoolerForAI.instance.TakeFromPool(PoolObjs.polVeh, hit.point + Vector3.up / 2, Quaternion.identity);
                        AiVehicleCreated.transform.position = node.transform.position;
                        AiVehicleCreated.transform.LookAt(pl.transform);
                        AiVehicleCreated.GetComponent<AIVehicle>().Init();
                        // anotherDist is given in squared form, 160 * 160 = 25600.
                        AiVehicleCreated.GetComponent<DestroyGameObject>().anotherDist = 160 * 160;

                        // One officer per seat, each counted in curPolice and given the next seatIndex.
                        // Filling stops once curPolice reaches maxPolice, so with maxPolice 4,
                        // curPolice 2 and four seats, only two seats are filled.
                        foreach (Transform seat in AiVehicleCreated.GetComponent<CarComponents>().sitPoint)
                        {
                            humanInCar = PoolerForAI.instance.TakeFromPool(PoolObjs.polices, Vector3.zero, Quaternion.identity);
                            pm.curPolice++;
                            humanInCar.transform.parent = seat;
                            humanInCar.transform.localPosition = Vector3.zero;
                            humanInCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            humanInCar.GetComponent<AIManager>().InitPolice(AiVehicleCreated.transform, 1, seatIndex++);
                            if (pm.curPolice >= pm.maxPolice)
                                break;
                        }
                        break;
                    case 3:
                        AiVehicleCreated = PoolerForAI.instance.TakeFromPool(PoolObjs.swatVeh, hit.point + Vector3.up / 2, Quaternion.identity);
                        AiVehicleCreated.transform.position = node.transform.position;
                        AiVehicleCreated.transform.LookAt(pl.transform);
                        AiVehicleCreated.GetComponent<AIVehicle>().Init();
                        AiVehicleCreated.GetComponent<DestroyGameObject>().anotherDist = 160 * 160;

                        // Same seat filling as the police case, with SWAT officers at tier 2.
                        foreach (Transform seat in AiVehicleCreated.GetComponent<CarComponents>().sitPoint)
                        {
                            humanInCar = PoolerForAI.instance.TakeFromPool(PoolObjs.swats, Vector3.zero, Quaternion.identity);
                            pm.curPolice++;
                            humanInCar.transform.parent = seat;
                            humanInCar.transform.localPosition = Vector3.zero;
                            humanInCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            humanInCar.GetComponent<AIManager>().InitPolice(AiVehicleCreated.transform, 2, seatIndex++);
                            if (pm.curPolice >= pm.maxPolice)
                                break;
                        }
                        break;
                    case 4:
                        AiVehicleCreated = PoolerForAI.instance.TakeFromPool(PoolObjs.soldVeh, hit.point + Vector3.up / 2, Quaternion.identity);
                        AiVehicleCreated.transform.position = node.transform.position;
                        AiVehicleCreated.transform.LookAt(pl.transform);
                        AiVehicleCreated.GetComponent<AIVehicle>().Init();
                        AiVehicleCreated.GetComponent<DestroyGameObject>().anotherDist = 160 * 160;
                        // Same seat filling again, with soldiers at tier 3.
                        foreach (Transform seat in AiVehicleCreated.GetComponent<CarComponents>().sitPoint)
                        {
                            humanInCar = PoolerForAI.instance.TakeFromPool(PoolObjs.soldiers, Vector3.zero, Quaternion.identity);
                            pm.curPolice++;
                            humanInCar.transform.parent = seat;
                            humanInCar.transform.localPosition = Vector3.zero;
                            humanInCar.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            humanInCar.GetComponent<AIManager>().InitPolice(AiVehicleCreated.transform, 3, seatIndex++);
                            if (pm.curPolice >= pm.maxPolice)
                                break;
                        }
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create random citizen and police human
        /// </summary>
        /// <param name="citizen"></param>
        bool CreateAIHuman(bool citizen = true)
        {
            // Citizens are tried anywhere within 30 units of the player (insideUnitSphere), police
            // on a shell 35 units out (onUnitSphere), before the point is snapped to the NavMesh.
            Vector3 randomArea;
            if (citizen)
            {
                randomArea = Random.insideUnitSphere * 30;                  // random areas for create
            }
            else
            {
                randomArea = Random.onUnitSphere * 35;                      // random areas for create
            }
            randomArea += gm.player.position;                               // add to the player position
            // SamplePosition searches up to 30 units from the random point over all areas (-1); if
            // no NavMesh is that close, nothing spawns.
            if (NavMesh.SamplePosition(randomArea, out NavMeshHit hit, 30, -1))   // calculate nearest position for navmesh
            {
                // While wanted, spots closer than 30 units to the player are refused; the
                // comparison uses squared length, 30 * 30 = 900.
                if (PoliceManager.inst.stars != 0)
                {
                    if ((hit.position - gm.player.position).sqrMagnitude < 30 * 30)
                    {
                        return false;
                    }
                }
                // The probe is activated and moved to the spot so its bounds can be tested, and
                // any spot inside the camera frustum is refused; the probe is put away either way.
                checkBound.gameObject.SetActive(true);
                checkBound.transform.position = hit.position;
                if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), checkBound.bounds)) // check visibility
                {
                    checkBound.gameObject.SetActive(false);
                    return false;
                }
                checkBound.gameObject.SetActive(false);
                if (citizen)
                {
                    gm.currentHumans++;
                    GameObject g = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, hit.position, Quaternion.identity);
                    g.GetComponent<AIManager>().Init(null);
                    return true;
                }
                else
                {
                    pm.curPolice++;
                    switch (PoliceManager.inst.stars)
                    {
                        // At zero stars an officer gets a plain Init with no vehicle or tier; from
                        // one star on, InitPolice gets a null vehicle and the tier for the level.
                        case 0:
                            GameObject g = PoolerForAI.instance.TakeFromPool(PoolObjs.polices, hit.position, Quaternion.identity);
                            g.GetComponent<AIManager>().Init(null);
                            break;
                        case 1:
                            g = PoolerForAI.instance.TakeFromPool(PoolObjs.polices, hit.position, Quaternion.identity);
                            g.GetComponent<AIManager>().InitPolice(null, 1);
                            break;
                        case 2:
                            g = PoolerForAI.instance.TakeFromPool(PoolObjs.polices, hit.position, Quaternion.identity);
                            g.GetComponent<AIManager>().InitPolice(null, 1);
                            break;
                        case 3:
                            g = PoolerForAI.instance.TakeFromPool(PoolObjs.swats, hit.position, Quaternion.identity);
                            g.GetComponent<AIManager>().InitPolice(null, 2);
                            break;
                        case 4:
                            g = PoolerForAI.instance.TakeFromPool(PoolObjs.soldiers, hit.position, Quaternion.identity);
                            g.GetComponent<AIManager>().InitPolice(null, 3);
                            break;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Change position od deactivated vehicle
        /// </summary>
        /// <param name="tr"></param>
        public void ChangeVehicleTransform(Transform tr)
        {
            // During the cooldown, each call only subtracts deltaTime and returns.
            if (relocationCooldown > 0)
            {
                relocationCooldown -= Time.deltaTime;
                return;
            }
            // Looks for an out-of-view node 70 to 100 units away (squared bounds 4900 and 10000);
            // if there is none, the next try waits one second.
            Node n = NodeDistance(70 * 70, 100 * 100);
            if (n == null)
            {
                relocationCooldown = 1;
                return;
            }
            // The node must be clear of colliders on layer 14 within offsetDistance; otherwise
            // this call moves nothing and relocationCooldown stays at zero or below.
            Collider[] col = Physics.OverlapSphere(n.transform.position, offsetDistance, 1 << 14);
            if (col.Length == 0)
            {
                // The vehicle is first placed on the node facing the player. Only civilian
                // AIVehicles then get lane state and a two-second cooldown, while police vehicles
                // keep just this move.
                tr.position = n.transform.position;
                tr.transform.LookAt(GameManager.instance.player);
                if (tr.GetComponent<AIVehicle>() && !tr.GetComponent<AIVehicle>().policeAI)
                {
                    AIVehicle vh = tr.GetComponent<AIVehicle>();
                    relocationCooldown = 2;
                    // Same random lane choice and sideways offset as a fresh spawn, applied to the
                    // reused vehicle.
                    if (n.mode == "TwoWay")                                 // if node on a way where are two pathds for movement way
                    {
                        randomWay = Random.Range(1, 3);
                        if (randomWay == 1)
                        {
                            vh.wayMove = WayMove.Left;
                            vh.myStatue = "NextPoint";
                            tr.transform.LookAt(n.nextNode);
                            vh.currentNode = n.transform;
                            vh.nextNode = n.nextNode;
                            vh.lastNode = n.transform;
                            tr.transform.position = tr.transform.TransformPoint(n.widthDistance, 0, 0);
                        }
                        else
                        {
                            vh.wayMove = WayMove.Right;
                            vh.myStatue = "PreviousPoint";
                            tr.transform.LookAt(n.previousNode);
                            vh.currentNode = n.transform;
                            vh.nextNode = n.previousNode;
                            vh.lastNode = n.transform;
                            tr.transform.position = tr.transform.TransformPoint(n.widthDistance, 0, 0);
                        }
                    }
                    else
                    {                                                       // if OneWay
                        vh.wayMove = WayMove.Left;
                        vh.myStatue = "PreviousPoint";
                        tr.transform.LookAt(n.nextNode);
                        vh.currentNode = n.transform;
                        vh.nextNode = n.nextNode;
                        vh.lastNode = n.transform;
                        tr.transform.position = tr.transform.TransformPoint(Random.Range(-n.widthDistance, (n.widthDistance)) / 2, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Change position od deactivated human
        /// </summary>
        /// <param name="tr"></param>
        public void ChangeHumanTransorm(Transform tr)
        {
            Vector3 randomArea;
            // Candidate spots lie anywhere within 60 units of the player and are snapped to the
            // NavMesh within 30 units.
            randomArea = Random.insideUnitSphere * 60;                      // random areas for create
            randomArea += gm.player.position;                               // add to the player position
            if (NavMesh.SamplePosition(randomArea, out NavMeshHit hit, 30, -1))   // calculate nearest position for navmesh
            {
                bool check = true;
                checkBound.gameObject.SetActive(true);
                checkBound.transform.position = hit.position;
                // While the player is in a car the frustum check is skipped, so the move may
                // happen in view; on foot, a visible spot leaves the human where it is.
                if (pl.curState != CharState.car)
                {
                    if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), checkBound.bounds)) // check visibility
                    {
                        check = false;
                    }
                }
                checkBound.gameObject.SetActive(false);
                if (check)
                {
                    // The agent is disabled while the transform is set and enabled afterwards, so
                    // it binds to the NavMesh at the new spot.
                    tr.GetComponent<AIManager>().navAgent.enabled = false;
                    tr.position = hit.position;
                    tr.rotation = Quaternion.identity;
                    tr.GetComponent<AIManager>().navAgent.enabled = true;
                }
            }
        }

        private void Update()
        {
            // Every spawn kind follows the same pattern: its countdown runs only while the count
            // is under its cap, and is reloaded only when the spawn succeeds.
            if (createHumans)
            {
                if (gm.currentHumans < gm.maxHumans)
                {
                    if (humanTimer <= 0)
                    {
                        if (CreateAIHuman())
                        {
                            humanTimer = humanTime;
                        }
                    }
                    else
                    {
                        humanTimer -= Time.deltaTime;
                    }
                }
            }
            if (createPolice)
            {
                if (pm.curPolice < pm.maxPolice)
                {
                    if (policeTimer <= 0)
                    {
                        if (CreateAIHuman(false))
                        {
                            policeTimer = policeTime;
                        }
                    }
                    else
                    {
                        policeTimer -= Time.deltaTime;
                    }
                }
            }
            if (createVehicles)
            {
                if (gm.currentVehicles < gm.maxVehicles)
                {
                    if (vehicleTimer <= 0)
                    {
                        // Traffic spawns at a random node 40 to 80 units away (1600 to 6400
                        // squared) that the camera can't see.
                        Node n = NodeDistance(40 * 40, 80 * 80);
                        if (n != null)
                        {
                            if (InstantiateVehicle(n.GetComponent<Node>()))
                            {
                                vehicleTimer = vehTime;
                            }
                        }
                    }
                    else
                    {
                        vehicleTimer -= Time.deltaTime;
                    }
                }
            }
            if (createPoliceVeh)
            {
                if (PoliceManager.inst.stars != 0)
                {
                    if (pm.curPoliceCars < pm.maxPoliceCars)
                    {
                        // The + 1 lets a car spawn even when curPolice equals maxPolice; its seats
                        // then stop filling after the first officer, since the cap is already
                        // reached.
                        if (pm.curPolice < pm.maxPolice + 1)
                        {
                            if (vehPolTime <= 0)
                            {

                                // When the player drives, police cars appear farther out, 90 to
                                // 150 units, and must be inside the camera view; on foot they use
                                // the out-of-view 40 to 80 unit ring.
                                if (pl.curState == CharState.car)
                                {
                                    Node n = NodeDistance(90 * 90, 150 * 150, true);
                                    if (n != null)
                                    {
                                        if (InstantiatePoliceVehicle(n.transform))
                                        {
                                            vehPolTime = vehTime;
                                        }
                                    }
                                }
                                else
                                {
                                    Node n = NodeDistance(40 * 40, 80 * 80);
                                    if (n != null)
                                    {
                                        if (InstantiatePoliceVehicle(n.transform))
                                        {
                                            vehPolTime = vehTime;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                vehPolTime -= Time.deltaTime;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Candidate list, rebuilt on every NodeDistance call.
        /// </summary>
        List<Node> candidates;
        /// <summary>
        /// Get random node in distance from player
        /// </summary>
        /// <param name="minD"></param>
        /// <param name="maxD"></param>
        /// <param name="inCamera"></param>
        /// <returns></returns>
        Node NodeDistance(float minD, float maxD, bool inCamera = false)
        {
            // Distances are compared squared, so callers pass minD and maxD already squared; both
            // bounds are exclusive.
            candidates = new List<Node>();
            foreach (Node n in nodes)
            {
                float d = (gm.player.position - n.transform.position).sqrMagnitude;
                if (d > minD && d < maxD)
                {
                    candidates.Add(n);
                }
            }
            // Tries candidates in random order and drops each one that fails the view test, so
            // every node is tried at most once and null means none passed. With inCamera the
            // node's collider must touch the frustum; otherwise it must lie fully outside it.
            while (candidates.Count != 0)
            {
                int index = Random.Range(0, candidates.Count);
                if (inCamera)
                {
                    if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), candidates[index].GetComponent<Collider>().bounds))
                    {
                        return candidates[index];
                    }
                }
                else
                {
                    if (!GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), candidates[index].GetComponent<Collider>().bounds))
                    {
                        return candidates[index];
                    }
                }
                candidates.RemoveAt(index);
            }
            return null;
        }

        /// <summary>
        /// Check obstacle for camera
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        bool CheckObstacle(Vector3 pos)
        {
            // Casts from the camera toward pos for exactly the distance between them, against
            // layer 0 only; true means something on that layer lies in between.
            Vector3 camDis = pos - cam.transform.position;
            if (Physics.Raycast(cam.transform.position, camDis.normalized, out RaycastHit hit, camDis.magnitude, 1 << 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create AI for all
        /// </summary>
        /// <param name="value"></param>
        public void CreateObjects(bool value)
        {
            // Switches all four spawn kinds at once. Counts and countdowns are left as they are,
            // so turning spawning back on resumes from the current timers.
            createVehicles = value;
            createHumans = value;
            createPolice = value;
            createPoliceVeh = value;
        }
    }
}
