/*
 * Drives a helicopter enemy with coroutines. It flies the first route in ways, then circles the
 * player on the second route, alternating minigun bursts with marked rocket strikes and moving
 * away whenever the player comes within radiusReact. OnHit lowers health and a UI bar, runs an
 * explosion-and-smoke sequence at half health, and at zero switches the body to a falling,
 * spinning physics object. The coroutines share flags: rotate keeps SmoothRotate runs from
 * overlapping, changePosition lets FirstExpl and Shooting request a relocation, and death ends the
 * loops. A collision after death sets off the final explosion and destroys the helicopter.
 */
using MyTPS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Helicopter : MonoBehaviour
{
    /// <summary>
    /// The route being flown. Its nose flag is true while AroundPlayer travels, which stops
    /// FixedUpdate from levelling the nose.
    /// </summary>
    public HeliWay currentWay;

    public Transform nose;
    public Transform player;

    /// <summary>
    /// Stays false until the first route ends, so damage is ignored during the approach.
    /// </summary>
    public bool canHit;
    public float speedMove;
    public float speedRotNose;
    /// <summary>
    /// Seconds each SmoothRotate turn takes. At zero its loop never runs and no turn happens.
    /// </summary>
    public float LerpTime;

    [Space(5)]
    public float hp;
    public bool death;
    /// <summary>
    /// Squared against distances in AroundPlayer to trigger a relocation, and drawn as a gizmo
    /// sphere.
    /// </summary>
    public float radiusReact;
    /// <summary>
    /// Scale given to the explosion preview marker.
    /// </summary>
    public float radiusExpl;

    public GameObject gun1, gun2;
    public GameObject explosionPreview;
    public GameObject rocketPrefab;

    AudioSource source;
    public AudioClip rocketClip;
    public AudioClip explClip;

    public GameObject[] smokes;
    public ParticleSystem[] expls;
    public GameObject finalExplosion;

    [Space(5)]
    public List<HeliWay> ways;
    /// <summary>
    /// Index of the next waypoint on the first route. It is only ever incremented.
    /// </summary>
    int currentPoint = 0;

    bool up;
    /// <summary>
    /// Seconds left before the bob reverses, redrawn between 0.5 and 1 each time.
    /// </summary>
    float high;
    bool rotate;
    /// <summary>
    /// Set by FirstExpl and, at random, after a rocket. AroundPlayer reads it and clears it.
    /// </summary>
    bool changePosition;
    GameObject _explosion;

    /// <summary>
    /// Current health. hp holds the maximum.
    /// </summary>
    float _hp;
    Image hpBar;

    /// <summary>
    /// Coroutine handles are kept so OnHit and StopAttack can stop these runs.
    /// </summary>
    IEnumerator rotateIE;
    IEnumerator shooting;
    bool halfHP;

    private void Start()
    {
        source = GetComponent<AudioSource>();
        _hp = hp;
        high = Random.Range(0.5f, 1f);
        up = true;

        player = GameObject.FindGameObjectWithTag("GG").transform;
        // ways needs at least two entries, because MoveIE switches to ways[1].
        Move(ways[0]);
    }

    private void FixedUpdate()
    {
        if (death)
            return;

        // Outside AroundPlayer's travel, the nose eases back to level. The movement loops tilt it
        // 20 degrees instead.
        if(!currentWay.nose)
            nose.localRotation = Quaternion.Slerp(nose.localRotation, Quaternion.Euler(0, 0, 0), Time.fixedDeltaTime * speedRotNose);
        UpDown();
    }

    private void Move(HeliWay way)
    {
        if (way != null)
            currentWay = way;

        // A null way keeps the previous currentWay. If that is also null, MoveIE exits at once.
        StartCoroutine(MoveIE());
    }

    /// <summary>
    /// Moves the helicopter at one unit per second, up or down. Each leg lasts 0.5 to 1 second, so
    /// it does not return exactly to its starting height.
    /// </summary>
    private void UpDown()
    {
        if (up)
        {
            transform.position += Vector3.up * Time.fixedDeltaTime;
            high -= Time.fixedDeltaTime;
            if(high < 0)
            {
                up = false;
                high = Random.Range(0.5f, 1f);
            }
        }
        else
        {
            transform.position -= Vector3.up * Time.fixedDeltaTime;
            high -= Time.fixedDeltaTime;
            if(high < 0)
            {
                up = true;
                high = Random.Range(0.5f, 1f);
            }
        }
    }

    public void OnHit(float hit)
    {
        if (death || !canHit)
            return;
        _hp -= hit;
        // hpBar is assigned only at the end of the first route, just before canHit becomes true,
        // so the guard above keeps this from running on a null bar.
        hpBar.fillAmount = _hp / hp;

        // Example: hp 100 and hits of 30. After the second hit _hp is 40, which is at or below 50,
        // so FirstExpl starts, and only once.
        if(!halfHP && _hp <= hp / 2)
        {
            halfHP = true;
            StartCoroutine(FirstExpl());
        }

        if (_hp <= 0)
        {
            RepeatMissionManager.inst.heliBar.SetActive(false);
            death = true;
            // rotateIE has been set by then, because MoveIE starts SmoothRotate on its first step,
            // before canHit is enabled.
            StopCoroutine(rotateIE);
            StopAttack(true);
            StartCoroutine(FinalExpl());
            StartCoroutine(Falling());
        }
    }

    /// <summary>
    /// Three staggered blasts over about 1.1 seconds. It then asks for a relocation, drops the
    /// current target marker and shows the smoke. Needs at least three expls and two smokes.
    /// </summary>
    IEnumerator FirstExpl()
    {
        expls[0].Play();
        source.PlayOneShot(explClip, 0.9f);
        yield return new WaitForSeconds(0.5f);

        expls[1].Play();
        source.PlayOneShot(explClip, 0.9f);
        yield return new WaitForSeconds(0.1f);

        expls[2].Play();
        source.PlayOneShot(explClip, 0.8f);
        yield return new WaitForSeconds(0.5f);

        changePosition = true;
        DestroyExplosionPrefab();
        smokes[0].SetActive(true);
        smokes[1].SetActive(true);

    }

    IEnumerator FinalExpl()
    {
        // Repeats the three blasts every 0.8 seconds until the object is disabled or destroyed.
        while (isActiveAndEnabled)
        {
            expls[0].Play();
            source.PlayOneShot(explClip, 0.9f);
            yield return new WaitForSeconds(0.4f);

            expls[1].Play();
            source.PlayOneShot(explClip, 0.9f);
            yield return new WaitForSeconds(0.1f);

            expls[2].Play();
            source.PlayOneShot(explClip, 0.8f);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Every physics step tilts the nose, yaws the body at 100 degrees per second and hands the
    /// Rigidbody to gravity, until the crash destroys the object.
    /// </summary>
    IEnumerator Falling()
    {
        while (isActiveAndEnabled)
        {
            nose.localRotation = Quaternion.Slerp(nose.localRotation, Quaternion.Euler(20, 0, 0), Time.fixedDeltaTime * speedRotNose);
            transform.Rotate(Vector3.up * Time.fixedDeltaTime * 100);
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = false;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Flies the first route. On each physics step only the waypoint at currentPoint is handled:
    /// SmoothRotate turns the helicopter toward it while it moves along its own forward axis, so it
    /// steers along a curve rather than sliding straight at the point.
    /// </summary>
    IEnumerator MoveIE()
    {
        while (currentWay != null)
        {
            for(int i = 0; i < currentWay.points.Count; i++)
            {
                if(currentPoint == i)
                {
                    nose.localRotation = Quaternion.Slerp(nose.localRotation, Quaternion.Euler(20, 0, 0), Time.fixedDeltaTime * speedRotNose);
                    Vector3 pos = currentWay.points[i].position - transform.position;
                    if (!rotate)
                    {
                        rotateIE = SmoothRotate(currentWay.points[i]);
                        StartCoroutine(rotateIE);
                    }

                    transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward, Time.fixedDeltaTime * speedMove);

                    float dis = pos.sqrMagnitude;
                    // 200 is a squared distance, so a waypoint counts as reached within about 14.1
                    // units.
                    if(dis < 200)
                    {
                        currentPoint++;
                        // After the last waypoint the helicopter coasts to a stop, waits 1 second,
                        // switches to the circling route, starts the attack and the health bar,
                        // and only then becomes damageable.
                        if(currentPoint == currentWay.points.Count)  
                        {
                            StartCoroutine(SmoothStop());
                            yield return new WaitForSeconds(1);
                            currentWay = ways[1];

                            shooting = Shooting();
                            StartCoroutine(shooting);
                            StartCoroutine(AroundPlayer());

                            hpBar = RepeatMissionManager.inst.heliBar.transform.Find("HP").GetComponent<Image>();
                            hpBar.fillAmount = 1;
                            RepeatMissionManager.inst.heliBar.SetActive(true);
                            canHit = true;

                            yield break;
                        }
                    }
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// On each physics step the helicopter turns to face the player. When the player is inside
    /// radiusReact, or a relocation was requested, it stops firing, flies to a waypoint far from
    /// the player, and then restarts Shooting.
    /// </summary>
    IEnumerator AroundPlayer()
    {
        int curPoint = 0;
        while (!death)
        {
            Vector3 pos = player.position - transform.position;
            Quaternion rot = Quaternion.LookRotation(pos);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.fixedDeltaTime * speedRotNose);

            if(pos.sqrMagnitude < radiusReact*radiusReact || changePosition)
            {
                // On a requested relocation the pending explosion marker is kept. When the player
                // came too close, the marker is destroyed.
                StopAttack(!changePosition);
                changePosition = false;
                List<int> farPoints = new List<int>();
                for (int i = 0; i < currentWay.points.Count; i++)
                {
                    // A waypoint qualifies only if it lies farther than about 1.18 times
                    // radiusReact from the player. Example: radiusReact 10 needs a squared
                    // distance over 140, about 11.8 units.
                    if((player.position - currentWay.points[i].position).sqrMagnitude > radiusReact * radiusReact * 1.4f)
                    {
                        farPoints.Add(i);
                    }
                }
                // If no waypoint qualifies, any waypoint is picked at random.
                curPoint = farPoints.Count > 0 ? farPoints[Random.Range(0, farPoints.Count)] : Random.Range(0, currentWay.points.Count);
                Vector3 toPoint = currentWay.points[curPoint].position - transform.position;
                float dis = toPoint.sqrMagnitude;
                if (!rotate)
                {
                    rotateIE = SmoothRotate(currentWay.points[curPoint]);
                    StartCoroutine(rotateIE);
                }
                currentWay.nose = true;
                // 100 is squared, so travel ends within 10 units of the waypoint. This inner loop
                // holds the outer facing logic until arrival.
                while (dis > 100)
                {
                    nose.localRotation = Quaternion.Slerp(nose.localRotation, Quaternion.Euler(20, 0, 0), Time.fixedDeltaTime * speedRotNose);

                    transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward, Time.fixedDeltaTime * speedMove);
                    dis = (currentWay.points[curPoint].position - transform.position).sqrMagnitude;

                    yield return new WaitForFixedUpdate();
                }
                StartCoroutine(SmoothStop());

                shooting = Shooting();
                StartCoroutine(shooting);
                currentWay.nose = false;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Turns from the starting rotation toward tr over LerpTime seconds of Time.time. The target
    /// direction is recomputed every step, so a moving point is tracked. Example: with LerpTime 2,
    /// half a second in the progress is 0.25.
    /// </summary>
    IEnumerator SmoothRotate(Transform tr)
    {
        if (rotate)
            yield break;
        rotate = true;

        float StartTime = Time.time;
        float EndTime = StartTime + LerpTime;

        Quaternion startRot = transform.rotation;

        while (Time.time < EndTime)
        {
            Vector3 toPoint = tr.position - transform.position;
            Quaternion pointRot = Quaternion.LookRotation(toPoint);
            float timeProgressed = (Time.time - StartTime) / (LerpTime);
            transform.rotation = Quaternion.Slerp(startRot, pointRot, timeProgressed);
            
            yield return new WaitForFixedUpdate();
        }

        rotate = false;
    }

    /// <summary>
    /// Coasts for two seconds toward a point 10 units ahead, with speed falling linearly from
    /// speedMove to zero. Example: after 1.5 seconds the factor is 0.25.
    /// </summary>
    IEnumerator SmoothStop()
    {
        yield return null;
        float StartTime = Time.time;
        float EndTime = StartTime + 2;
        Vector3 pos = transform.position + transform.forward * 10;

        while (Time.time < EndTime)
        {
            float timeProgressed = (1 - (Time.time - StartTime) / 2);
            transform.position = Vector3.MoveTowards(transform.position, pos, Time.fixedDeltaTime * speedMove * timeProgressed);

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Alternates phases. A gun phase waits 2 seconds, plays the spin-up sound, waits 1.5 seconds,
    /// then fires both guns for 2.8 seconds while aiming them. A one-in-three roll repeats the gun
    /// phase; otherwise the rocket phase waits 2 seconds, marks the target, waits 2 more, and
    /// launches one rocket.
    /// </summary>
    IEnumerator Shooting()
    {
        float timerGun = 2;
        bool gunUp = true;
        bool rocketUp = true;
        while (!death)
        {
            while (gunUp)
            {
                if(timerGun < 0)
                {
                    source.Play();
                    yield return new WaitForSeconds(1.5f);
                    gun1.SetActive(true);
                    gun2.SetActive(true);

                    float shootTime = 2.8f;
                    while (shootTime > 0)
                    {
                        RotateGun(gun1.transform);
                        RotateGun(gun2.transform);
                        shootTime -= Time.deltaTime;
                        yield return new WaitForSeconds(Time.deltaTime);
                    }

                    gun1.transform.localEulerAngles = Vector3.zero;
                    gun2.transform.localEulerAngles = Vector3.zero;
                    gun1.SetActive(false);
                    gun2.SetActive(false);

                    // Integer Random.Range excludes the upper bound, so the result is 0, 1 or 2,
                    // and the gun phase repeats with one chance in three.
                    if (Random.Range(0,3) == 0)
                    {
                        gunUp = true;
                        rocketUp = false;
                    }
                    else
                    {
                        gunUp = false;
                        rocketUp = true;
                    }
                    timerGun = 2;
                }
                else
                {
                    timerGun -= Time.deltaTime;
                }

                yield return new WaitForSeconds(Time.deltaTime);
            }

            while (rocketUp)
            {
                if (timerGun < 0)
                {
                    _explosion = Instantiate(explosionPreview, null);
                    // If the ray hits nothing, the marker lands at the world origin.
                    _explosion.transform.position = DirectionToPlayer();
                    _explosion.transform.localScale = Vector3.one * radiusExpl;
                    _explosion.SetActive(true);

                    yield return new WaitForSeconds(2);

                    source.PlayOneShot(rocketClip);
                    GameObject rocket = Instantiate(rocketPrefab, null);
                    rocket.transform.position = Random.Range(0, 2) == 0 ? gun1.transform.position : gun2.transform.position;
                    // The rocket flies toward the marker, which Rocket removes when it explodes.
                    rocket.transform.rotation = Quaternion.LookRotation(_explosion.transform.position - rocket.transform.position);

                    gunUp = true;
                    rocketUp = false;
                    timerGun = 2;

                    yield return new WaitForSeconds(1f);
                    // Half the time a relocation is requested after a rocket.
                    changePosition = Random.Range(0, 2) == 0;
                }
                else
                {
                    timerGun -= Time.deltaTime;
                }

                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
    }

    public void DestroyExplosionPrefab()
    {
        if(_explosion != null)
        {
            Destroy(_explosion);
            _explosion = null;
        }
    }

    /// <summary>
    /// Stops the Shooting coroutine, the audio and both guns. The marker is kept unless
    /// destroyExplosion is true.
    /// </summary>
    public void StopAttack(bool destroyExplosion)
    {
        if (shooting != null)
            StopCoroutine(shooting);

        source.Stop();

        if(destroyExplosion)
            DestroyExplosionPrefab();
        gun1.SetActive(false);
        gun2.SetActive(false);
    }

    /// <summary>
    /// Returns the first point a ray from the helicopter toward the player hits, which may be an
    /// obstacle in between. Returns Vector3.zero if the ray hits nothing.
    /// </summary>
    Vector3 DirectionToPlayer()
    {
        if (Physics.Raycast(transform.position, (player.position - transform.position), out RaycastHit hit))
            return hit.point;
       
        return Vector3.zero;
    }

    void RotateGun(Transform gun)
    {
        // Aims at 0.6 units above the player's position, turning at twice the nose speed.
        Vector3 toPlayer = player.position + Vector3.up * 0.6f - gun.position;
        Quaternion pointRot = Quaternion.LookRotation(toPlayer);
        gun.rotation = Quaternion.Slerp(gun.rotation, pointRot, Time.fixedDeltaTime * speedRotNose * 2);
    }

    /// <summary>
    /// Collisions matter only after death. The final explosion is detached so it outlives the
    /// helicopter, the mission manager's trig flag is set, and the helicopter is destroyed 0.2
    /// seconds later.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (!death)
            return;

        finalExplosion.transform.parent = null;
        finalExplosion.SetActive(true);
        RepeatMissionManager.inst.trig = true;
        Destroy(finalExplosion, 5);
        Destroy(gameObject, 0.2f);
    }

    private void OnDestroy()
    {
        // Removes this helicopter from the minimap.
        Minimap.inst.RemoveObject(transform);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radiusReact);
    }

    /// <summary>
    /// Serializable so routes can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class HeliWay
    {
        public List<Transform> points;
        public bool nose;
    }
}
