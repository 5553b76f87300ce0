// Scene 2's repeat missions (MissionsA).
namespace Host
{
    public static partial class CityScene
    {
        static void MissionsA()
        {
        }
    }
}
