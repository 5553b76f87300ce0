/*
 * Simulates a grenade's flight in fixed time steps under gravity alone and writes the sampled
 * points into a buffer the caller owns. It also turns a direction back into the horizontal angle
 * that Calculate expects.
 */
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Static class that calculates the trajectory of a grenade.
    /// </summary>
    public static class GrenadePath
    {
        /// <summary>
        /// Explicit Euler: the position moves with the old velocity before gravity lowers it. With
        /// velocity (0,10,0), step 0.05 and gravity 9.81, the position rises 0.5 and velocity y
        /// becomes about 9.51.
        /// </summary>
        public static void Step (ref Vector3 position, ref Vector3 velocity, float step, float gravity)
        {
            // only apply force of gravity
            position = position + velocity * step;
            velocity = velocity - (Vector3.up * gravity * step);
        }

        /// <summary>
        /// Calculates the trajectory of a grenade.
        /// </summary>
        /// <returns>The number of points written to the buffer.</returns>
        /// <param name="start">Starting position.</param>
        /// <param name="horizontalAngle">Horizontal angle in degrees of launch.</param>
        /// <param name="angleInDegrees">Angle in degrees of launch.</param>
        /// <param name="velocity">Launch velocity.</param>
        /// <param name="desc">Grenade descriptor.</param>
        /// <param name="buffer">Buffer array for path creation.</param>
        /// <param name="step">Step, default 0.05 second per step.</param>
        public static int Calculate (Vector3 start, float horizontalAngle, float angleInDegrees, float velocity, GrenadeDescription desc, Vector3[] buffer,
            float step = 0.05f)
        {

            if (buffer.Length == 0)
            {
                return 0;
            }

            // Define start
            buffer[0] = start;
            int index = 1;

            // Calculate angle
            Vector3 direction = Quaternion.AngleAxis(horizontalAngle, Vector3.up) * Vector3.forward;
            float angleInRadian = angleInDegrees * Mathf.Deg2Rad;
            // Splits the speed between horizontal and vertical by the elevation angle: at 45
            // degrees and speed 10, both parts are about 7.07.
            Vector3 vel = (direction.normalized * Mathf.Cos(angleInRadian) + Vector3.up * Mathf.Sin(angleInRadian)) * velocity;
            

            Vector3 pos = start;
            // step down list
            float time = 0;
            // Stops when the buffer is full, when desc.Duration has passed, or when speed drops to
            // 0.1 or less; the returned count includes the start point.
            while (index < buffer.Length && time < desc.Duration && vel.magnitude > 0.1f)
            {
                Step(ref pos, ref vel, step, desc.Gravity);
                time += step;
                buffer[index++] = pos;
            }

            return index;

        }

        /// <summary>
        /// Gets the angle of vector.
        /// Return value is -180 to 180 degrees.
        /// </summary>
        public static float AngleOfVector ( Vector3 vector )
        {
            // Uses z as x and x as y, so 0 degrees means +Z and +90 means +X, matching the
            // AngleAxis rotation in Calculate; (1,0,0) gives 90.
            Vector2 v2 = new Vector2(vector.z, vector.x);
            if (v2.sqrMagnitude > 0.01f)
            {
                v2.Normalize();
            }

            float sign = v2.y < 0 ? -1 : 1;
            return Vector2.Angle(Vector2.right,v2) * sign;
            
        }

    }

}
