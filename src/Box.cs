/*
 * When a collider whose root object is tagged Vehicle hits the box, it plays a crash sound, spawns
 * the pooled "Box" object in its place, calls MissionFailed with 30 and removes itself.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public AudioClip crash;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.root.CompareTag("Vehicle"))
        {
            AudioManager.inst.InstSource(crash, transform.position);
            MyTPS.ObjectPooler.instance.SpawnFromPool("Box", transform.position, Quaternion.identity);
            MissionController.inst.MissionFailed(30);
            Destroy(gameObject);
        }
    }
}
