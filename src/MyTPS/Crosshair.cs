/*
 * Animates a UI crosshair's size: each frame the drawn spread eases toward a shared target spread,
 * and that target then decays back toward a default spread.
 */
namespace MyTPS
{
    using UnityEngine;

    public class Crosshair : MonoBehaviour
    {
        public Vector2Variable targetSpread;
        public Vector2 defaultSpread;
        public Vector2 maxSpread = new Vector2(180, 180);
        public float spreadSpeed = 5;
        public RectTransform cross;
        float t;
        Vector2 curSpread;

        void Update()
        {
            t = Time.deltaTime * spreadSpeed;
            // Only x is compared, but when it overflows both axes are reset to maxSpread.
            if (targetSpread.value.x > maxSpread.x)
            {
                targetSpread.value = maxSpread;
            }
            // The lerp factor is deltaTime times spreadSpeed, so at 60 fps with speed 5 about 8%
            // of the remaining gap closes per frame.
            curSpread = Vector2.Lerp(curSpread, targetSpread.value, t);
            cross.sizeDelta = curSpread;
            targetSpread.value = Vector2.Lerp(targetSpread.value, defaultSpread, Time.deltaTime);
        }
    }
}
