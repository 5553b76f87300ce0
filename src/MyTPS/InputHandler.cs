/*
 * Reads player input from keyboard and mouse or from CnControls virtual controls and writes it
 * into StatesManager. Start runs InitInGame, which initializes the states, camera and player
 * manager before enabling both loops. FixedUpdate reads the movement axes, builds a
 * camera-relative move direction and calls states.FixedTick. Update reads the buttons, computes
 * the aim point, resolves crouch, sprint, aiming, shooting and weapon switching, then calls
 * states.Tick. Both loops stop while the player is dead. The shared asset flags in p_references
 * mirror aim, scope, crouch and spread for other components.
 */
using UnityEngine;

namespace MyTPS
{
    public class InputHandler : MonoBehaviour
    {
        /// <summary>
        /// Only the FixedUpdate movement path checks canInput; Update still reads buttons and ticks
        /// the states.
        /// </summary>
        [HideInInspector]
        public bool canInput = true;

        private float horizontal;
        private float vertical;
        private bool aimInput;
        private bool sprintInput;
        private bool shootInput;
        private bool reloadInput;
        private bool crouchInput;
        private bool switchInput;
        private bool changeInput;
        public bool alwaysAiming;

        /// <summary>
        /// Picks Unity Input or CnControls. On the mouse path reloadInput and changeInput are never
        /// assigned, and on the CnControls path switchInput is never assigned.
        /// </summary>
        public bool mouse;

        public StatesManager states;     //main managers
        public CameraHandler camHandler; //main managers
        public PlayerReferences p_references;
        public PlayerManager p_manager;
        public float Horizontal
        {
            get{return horizontal;}
        }

        public float Vertical
        {
            get{return vertical;}
        }

        private bool isInit;
        float delta;

        private void Start()
        {
            InitInGame();
        }

        public void InitInGame()
        {
            states.Init();    //initialize states
            camHandler.Init(this);
            p_manager.Init(true, false);

            // Set only after all three Init calls, because both loops return early until it is
            // true.
            isInit = true;
        }

        private void FixedUpdate()
        {
            if (!isInit || states.states.isDead)
            {
                return;
            }

            delta = Time.fixedDeltaTime;
            if(canInput)
            {
                GetInput_FixedUpdate();
                InGame_UpdateStates_FixedUpdate();
            }

            states.FixedTick(delta);

            // Checked after FixedTick. Speed above about 0.71 units/s, since sqrMagnitude is 0.5,
            // sets the spread to (180, 180), up from the (80, 80) that PlayerReferences.Init sets.
            if (states.rigid.velocity.sqrMagnitude > 0.5f)
            {
                p_references.targetSpread.value = new Vector2(180, 180);
            }
        }

        void GetInput_FixedUpdate()
        {
            // Holding shoot with a melee weapon roots the player in place. shootInput here is the
            // value last read in Update.
            if (shootInput && states.curWeapon.w_actual.weaponType == WeaponType.melee)
            {
                vertical = 0;
                horizontal = 0;
            }
            else if (mouse)
            {
                vertical = Input.GetAxis("Vertical");
                horizontal = Input.GetAxis("Horizontal");
            }
            else
            {
                vertical = CnControls.CnInputManager.GetAxis("Vertical");
                horizontal = CnControls.CnInputManager.GetAxis("Horizontal");
            }
        }

        void InGame_UpdateStates_FixedUpdate()
        {
            states.inp.horizontal = horizontal;    //move and aim
            states.inp.vertical = vertical;        //aim only

            // Diagonal input is capped at 1. For example, h 0.6 and v 0.7 give 1.3, clamped to 1,
            // while h 0.2 and v 0.3 give 0.5.
            states.inp.moveAmount = Mathf.Clamp01(Mathf.Abs(horizontal) + Mathf.Abs(vertical));

            Vector3 v = camHandler.mTransform.forward * vertical;    //move direction

            v += camHandler.mTransform.right * horizontal;

            // The direction is unit length and the speed comes from moveAmount. With no input the
            // vector stays zero.
            v.Normalize();

            states.inp.moveDirection = v;

            states.inp.rotateDirection = camHandler.mTransform.forward;
        }

        /// <summary>
        /// Set when shooting starts while not aiming; it keeps isAiming on while the weapon is
        /// raised.
        /// </summary>
        bool idle;

        /// <summary>
        /// Delay timers for raising a non-melee weapon (up to 0.3 s) and spinning up the minigun
        /// (up to 0.6 s). Both reset whenever shoot is not held.
        /// </summary>
        private float raiseTime;
        private float spinUpTime;

        /// <summary>
        /// Latched on a shoot press, so a tap shorter than the raise delay still fires once; it
        /// clears when a shot is attempted.
        /// </summary>
        [HideInInspector]
        public bool oneShot;
        void Update()
        {
            if (!isInit)
            {
                return;
            }

            if (states.states.isDead)
            {
                return;
            }

            delta = Time.deltaTime;
            GetInput_Update();
            AimPosition();

            InGame_UpdateStates_Update(delta);

            // Applied after the state update, so it overrides the ammo check for this frame's
            // Tick.
            if (alwaysAiming)
            {
                states.states.isAiming = true;
            }

            states.Tick(delta);
        }

        void GetInput_Update()
        {
            if (mouse)
            {
                aimInput = Input.GetMouseButton(1);          //Get aim input
                shootInput = Input.GetMouseButton(0);        //Get shoot input

                switchInput = Input.GetKeyDown(KeyCode.Tab);
                crouchInput = Input.GetKeyDown(KeyCode.LeftControl);
                sprintInput = Input.GetKey(KeyCode.LeftShift);
            }
            else
            {
                aimInput = CnControls.CnInputManager.GetButton("Zoom");
                shootInput = CnControls.CnInputManager.GetButton("Fire");
                changeInput = CnControls.CnInputManager.GetButtonDown("Change");

                crouchInput = CnControls.CnInputManager.GetButtonDown("Crouch");
                sprintInput = CnControls.CnInputManager.GetButton("Run");

                reloadInput = CnControls.CnInputManager.GetButtonDown("Reload");
            }
        }

        bool shootActual;

        void InGame_UpdateStates_Update(float delta)
        {
            // Cleared after reading, so interacting or driving blocks aim, fire and sprint, but a
            // latched oneShot can still enter the shooting branch.
            if (states.states.isInteracting || GameManager.driving)
            {
                aimInput = false;
                shootInput = false;
                sprintInput = false;
            }

            // Crouch toggles on the press frame and cancels sprint for that frame.
            if (crouchInput)    //toggle crouch
            {
                states.states.isCrouching = !states.states.isCrouching;
                p_references.isCrouching.value = states.states.isCrouching;
                sprintInput = false;
            }

            // Running needs the sprint permission, some movement input and sprint held. It clears
            // crouch and drains sliderSp by 0.3 per second of running.
            if (sprintInput)
            {
                if (p_manager.sprintUI.canSp)
                {
                    if (vertical != 0 || horizontal != 0)
                    {
                        states.states.isRunning = true;
                        aimInput = false;
                        crouchInput = false;
                        states.states.isCrouching = false;
                        p_manager.sprintUI.canvasSp.gameObject.SetActive(true);
                        p_manager.sprintUI.sliderSp.value -= delta * 0.3f;
                    }
                    else
                    {
                        states.states.isRunning = false;
                    }
                }
                else
                {
                    states.states.isRunning = false;
                }
            }
            else
            {
                states.states.isRunning = false;
            }

            if (reloadInput)    //reload weapon
            {
                states.Reload();
            }

            // With an empty magazine, aiming stays off even while the aim button is held.
            states.states.isAiming = (aimInput || idle) && states.curWeapon.curAmmo > 0;    //is Aiming

            if (shootInput || oneShot)
            {
                // While interacting, shooting only resets the punch and timers; oneShot stays as
                // it was.
                if (states.states.isInteracting)
                {
                    states.anim.SetBool(states.hashAnim.punch, false);
                    idle = false;
                    raiseTime = 0;
                    spinUpTime = 0;
                }
                else
                {
                    oneShot = true;

                    if (!states.states.isAiming)
                    {
                        idle = true;
                    }

                    states.states.isAiming = states.curWeapon.curAmmo > 0;

                    // A shot started from the hip waits until raiseTime exceeds 0.3 s, so the
                    // weapon is raised first. If already aiming, idle is false and it fires at
                    // once.
                    if (idle && raiseTime <= 0.3f && states.states.isAiming &&
                         states.curWeapon.w_actual.weaponType != WeaponType.melee)
                    {
                        raiseTime += delta;
                    }
                    else
                    {
                        oneShot = false;

                        switch (states.curWeapon.w_actual.weaponType)
                        {
                            case WeaponType.melee:
                                states.Punch(Time.realtimeSinceStartup);
                                break;
                            // The minigun fires only after spinUpTime exceeds 0.6 s of continuous
                            // holding.
                            case WeaponType.minigun:
                                if (spinUpTime <= 0.6f)
                                {
                                    spinUpTime += delta;
                                }
                                else
                                {
                                    // Spread is passed as a fraction of the x component. For
                                    // example, 80 gives 0.8 and 180 gives 1.8, and each successful
                                    // shot adds 40 to both components.
                                    states.inp.targetSpread = p_references.targetSpread.value.x * 0.01f;
                                    shootActual = states.ShootWeapon(Time.realtimeSinceStartup);
                                    if (shootActual)
                                    {
                                        p_references.targetSpread.value += new Vector2(40, 40);
                                    }
                                }
                                break;
                            case WeaponType.flame:
                                // Flame shots do not change the spread.
                                shootActual = states.ShootFlame(Time.realtimeSinceStartup);
                                break;
                            default:
                                states.inp.targetSpread = p_references.targetSpread.value.x * 0.01f;
                                shootActual = states.ShootWeapon(Time.realtimeSinceStartup);
                                if (shootActual)
                                {
                                    // Camera shake applies only to shots fired while scoped.
                                    if (p_references.isScope.value)
                                    {
                                        EZCameraShake.CameraShaker.Instance.ShakeOnce(2, 3, 0.1f, 0.6f);
                                    }
                                    p_references.targetSpread.value += new Vector2(40, 40);
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                states.anim.SetBool(states.hashAnim.punch, false);
                idle = false;
                raiseTime = 0;
                spinUpTime = 0;
            }

            // Scope follows the aim button this frame, after any clearing by interaction or
            // sprint, and only for weapons with a scope.
            if (states.curWeapon.w_actual.scope)
            {
                p_references.isScope.value = aimInput;
            }
            else
            {
                p_references.isScope.value = false;
            }

            p_references.isAiming.value = states.states.isAiming;

            // switchInput comes from Tab and changeInput from CnControls.
            if (!states.states.isInteracting && (switchInput || changeInput))
            {
                states.EquipNextRuntimeWeapon();
            }
        }

        void AimPosition()
        {
            // The ray starts 3 units ahead of camObst. The aim point defaults to 30 units along
            // it, and any non-trigger hit within 100 units on the states.ignoreLayers mask
            // replaces it.
            Ray ray = new Ray(camHandler.camObst.position + camHandler.camObst.forward * 3, camHandler.camObst.forward);
            states.inp.aimPosition = ray.GetPoint(30);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, states.ignoreLayers, QueryTriggerInteraction.Ignore))
            {
                states.inp.aimPosition = hit.point;
            }
        }

        /// <summary>
        /// Clears crouch, aim, scope and the held buttons. Timers and idle reset themselves on the
        /// next Update without shooting.
        /// </summary>
        public void ReInit()
        {
            states.states.isCrouching = false;
            states.states.isAiming = false;
            p_references.isScope.value = false;
            aimInput = false;
            shootInput = false;
            sprintInput = false;
        }
    }
}
