using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class StatesManager : MonoBehaviour
    {
        public ResourcesManager r_manager;
        public ControllerStats stats;
        public ControllerStates states;
        public InputVariables inp;
        [HideInInspector] public HashContainer hashAnim;

        [HideInInspector] public RuntimeReferences runtime;
        [HideInInspector] public GameObject shadow;

        public ShootDelegate shootEvent;
        public DeathDelegate deathEvent;
        public HitDelegate hitEvent;

        public Animator anim;
        public GameObject activeModel;
        public GameObject root;
        public Transform pelColPos;
        private List<Collider> ragdollColliders = new List<Collider>();
        private List<Rigidbody> ragdollRigids = new List<Rigidbody>();

        [HideInInspector]
        public Vector3 offsetPelPos = Vector3.zero;
        [HideInInspector]
        public Vector3 offsetPelRot;
        [HideInInspector]
        public AnimatorHook a_hook;
        [HideInInspector]
        public Rigidbody rigid;
        [HideInInspector]
        public Collider controllerCollider;
        [HideInInspector]
        public AIManager aiManager;
        [HideInInspector]
        public AudioSource source;
        [HideInInspector]
        public ParticleSystem flameParticle;
        [HideInInspector]
        public LayerMask ignoreLayers;
        [HideInInspector]
        public LayerMask ignorePlayerLayers;
        [HideInInspector]
        public LayerMask ignoreEnemiesLayers;
        [HideInInspector]
        public LayerMask ignoreForGround;
        [HideInInspector]
        public Transform referencesParent;
        [HideInInspector]
        public Transform mTransform;

        public int maxHealth = 100;
        public int maxArmor = 50;
        public CharState curState;
        public float delta;
        public RuntimeWeapon curWeapon;
        public int startWeaponID;
        public int curHealth;
        public int curArmor;
        public bool isAI;
        public bool godMod;

        private bool crouch;
        private float m_height;
        private Vector3 m_center;

        private BloodScreen blood;
        [Header("Audio")]
        [Space(10)]
        public AudioClip[] footstepAudio;
        public AudioClip[] hitAudio;
        public AudioClip[] screamAudio;
        public AudioClip[] deathAudio;
        public AudioClip[] flameAudio;

        private float interactionTimer;
        [HideInInspector]
        public float timeInteraction;
        private float punchTimer;
        private float emptyTimer;
        private bool flame;
        private int flameTicks;

        private bool isFalling;
        private float fallPos;
        private float lastFoot;

        public void Init()
        {
            flameTicks = 0;
            flame = false;
            states.isDead = false;
            states.isAiming = false;
            if (!isAI)
            {
                FindObjectOfType<InputHandler>().p_references.Init();
            }
            else
            {
                curHealth = maxHealth;
                curArmor = 0;
            }

            crouch = false;
            isFalling = false;

            if (runtime == null)
            {
                runtime = new RuntimeReferences();
                runtime.Init();
            }

            mTransform = transform;

            SetupAnimator();

            if (rigid == null)
            {
                rigid = GetComponent<Rigidbody>();
            }

            rigid.isKinematic = false;
            rigid.angularDrag = 999;
            rigid.constraints = RigidbodyConstraints.FreezeRotation;

            CapsuleCollider c = GetComponent<CapsuleCollider>();
            c.center = new Vector3(0, 0.9f, 0);
            c.height = 1.8f;

            SetupPelvis();

            if (c == null)
            {
                c = GetComponent<CapsuleCollider>();
            }
            m_center = c.center;
            m_height = c.height;
          
            if (controllerCollider == null)
            {
                controllerCollider = GetComponent<Collider>();
            }

            controllerCollider.enabled = true;

            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }

            if (flameParticle == null)
            {
                flameParticle = GetComponentInChildren<ParticleSystem>();
            }
            flameParticle.transform.parent = activeModel.transform;
            SetupRagdoll();

            ignorePlayerLayers = ~((1 << 8) | (1 << 10) | (1 << 12) | (1 << 15) | (1 << 17) | (1 << 19) | (1 << 20));
            ignoreEnemiesLayers = ~((1 << 8) | (1 << 9) | (1 << 12) | (1 << 15) | (1 << 17) | (1 << 19) | (1 << 20));

            if (isAI) ignoreLayers = ignoreEnemiesLayers;
            else
            {
                ignoreLayers = ignorePlayerLayers;
                blood = GetComponent<BloodScreen>();
            }

            if (a_hook == null)
            {
                a_hook = activeModel.AddComponent<AnimatorHook>();
                a_hook.Init(this);
            }
            else
            {
                a_hook.enabled = true;
            }

            Init_WeaponManager();
            if (isAI)
            {
                if (aiManager == null)
                {
                    aiManager = GetComponent<AIManager>();
                }
            }

            if (shadow == null)
            {
                shadow = transform.Find("Sprites").gameObject;
            }
            shadow.SetActive(true);
        }

        #region setup

        void SetupAnimator()
        {
            if (activeModel == null)
            {
                anim = GetComponentInChildren<Animator>();
                activeModel = anim.gameObject;
            }

            if (anim == null)
            {
                anim = activeModel.GetComponent<Animator>();
            }
            anim.enabled = true;
            anim.applyRootMotion = false;
        }

        void SetupRagdoll()
        {
            Rigidbody[] rigids = activeModel.GetComponentsInChildren<Rigidbody>();
            if (!isAI)
            {
                ragdollRigids.Clear();
                ragdollColliders.Clear();
            }
           
            foreach(Rigidbody r in rigids)
            {
                if (r == rigid) continue;

                if (!isAI)
                {
                    Collider col = r.GetComponent<Collider>();
                    col.enabled = false;
                    col.isTrigger = true;

                    ragdollRigids.Add(r);
                    ragdollColliders.Add(col);

                    r.isKinematic = true;
                    r.drag = 1;
                    r.gameObject.layer = 21;
                }
                else
                {
                    r.velocity = Vector3.zero;
                    r.gameObject.layer = 12;
                }
            }
            if (isAI) root.SetActive(false);
        }

        public void SetupPelvis()
        {
            if (offsetPelPos == Vector3.zero)
            {
                offsetPelPos = pelColPos.localPosition;
                offsetPelRot = pelColPos.localEulerAngles;
            }
            else
            {
                pelColPos.localPosition = offsetPelPos;
                pelColPos.localEulerAngles = offsetPelRot;
            }
        }
        #endregion

        public void FixedTick(float d)
        {
            delta = d;

            switch (curState)
            {
                case CharState.normal:
                    if (!isAI)
                    {
                        CheckGround();
                    }
                    
                    if (states.isAiming)
                    {
                        MovementAiming();
                    }
                    else
                    {
                        MovementNormal();
                    }
                    RotationNormal();
                    break;

                case CharState.car:
                    break;
            }
        }

        #region Movement&Rotation

        void MovementNormal()
        {
            if (inp.moveAmount > 0.05f)
            {
                if (rigid.drag != 0)
                {
                    rigid.drag = 0;
                }
                if (!isAI)
                {
                    Footstep();
                } 
            }
            else
            {
                if (rigid.drag != 1)
                {
                    rigid.drag = 1;
                }
            }

            float s = stats.moveSpeed;
            if (states.isRunning)
            {
                s = stats.sprintSpeed;
            }
            if (states.isCrouching)
            {
                s = stats.crounhSpeed;
            }

            Vector3 vel = (mTransform.forward * (s * inp.moveAmount));
            rigid.velocity = new Vector3(vel.x, rigid.velocity.y, vel.z);
        }

        void RotationNormal()
        {
            if (!states.isAiming)
            {
                inp.rotateDirection = inp.moveDirection;
            }

            Vector3 targetDir = inp.rotateDirection;
            targetDir.y = 0;
            if (targetDir == Vector3.zero)
            {
                targetDir = mTransform.forward;
            }

            Quaternion toDir = Quaternion.LookRotation(targetDir);
            Quaternion lerpDir = Quaternion.Slerp(mTransform.rotation, toDir, stats.rotateSpeed * delta);
            mTransform.rotation = lerpDir;
        }

        void MovementAiming()
        {
            if (inp.moveAmount > 0.05f)
            {
                if (rigid.drag != 0)
                {
                    rigid.drag = 0;
                }
                if (!isAI)
                {
                    Footstep();
                }
            } else
            {
                if (rigid.drag != 1)
                {
                    rigid.drag = 1;
                }
            }
            
            float s = stats.aimSpeed;
            Vector3 vel = (inp.moveDirection * s);
            rigid.velocity = new Vector3(vel.x, rigid.velocity.y, vel.z);
        }
        #endregion
 
        public void Tick(float d)
        {
            delta = d;

            switch (curState)
            {
                case CharState.normal:
                    a_hook.enabled = true;

                    HandleAnimationsAll();
                    a_hook.Tick();

                    if (crouch == states.isCrouching)
                    {
                        CapsuleCollider cc = GetComponent<CapsuleCollider>();
                        if (states.isCrouching)
                        {
                            cc.center = new Vector3(0, 0.6f, 0);
                            cc.height = 1.2f;
                        }
                        else
                        {
                            cc.center = m_center;
                            cc.height = m_height;
                        }
                        crouch = !crouch;
                    }

                    if (states.isInteracting)
                    {
                        interactionTimer += delta;
                        if (interactionTimer > timeInteraction)
                        {
                            states.isInteracting = false;
                            interactionTimer = 0;
                        }
                    }
                    break;
                case CharState.car:
                     a_hook.enabled = false;
                    break;

            }
        }

        void HandleAnimationsAll()
        {
            anim.SetBool(hashAnim.sprint, states.isRunning);
            anim.SetBool(hashAnim.aiming, states.isAiming);
            anim.SetBool(hashAnim.crouch, states.isCrouching);
            anim.SetBool(hashAnim.falling, isFalling);

            if (states.isAiming)
            {
                HandleAnimationsAiming();
            }
            else
            {
                HandleAnimationsNormal();
                anim.SetBool(hashAnim.punch, false);
            }
        }

        void HandleAnimationsNormal()
        {
            anim.SetFloat(hashAnim.vertical, inp.moveAmount, 0.15f, delta);
        }

        void HandleAnimationsAiming()
        {
            anim.SetFloat(hashAnim.horizontal, inp.horizontal, 0.2f, delta);
            anim.SetFloat(hashAnim.vertical, inp.vertical, 0.2f, delta);
        }

        #region weapons

        public void Init_WeaponManager()
        {
            if (curWeapon.m_instance == null)
            {
                CreateRuntimeWeapon();
                EquipRuntimeWeapon(startWeaponID);
            }
            else
            {
                EquipRuntimeWeapon(startWeaponID);
            }
        }

        public void CreateRuntimeWeapon()
        {
            for (int i = 0; i < r_manager.all_weapons.Length; i++)
            {
                Weapon w = r_manager.all_weapons[i];
                GameObject model = Instantiate(w.modelPrefab);
                runtime.WeaponToRuntimeWeapon(w, model, anim);
                if (isAI)
                {
                    GetComponent<ChangeParent>().AddObject(model);
                }
            }
        }

        public void EquipRuntimeWeapon(int w_id)
        {
            if (curWeapon.w_actual != null && curWeapon.w_actual.id == w_id)
            {
                anim.SetInteger(hashAnim.weaponType, (int)curWeapon.w_actual.weaponType);
                curWeapon.m_instance.SetActive(true);
                return;
            }

            states.isInteracting = true;
            timeInteraction = 0.3f;

            for (int i = 0; i < runtime.runtime_weapons.Count; i++)
            {
                if (runtime.runtime_weapons[i].w_actual.id == w_id)
                {
                    if (curWeapon.w_actual != null)
                    {
                        UnEquipWeapon(curWeapon);
                    }
                    runtime.runtime_weapons[i].m_instance.SetActive(true);
                    a_hook.EquipWeapon(runtime.runtime_weapons[i]);
                    anim.SetInteger(hashAnim.weaponType, (int)runtime.runtime_weapons[i].w_actual.weaponType);
                    curWeapon = runtime.runtime_weapons[i];
                }
            }
        }
        public void EquipNextRuntimeWeapon()
        {
            states.isInteracting = true;
            timeInteraction = 0.3f;
            int index = runtime.runtime_weapons.IndexOf(curWeapon);
            UnEquipWeapon(curWeapon);
            if (index == runtime.runtime_weapons.Count - 1)
            {
                runtime.runtime_weapons[0].m_instance.SetActive(true);
                a_hook.EquipWeapon(runtime.runtime_weapons[0]);
                anim.SetInteger(hashAnim.weaponType, (int)runtime.runtime_weapons[0].w_actual.weaponType);
                curWeapon = runtime.runtime_weapons[0];
            } else {
                runtime.runtime_weapons[index + 1].m_instance.SetActive(true);
                a_hook.EquipWeapon(runtime.runtime_weapons[index + 1]);
                anim.SetInteger(hashAnim.weaponType, (int)runtime.runtime_weapons[index + 1].w_actual.weaponType);
                curWeapon = runtime.runtime_weapons[index + 1];

            }
        }
        public void UnEquipWeapon(RuntimeWeapon rw)
        {
            rw.m_instance.SetActive(false);
            anim.SetInteger(hashAnim.weaponType, 0);
        }
        #endregion

        #region shoot

        public void Punch(float t)
        {
            RuntimeWeapon c = curWeapon;
            if (t - c.lastFired > c.w_actual.fireRate)
            {
                c.lastFired = t;
                anim.SetFloat(hashAnim.punchRandom, UnityEngine.Random.Range(0, 5));
                anim.SetBool(hashAnim.punch, true);
                punchTimer = 0;
                PunchHit();
            }
            else
            {
                if (punchTimer > 0.1f)
                {
                    anim.SetBool(hashAnim.punch, false);
                }
                else
                {
                    punchTimer += Time.deltaTime;
                }
                
            }
        }

        // The blow lands on the person within the weapon's reach in front of the puncher.
        public void PunchHit()
        {
            bool realHit = false;
            RaycastHit hit = Ballistics.RaycastShoot(mTransform.position + Vector3.up * 1.2f, mTransform.forward, curWeapon.w_actual.range, ref realHit, ignoreLayers);
            if (realHit && hit.transform.GetComponent<StatesManager>())
            {
                StatesManager victim = hit.transform.GetComponent<StatesManager>();
                victim.GetHit(curWeapon, !isAI, 1);
                if (victim.GetComponent<AIManager>())
                {
                    victim.GetComponent<AIManager>().Reaction(transform, null, false, true);
                }
            }
        }

        public void PunchSound()
        {
            curWeapon.PlayAudio();
        }

        public bool ShootFlame(float t)
        {
            bool fire = false;
            RuntimeWeapon c = curWeapon;
            if (c.curAmmo > 0)
            {
                if (t - c.lastFired > c.w_actual.fireRate)
                {
                    c.lastFired = t;
                    c.curAmmo--;
                    if (shootEvent != null)
                    {
                        shootEvent(transform, null, true, false);
                    }
                    fire = true;

                    c.PlayAudio();
                    Vector3 origin = a_hook.aimPivot.position + a_hook.aimPivot.forward * .5f;
                    bool realHit = false;
                    RaycastHit hit = Ballistics.RaycastShoot(origin, inp.aimPosition - origin, c.w_actual.range, ref realHit, ignoreLayers);
                    if (realHit && hit.transform.GetComponent<StatesManager>())
                    {
                        hit.transform.GetComponent<StatesManager>().FlameHit();
                    }
                }
            }
            else
            {
                Reload();
            }
            return fire;
        }

        public bool ShootWeapon(float t)
        {
            bool fire = false;
            if (curWeapon.curAmmo > 0)
            {
                if (t - curWeapon.lastFired > curWeapon.w_actual.fireRate)
                {
                    curWeapon.lastFired = t;
                    if (shootEvent != null)
                    {
                        shootEvent(transform, null, true, false);
                    }
                    fire = true;
                    curWeapon.ShootWeapon();
                    a_hook.RecoilAnim();
                    if (!curWeapon.w_actual.useGren)
                    {
                        HandleShootingLogic(curWeapon);
                    }
                }
            }
            else
            {
                Reload();
            }

            return fire;
        }

        public void Reload()
        {
            if (curWeapon.curAmmo < curWeapon.w_actual.magazineAmmo)
            {

                if (curWeapon.curCarrying != 0)
                {
                    if (curWeapon.w_actual.magazineAmmo <=  curWeapon.curCarrying)
                    {
                        curWeapon.curCarrying -= (curWeapon.w_actual.magazineAmmo - curWeapon.curAmmo);
                        curWeapon.curAmmo = curWeapon.w_actual.magazineAmmo;
                    } else if (curWeapon.curAmmo + curWeapon.curCarrying > curWeapon.w_actual.magazineAmmo) {
                        curWeapon.curCarrying = (curWeapon.curAmmo + curWeapon.curCarrying) - curWeapon.w_actual.magazineAmmo;
                        curWeapon.curAmmo = curWeapon.w_actual.magazineAmmo;
                    } else
                    {
                        curWeapon.curAmmo += curWeapon.curCarrying;
                        curWeapon.curCarrying = 0;
                    }

                    if (curWeapon.w_actual.weaponType == WeaponType.rocket)
                    {
                        anim.CrossFade("RPG_Reload", 0.2f);
                    }
                    else
                    {
                        anim.CrossFade("Rifle Reload", 0.2f);
                    }
                    if (curWeapon.w_actual.audio.reload != null)
                    {
                        curWeapon.w_hook.PlayAudio(curWeapon.w_actual.audio.reload, 1);
                    }
                    timeInteraction = 1.5f;
                    states.isInteracting = true;
                } else
                {
                    emptyTimer += delta;
                    if (emptyTimer > 0.8f)
                    {
                        curWeapon.w_hook.PlayAudio(curWeapon.w_actual.audio.empty, 1);
                        emptyTimer = 0;
                    }
                }
            }
        }

        private void HandleShootingLogic(RuntimeWeapon c)
        {
           Vector3 origin = a_hook.aimPivot.position;
            origin += a_hook.aimPivot.forward * .5f;

           for (int i = 0; i < c.w_actual.bulletAmount; i++)
            {

                Vector3 target = inp.aimPosition;
                Vector3 deviation = Vector3.one;
                float spread = c.w_actual.spread;
                spread *= 0.03f;

                if (inp.targetSpread < 0.1f)
                {
                    inp.targetSpread = 1;
                }

                float distanceFraction = (target - origin).magnitude / c.w_actual.range;
                spread *= inp.targetSpread;

                deviation.x *= UnityEngine.Random.Range(-spread, spread);
                deviation.y *= UnityEngine.Random.Range(-spread, spread);
                deviation.z *= UnityEngine.Random.Range(-spread, spread);

                target += (deviation * distanceFraction);

                Vector3 direction = (target - origin);
                bool realHit = false;
                RaycastHit hit = Ballistics.RaycastShoot(origin, direction, c.w_actual.range, ref realHit, ignoreLayers);

                if (realHit)
                {
                    HandleDamage(hit, c, direction);
                }
            }
            
        }

        private void HandleDamage(RaycastHit h, RuntimeWeapon c, Vector3 d)
        {
            if (h.transform.GetComponent<StatesManager>())
            {
                GameObject blood = ObjectPooler.instance.SpawnFromPool("Blood", h.point, Quaternion.LookRotation(h.normal, Vector3.up));
                blood.GetComponent<ParticleSystem>().Play();

                StatesManager victim = h.transform.GetComponent<StatesManager>();
                victim.GetHit(c, !isAI, 1);
                if (victim.GetComponent<AIManager>())
                {
                    victim.GetComponent<AIManager>().Reaction(transform, null, true, true);
                }
            }
            else if (h.transform.root.GetComponent<VehicleHit>()) {
                h.transform.root.GetComponent<VehicleHit>().HitVehicle(c.w_actual.damage, transform, !isAI, false);
                GameObject hit = ObjectPooler.instance.SpawnFromPool("Hit", h.point, Quaternion.LookRotation(h.normal, Vector3.up));
                hit.GetComponent<ParticleSystem>().Play();
            }
            else if (h.transform.GetComponent<TargetAI>())
            {
                h.transform.GetComponent<TargetAI>().Hit();
                GameObject hit = ObjectPooler.instance.SpawnFromPool("Hit", h.point, Quaternion.LookRotation(h.normal, Vector3.up));
                hit.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                GameObject hit = ObjectPooler.instance.SpawnFromPool("Hit", h.point, Quaternion.LookRotation(h.normal, Vector3.up));
                hit.GetComponent<ParticleSystem>().Play();
            }
        }
        #endregion

        #region Damage

        public void GetHit(RuntimeWeapon c, bool fromGG, int idShooter)
        {
            if (godMod)
            {
              return;
            }

            if (!states.isDead)
            {
                float d = c.w_actual.damage;
                d += UnityEngine.Random.Range(-c.w_actual.randomDamage, c.w_actual.randomDamage);

                int damage = Mathf.RoundToInt(d);

                if (curArmor != 0)
                {
                    if (curArmor >= damage)
                    {
                        curArmor -= damage;
                        damage = 0;
                    }
                    else
                    {
                        damage -= curArmor;
                        curArmor = 0;
                    }
                }
                
                curHealth -= damage;

                if (hitEvent != null) hitEvent(c.w_actual.id);

                if (CheckDeath(fromGG, idShooter)) return;

                if (!isAI)
                {
                    blood.Blood();
                }

                if (UnityEngine.Random.Range(0, 5) > 2) PlayAudioShot(hitAudio);

                anim.SetFloat(hashAnim.damageRandom, UnityEngine.Random.Range(0, 3));
                anim.SetTrigger(hashAnim.damage);
            }     
        }

        public void ExplosionHit(float damage, bool fromGG, bool realExpl=true)
        {
            
            if (godMod && realExpl)
            {
                
                return;
            }

            int d = Mathf.RoundToInt(damage);
            if (curArmor != 0)
            {
                if (curArmor >= d)
                {
                    curArmor -= d;
                    d = 0;
                }
                else
                {
                    d -= curArmor;
                    curArmor = 0;
                }
            }

            curHealth -= d;
            if (hitEvent != null) hitEvent(PlayerManager.inst.player.curWeapon.w_actual.id);

            if (CheckDeath(fromGG, 2))
            {
                return;
            }


            if (!isAI)
            {
                blood.Blood();
            }

            if (UnityEngine.Random.Range(0, 5) > 2) PlayAudioShot(hitAudio);

            anim.SetFloat(hashAnim.damageRandom, UnityEngine.Random.Range(0, 3));
            anim.SetTrigger(hashAnim.damage);
        }

        #region Flame

        public void FlameHit()
        {
            if (godMod) return;
            flameTicks++;
            if (!flame)
            {
                StartCoroutine(Flame());
                PlayAudioShot(flameAudio);
            }
        }

        IEnumerator Flame()
        {
            flame = true;
            flameParticle.Play();
            while (flameTicks!= 0)
            {
                if (!states.isDead)
                {
                    curHealth -= 8;
                    CheckDeath(true, 2);
                }
                if (isAI)
                {
                    aiManager.ChangeAIState(AIStates.onFire);
                }

                states.isInteracting = true;
                timeInteraction = 0.2f;
                anim.SetBool(hashAnim.flame, true);

                flameTicks--;
                yield return new WaitForSeconds(0.2f);
            }

            flameParticle.Stop();

            if (isAI)
            {
                aiManager.Run();
            }

            anim.SetBool(hashAnim.flame, false);
            flame = false;
        }
        #endregion

        public void DeathInVehicle(bool fromGG)
        {
            curHealth = 0;
            states.isDead = true;
            anim.enabled = false;
            a_hook.enabled = false;
            controllerCollider.enabled = false;
            shadow.SetActive(false);
            EnableRagdoolActual();

            if (isAI)
            {
                aiManager.AIDeath(fromGG);
                if (deathEvent != null) deathEvent.Invoke(fromGG);
            }
            else
            {
                if (deathEvent != null) deathEvent.Invoke(false);

                Analytics.CustomEvent("death_in_car");

                transform.position -= transform.right;

                FindObjectOfType<CameraHandler>().DeathCamera(6);
                GameManager.instance.OffGUI();
                CreateAI.inst.CreateObjects(false);
                GetComponent<DriveVehicle>().DeathInCar();
                PlayerManager.inst.Death();
            }
        }
        private bool CheckDeath(bool fromGG, int idDeath)
        {
            if (curHealth <= 0 && !states.isDead)
            {
                if (!isAI)
                {
                    switch (idDeath)
                    {
                        case 0:
                            Analytics.CustomEvent("death_from_police");
                            break;
                        case 1:
                            Analytics.CustomEvent("death_from_people");
                            break;
                        case 2:
                            Analytics.CustomEvent("death_from_explosion");
                            break;
                    }
                }

  
                PlayAudioShot(deathAudio);
                states.isDead = true;
                a_hook.enabled = false;
                anim.enabled = false;

                shadow.SetActive(false);
                flameParticle.transform.parent = pelColPos;
                EnableRagdoolActual();

                if (isAI)
                {
                    aiManager.AIDeath(fromGG);
                    if (deathEvent != null) deathEvent.Invoke(fromGG);
                }
                else
                {
                    if (deathEvent != null) deathEvent.Invoke(false);

                    if (RepeatMissionManager.inst.missionOn)
                    {
                        switch (RepeatMissionManager.inst.currentMission.repeatMission)
                        {
                            case RepeatMissions.CarPoints:
                                Analytics.CustomEvent("mis_CarPoints_death");
                                break;
                            case RepeatMissions.CarTheftOnPoint:
                                Analytics.CustomEvent("mis_CarTheftOnPoint_death");
                                break;
                            case RepeatMissions.CarTheftUnderway:
                                Analytics.CustomEvent("mis_CarTheftUnderway_death");
                                break;
                            case RepeatMissions.ShootingRange:
                                Analytics.CustomEvent("mis_ShootingRange_death");
                                break;
                            case RepeatMissions.KillingBandits:
                                Analytics.CustomEvent("mis_KillingBandits_death");
                                break;
                            case RepeatMissions.RPG:
                                Analytics.CustomEvent("mis_RPG_death");
                                break;
                            case RepeatMissions.Sniper:
                                Analytics.CustomEvent("mis_Sniper_death");
                                break;
                            case RepeatMissions.HeliPoints:
                                Analytics.CustomEvent("mis_HeliPoints_death");
                                break;
                            case RepeatMissions.Trailer:
                                Analytics.CustomEvent("mis_Trailer_death");
                                break;
                            case RepeatMissions.Carmageddon:
                                Analytics.CustomEvent("mis_Carmageddon_death");
                                break;
                            case RepeatMissions.BattleHelic:
                                Analytics.CustomEvent("mis_BattleHelic_death");
                                break;
                            case RepeatMissions.Tanks:
                                Analytics.CustomEvent("mis_Tanks_death");
                                break;

                        }
                    }
                    else
                    {
                        Analytics.CustomEvent("death_without_mis");
                    }

                    FindObjectOfType<CameraHandler>().DeathCamera(3.2f);
                    PlayerManager.inst.Death();
                }

                return true;
            }
            return false;
        }

        void CheckGround()
        {
            if (!isFalling)
            {
                if (!GroundStay.ground)
                {
                    if (rigid.velocity.y < -4)
                    {
                        isFalling = true;
                        fallPos = transform.position.y;
                    } 
                }
            } else
            {
                if (GroundStay.ground)
                {
                    isFalling = false;
                    if (fallPos - transform.position.y > 2)
                    {
                        float damage = 10 * (fallPos - transform.position.y) - 20;
                        if (damage > 300) damage = 300;
                        ExplosionHit(damage, false, false);
                    }
                }
            }
            GroundStay.ground = false;
        }

        void EnableRagdoolActual()
        {
            if (isAI) root.SetActive(true);
            controllerCollider.enabled = false;
            rigid.isKinematic = true;

            for (int i = 0; i < ragdollColliders.Count; i++)
            {
                ragdollColliders[i].enabled = true;
                ragdollColliders[i].isTrigger = false;
                ragdollRigids[i].isKinematic = false;
            }
        }

        #endregion

        public void PlayAudioShot(AudioClip[] clips)
        {
            source.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
        }

        void Footstep()
        {
            float timeFloor = Mathf.Repeat(anim.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);

            if (timeFloor > 0.6f)
            {
                if (lastFoot != 1)
                {
                    lastFoot = 1;
                    PlayAudioShot(footstepAudio);
                }
                
            }
            else if (timeFloor > 0.1f)
            {
                if (lastFoot != 0)
                {
                    lastFoot = 0;
                    PlayAudioShot(footstepAudio);
                }
                
            }
        }

        public void TakeArmor(int value)
        {
           
            curArmor += value;
            if (curArmor > maxArmor)
            {
                curArmor = maxArmor;
            }
        }

        public void TakeHeal(int value)
        {
            
            curHealth += value;
            if (curHealth > maxHealth)
            {
                curHealth = maxHealth;
            }
        }

        public void AITick(float d)
        {
            delta = d;
            Tick(delta);
            FixedTick(delta);
        }
        [System.Serializable]
        public class ControllerStates {
            public bool isAiming;
            public bool isCrouching;
            public bool isRunning;
            public bool isInteracting;
            public bool isDead;
        }
        [System.Serializable]
        public class InputVariables
        {
            public float horizontal;
            public float vertical;
            public float moveAmount;
            public Vector3 moveDirection;
            public Vector3 aimPosition;
            public Vector3 rotateDirection;
            public float targetSpread;
        }

        [System.Serializable]
        public class HashContainer
        {
            public int vertical = Animator.StringToHash("vertical");
            public int horizontal = Animator.StringToHash("horizontal");
            public int crouch = Animator.StringToHash("crouch");
            public int aiming = Animator.StringToHash("aiming");
            public int sprint = Animator.StringToHash("sprint");
            public int weaponType = Animator.StringToHash("weaponType");
            public int damageRandom = Animator.StringToHash("damageRandom");
            public int damage = Animator.StringToHash("damage");
            public int deathRandom = Animator.StringToHash("deathRandom");
            public int death = Animator.StringToHash("death");
            public int punch = Animator.StringToHash("punch");
            public int punchRandom = Animator.StringToHash("punchRandom");
            public int flame = Animator.StringToHash("Flame");
            public int falling = Animator.StringToHash("Falling");
        }

        public delegate void DeathDelegate(bool fromGG = false);
        public delegate void ShootDelegate(Transform target, Transform point, bool shoot, bool getHit);
        public delegate void HitDelegate(int weapID);
    }
}
