/*
 * Makes a prop breakable by vehicles: Start removes any Rigidbody so it stays put, and a
 * Vehicle-tagged collider entering the trigger adds a Rigidbody, spawns the pooled object named
 * obj (one unit higher when up is set), disables sphere and capsule colliders and enables
 * DestroyGameObject.
 */
using UnityEngine;

public class DestrObj : MonoBehaviour
{
    public string obj;
    public bool up;

    void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            Destroy(GetComponent<Rigidbody>());
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Vehicle"))
        {
            gameObject.AddComponent<Rigidbody>();
            if (obj != string.Empty)
            {
                MyTPS.ObjectPooler.instance.SpawnFromPool(obj, (up == true) ? transform.position + Vector3.up : transform.position, Quaternion.identity);
            }
            if (GetComponent<SphereCollider>())
            {
                GetComponent<SphereCollider>().enabled = false;
            }
            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }
            GetComponent<MyTPS.DestroyGameObject>().enabled = true;
        }
    }
}
