// Scene 2's living city: the AI pools and the road network.
using MyTPS;
using UnityEngine;

namespace Host
{
    public static partial class CityScene
    {
        static void Traffic()
        {
            GameObject pooler = Kit.Obj("PoolerForAI");
            PoolerForAI pool = pooler.AddComponent<PoolerForAI>();
            pool.navmeshPoint = Kit.Obj("NavmeshPoint", world, new Vector3(0, 0, -200)).transform;
            gameManagerObj.GetComponent<CreateAI>().paths = Kit.Obj("Paths", world);
        }
    }
}
