// Scene 2's repeat missions (MissionsB).
namespace Host
{
    public static partial class CityScene
    {
        static void MissionsB()
        {
        }
    }
}
