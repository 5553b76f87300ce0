/*
 * How long a grenade flies at most and the gravity that bends its path (GrenadePath.Calculate).
 */
namespace MyTPS
{
    [System.Serializable]
    public class GrenadeDescription
    {
        public float Duration = 3;
        public float Gravity = 9.81f;
    }
}
