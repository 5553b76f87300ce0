/*
 * Asset bundling the shared aim, scope, pivot and crouch flags and the crosshair spread. Init sets
 * aiming, pivot and crouch to false and the spread to (80, 80); it leaves isScope as it is.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Single Instances/Player Refs")]
    public class PlayerReferences : ScriptableObject
    {
        public BoolVariable isAiming;
        public BoolVariable isScope;
        public BoolVariable isLeftPivot;
        public BoolVariable isCrouching;
        public Vector2Variable targetSpread;

        public void Init()
        {
            isAiming.value = false;
            isLeftPivot.value = false;
            isCrouching.value = false;
            targetSpread.value = new Vector2(80, 80);
        }
    }
}
