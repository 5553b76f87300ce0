/*
 * When the owner dies, spawns the car-theft key near the body, links it to this car and registers
 * it as a mission object, then removes this component.
 */
using UnityEngine;

public class DropKey : MonoBehaviour
{
    public Transform car;

    public DropKey(Transform car) : base()
    {
        this.car = car;
    }

    private void Start()
    {
        GetComponent<MyTPS.StatesManager>().deathEvent += Dead;
    }

    private void OnDisable()
    {
        Destroy(this);
    }

    private void Dead(bool fromGG)
    {
        // The x and y of a random point on a sphere of radius 2 become the x and z offsets, so the
        // key lands at most 2 units away horizontally, at the same height.
        Vector2 vec = Random.onUnitSphere * 2;
        var key = Instantiate(MyTPS.RepeatMissionManager.inst.cartheft_key, new Vector3(transform.position.x + vec.x, transform.position.y, transform.position.z + vec.y), Quaternion.identity, null);
        key.GetComponent<CarKey>().car = car;
        MyTPS.RepeatMissionManager.inst.missionObjects.Add(key);
        Destroy(this);
    }
}
