/*
 * Drives a third-person camera rig. FixedUpdate eases the root toward the target and applies yaw,
 * pivot tilt and per-mode offsets, while Update pulls the camera in front of walls, plays a
 * slow-motion shot and toggles underwater fog. The rig has four transforms: the root follows and
 * yaws, the pivot tilts and shifts, the camera transform sets distance, and the obstacle transform
 * slides in when geometry blocks the view. Init must run first, because FixedUpdate does nothing
 * while the target is null. DeathCamera, TargetCamera and ReInit switch between the orbiting,
 * slow-motion and normal modes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CnControls;



namespace MyTPS {
    public class CameraHandler : MonoBehaviour
    {

        public Transform camObst, camTrans, target, pivot, mTransform;
        public Camera mainCamera;
        public BoolVariable isLeftPivot;
        public BoolVariable isAiming;
        public BoolVariable isCrouching;
        public BoolVariable isScope;
        public LayerMask normalMask;
        public LayerMask scopeMask;
        public GameObject scopeImage;
        public GameObject crouchBut;
        public GameObject sprintBut;
        public GameObject crosshair;
        public FloatVariable grenadeVerticalAngleInput, grenadeHorizontalAngleInput;

        [Range(0.001f, 0.02f)] public float rotateSpeed;

        public float offsetSpeed;
        public bool mouse;

        /// <summary>
        /// mouseX and mouseY hold this step's raw look input, and smoothX and smoothY are the
        /// damped values actually applied.
        /// </summary>
        float delta, mouseX, mouseY, smoothX, smoothY;
        float smoothXvelocity;
        float smoothYvelocity;

        /// <summary>
        /// Reused hit buffer for the obstacle sphere cast, so at most 64 hits are seen per cast.
        /// </summary>
        readonly RaycastHit[] _hits = new RaycastHit[64];
        /// <summary>
        /// Accumulated yaw and pitch in degrees; they drive rotation, except during idle
        /// recentring, when they are copied back from the transforms.
        /// </summary>
        float lookAngle;
        float tiltAngle;
        [HideInInspector] public bool dead;
        /// <summary>
        /// Remaining real seconds of the slow-motion target shot; while it is above zero, the shot
        /// takes over the rig.
        /// </summary>
        private float shotTime;
        Transform anotherTarget;
        /// <summary>
        /// Set while the target shot runs, so that time scale is restored exactly once after the
        /// shot ends.
        /// </summary>
        bool shotRunning;
        /// <summary>
        /// Let other code overwrite the accumulated angles, so the next rotation step continues
        /// from the given yaw or tilt instead of snapping back.
        /// </summary>
        public float LookAngle { set { lookAngle = value; } }
        public float TiltAngle { set { tiltAngle = value; } }

        public CameraValues values;

        /// <summary>
        /// Caches the rig root and takes the follow target from the input handler's state; fog
        /// starts off to match isUnderwater being false.
        /// </summary>
        public void Init(InputHandler inp)
        {
            mTransform = transform;
            target = inp.states.mTransform;
            shotRunning = false;
            RenderSettings.fog = false;

        }
        private void Update()
        {
            if (GameManager.instance.canCheckObstcl)
            {
                // Casts from head height (1.8 above the player) back toward the camera; the result
                // is then capped at 4, so the camera slides in by no more than 4 units.
                float d = checkObstacles(camTrans.position, GameManager.instance.player.position + Vector3.up * 1.8f, 0.1f);
                d = Mathf.Min(d, 4f);
                // A nonzero d means something blocks the view, so the obstacle transform eases
                // toward d on z with a small side and up shift. For example, a hit 1 unit from the
                // head with the camera 3 away gives d = 2. A zero d eases the transform back to
                // the origin.
                if (d != 0)
                {
                    camObst.localPosition = Vector3.Lerp(camObst.localPosition, new Vector3(-0.7f, 0.5f, d), Time.deltaTime * 8);
                }
                else
                {
                    camObst.localPosition = Vector3.Lerp(camObst.localPosition, new Vector3(0f, 0f, d), Time.deltaTime * 8);
                }
            }
            else
            {
                // While checks are off (during the target shot and 0.5 s after it), the offset is
                // removed at double speed.
                camObst.localPosition = Vector3.Lerp(camObst.localPosition, new Vector3(0f, 0f, 0f), Time.deltaTime * 16);
            }
            // The target shot counts down in unscaled time because time scale is 0.3; the rig
            // circles slowly and chases anotherTarget while FixedUpdate stands aside.
            if (shotTime > 0f)
            {
                mTransform.Rotate(Vector3.up, -Time.unscaledDeltaTime * 9.0f);
                mTransform.position = Vector3.Lerp(mTransform.position, anotherTarget.position, Time.unscaledDeltaTime * 30);

                shotTime -= Time.unscaledDeltaTime;
                shotRunning = true;
            }
            else if (shotRunning)
            {
                // On the first frame after the shot, obstacle checks are set to resume 0.5 s later
                // through CheckAgain, time scale returns to 1, and the camera tilt set by
                // TargetCamera is cleared.
                StartCoroutine(CheckAgain());
                shotTime = 0;
                Time.timeScale = 1f;
                camTrans.localRotation = Quaternion.Euler(0, 0, 0);
                shotRunning = false;
            }
            UpdateFog();
        }
        void UpdateFog()
        {
            // Fog is written only when the camera crosses waterLevel, not every frame.
            if ((mainCamera.transform.position.y < waterLevel) != isUnderwater)
            {
                isUnderwater = mainCamera.transform.position.y < waterLevel;
                if (isUnderwater)
                {
                    RenderSettings.fog = true;
                }
                else
                {
                    RenderSettings.fog = false;
                }
            }
        }
        private void FixedUpdate()
        {
            // Inside FixedUpdate this is the fixed step, so all lerps here advance once per
            // physics step.
            delta = Time.deltaTime;

            if (target == null)
            {
                return;
            }
            // After DeathCameraIE sets dead, the rig only spins in place and stops following.
            if (dead)
            {
                mTransform.Rotate(Vector3.up, Time.unscaledDeltaTime * 3.0f);
                return;
            }
            // The target shot owns the rig while shotTime is above zero.
            if (shotTime > 0f) return;

            HandlePosition();
            HandleRotation();


            // Each step closes delta times speed of the gap to the target, and aiming swaps in its
            // own aimSpeed.
            float speed = values.moveSpeed;

            if (isAiming.value)
            {
                speed = values.aimSpeed;
            }
            Vector3 targetPosition = Vector3.Lerp(mTransform.position, target.position, delta * speed);
            mTransform.position = targetPosition;

        }

        void HandlePosition()
        {

            // Targets start at the normal values, and later checks override them. Crouch sets only
            // the height, the Zoom button sets side and distance, and the scope overrides all of
            // these plus field of view.
            float targetX = values.normalX;
            float targetZ = values.normalZ;
            float targetY = values.normalY;
            float targetFOV = values.normalFOV;
            if (isCrouching.value)
            {
                targetY = values.crouchY;
            }

            if (CnInputManager.GetButton("Zoom"))
            {
                targetX = values.aimX;
                targetZ = values.aimZ;
            }

            if (isScope.value)
            {
                targetX = values.scopeX;
                targetZ = values.scopeZ;
                targetY = values.scopeY;
                targetFOV = values.scopeFOV;
            }

            // Mirrors the side offset for the left shoulder, for example normalX 0.5 becomes -0.5.
            if (isLeftPivot.value)
            {
                targetX = -targetX;
            }


            Vector3 newPivot = pivot.localPosition;
            newPivot.x = targetX;
            newPivot.y = targetY;

            Vector3 newCamera = camTrans.localPosition;
            newCamera.z = targetZ;

            // The blend factor of this step, the same for field of view, pivot and camera
            // distance.
            float blend = delta * values.adaptSpeed;
            mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, targetFOV, blend);
            pivot.localPosition = Vector3.Lerp(pivot.localPosition, newPivot, blend);
            camTrans.localPosition = Vector3.Lerp(camTrans.localPosition, newCamera, blend);
            // The scope UI switches on only once the field of view has narrowed to within 2
            // degrees of the scope target, so the overlay appears at the end of the zoom rather
            // than at its start.
            if (isScope.value && (mainCamera.fieldOfView - targetFOV <= 2f))
            {
                mainCamera.cullingMask = scopeMask;
                scopeImage.SetActive(true);
                crouchBut.SetActive(false);
                sprintBut.SetActive(false);
                crosshair.SetActive(false);
            }
            else
            {
                mainCamera.cullingMask = normalMask;
                scopeImage.SetActive(false);
                crouchBut.SetActive(true);
                sprintBut.SetActive(true);
                crosshair.SetActive(true);

            }
            // Publishes the camera's aim angles for grenade aiming; the vertical one is the
            // arcsine of forward.y in degrees, so forward.y 0.5 gives 30.
            grenadeHorizontalAngleInput.value = GrenadePath.AngleOfVector(camTrans.forward);
            grenadeVerticalAngleInput.value = Mathf.Asin(camTrans.forward.y) * 180.0f / Mathf.PI;
        }

        void HandleRotation()
        {
            // Desktop axes are used as they come, while touch axes are scaled by rotateSpeed.
            if (mouse)
            {
                mouseX = Input.GetAxis("Mouse X");
                mouseY = Input.GetAxis("Mouse Y");
            }
            else
            {
                mouseX = CnInputManager.GetAxis("CNMouseX") * rotateSpeed;
                mouseY = CnInputManager.GetAxis("CNMouseY") * rotateSpeed;
            }
            // Any look or move input, or aiming, resets the idle timer that drives the automatic
            // recentring.
            if (mouseX != 0f || mouseY != 0f || isAiming.value || CnInputManager.GetAxis("Horizontal") != 0f || CnInputManager.GetAxis("Vertical") != 0f)
            {
                timeOffset = 0f;
            }
            else
            {
                timeOffset += Time.deltaTime;
            }

            // With turnSmooth at zero, input is applied without damping.
            if (values.turnSmooth > 0)
            {
                smoothX = Mathf.SmoothDamp(smoothX, mouseX, ref smoothXvelocity, values.turnSmooth);
                smoothY = Mathf.SmoothDamp(smoothY, mouseY, ref smoothYvelocity, values.turnSmooth);
            }
            else
            {
                smoothX = mouseX;
                smoothY = mouseY;
            }

            // After smoothing, the scope halves the turn rate and aiming divides it by 1.3.
            if (isScope.value)
            {
                smoothX /= 2f;
                smoothY /= 2f;
            }
            else if (isAiming.value)
            {
                smoothX /= 1.3f;
                smoothY /= 1.3f;
            }

            // After 2 seconds idle, the rig turns toward the player's facing and the pivot levels
            // out. The angles are read back from the transforms, so the next input continues from
            // there without a jump.
            if (timeOffset > 2f)
            {
                mTransform.localRotation = Quaternion.Slerp(mTransform.localRotation, GameManager.instance.player.localRotation, Time.fixedDeltaTime * offsetSpeed);
                pivot.localRotation = Quaternion.Slerp(pivot.localRotation, Quaternion.identity, Time.fixedDeltaTime * offsetSpeed);
                lookAngle = mTransform.localEulerAngles.y;
                tiltAngle = CloseTo180(pivot.localEulerAngles.x);
            }
            else
            {
                // Yaw accumulates without a limit.
                lookAngle += (smoothX * values.y_rotate_speed);
                Quaternion targetRotation = Quaternion.Euler(0, lookAngle, 0);
                mTransform.rotation = targetRotation;

                // Pitch is clamped between minAngle and maxAngle, or between minAngle and 20 for
                // weapons with id 17 or 18.
                tiltAngle -= (smoothY * values.x_rotate_speed);

                if (PlayerManager.inst.player.curWeapon.w_actual.id == 18 || PlayerManager.inst.player.curWeapon.w_actual.id == 17)
                {
                    tiltAngle = Mathf.Clamp(tiltAngle, values.minAngle, 20f);
                }
                else tiltAngle = Mathf.Clamp(tiltAngle, values.minAngle, values.maxAngle);


                pivot.localRotation = Quaternion.Euler(tiltAngle, 0, 0);
            }

        }
        /// <summary>
        /// Maps an Euler angle from the 0..360 range to a signed range so it can be clamped, for
        /// example 350 becomes -10.
        /// </summary>
        float CloseTo180(float x)
        {
            if (x > 180f)
            {
                x = x - 360;
                return x;
            }
            else return x;
        }

        public void DeathCamera(float z)
        {
            StartCoroutine(DeathCameraIE(z));

        }
        /// <summary>
        /// Waits 0.5 s of scaled time, then parks the rig on the target with the camera 2.5 up, z
        /// back and tilted 30 degrees down. It hides the crosshair and sets dead, so FixedUpdate
        /// starts orbiting.
        /// </summary>
        IEnumerator DeathCameraIE(float z)
        {
            yield return new WaitForSeconds(0.5f);

            pivot.localPosition = Vector3.zero;
            pivot.localRotation = Quaternion.Euler(0, 0, 0);

            camTrans.localPosition = new Vector3(0, 2.5f, -z);
            camTrans.localRotation = Quaternion.Euler(30, 0, 0);
            mTransform.position = target.position;
            mTransform.eulerAngles = Vector3.zero;
            crosshair.SetActive(false);

            dead = true;
        }
        /// <summary>
        /// Starts a slow-motion shot of point for t real seconds: obstacle checks stop, time scale
        /// drops to 0.3, and the camera is placed 2.5 up and 10 back. Update runs the shot from
        /// here.
        /// </summary>
        public void TargetCamera(Transform point, float t)
        {
            GameManager.instance.canCheckObstcl = false;
            Time.timeScale = 0.3f;
            shotTime = t;
            anotherTarget = point;
            pivot.localPosition = new Vector3(0, 2.5f, 0);
            pivot.localRotation = Quaternion.Euler(0, 0, 0);

            camTrans.localPosition = new Vector3(0, 0, -10);
            camTrans.localRotation = Quaternion.Euler(13, 0, 0);
        }
        /// <summary>
        /// Returns from the death view to the default framing 2.5 units back and resumes normal
        /// following.
        /// </summary>
        public void ReInit()
        {
            tiltAngle = 0;
            pivot.localPosition = Vector3.zero;
            pivot.localRotation = Quaternion.Euler(0, 0, 0);

            camTrans.localPosition = new Vector3(0, 0, -2.5f);
            camTrans.localRotation = Quaternion.Euler(0, 0, 0);
            crosshair.SetActive(true);
            dead = false;
        }

        /// <summary>
        /// Sphere-casts from target toward camera over the non-trigger hits outside the player's
        /// hierarchy. It returns the largest distance from a hit point to the camera, which belongs
        /// to the hit nearest target; 0 means the view is clear.
        /// </summary>
        float checkObstacles(Vector3 camera, Vector3 target, float radius)
        {
            var direction = camera - target;
            var distance = Vector3.Distance(camera, target);
            var ray = new Ray(target, direction);
            float z = 0f;
            float currDist;
            RaycastHit hit;
            int hitCount = Physics.SphereCastNonAlloc(ray, radius, _hits, distance, 16897, QueryTriggerInteraction.Ignore);
            for (int i = 0; i < hitCount; i++)
            {

                hit = _hits[i];
                if (!hit.collider.isTrigger && !InHiearchyOf(hit.collider.gameObject, GameManager.instance.player.gameObject))
                {
                    currDist = (hit.point - camera).magnitude;
                    if (currDist > z) z = currDist;
                }
            }
            return z;
        }


        /// <summary>
        /// Walks up the parent chain; returns true when target is parent itself or any descendant
        /// of it.
        /// </summary>
        public static bool InHiearchyOf(GameObject target, GameObject parent)
        {
            GameObject go = target;
            while (go != null)
            {
                if (go == parent)
                {
                    return true;
                }

                if (go.transform.parent != null)
                {
                    go = go.transform.parent.gameObject;
                }
                else
                {
                    go = null;
                }
            }
            return false;
        }

        IEnumerator CheckAgain()
        {
            // This is a scaled wait, but time scale is already back to 1 when it starts.
            yield return new WaitForSeconds(0.5f);
            GameManager.instance.canCheckObstcl = true;
        }

        [Space(5f)]
        [Header("Underwater")]
        public float waterLevel; //y position of the water

        /// <summary>
        /// Tracks the fog state last applied, so UpdateFog acts only on a change.
        /// </summary>
        private bool isUnderwater = false;

        /// <summary>
        /// Seconds without look or move input; past 2 the camera recentres.
        /// </summary>
        private float timeOffset = 0f;

    }

}
