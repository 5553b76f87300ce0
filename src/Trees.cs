/*
 * When a Vehicle-tagged collider enters the trigger, plays the leaf sound, lets rbGreen fall and
 * destroys it after 2 seconds, gives the tree a Rigidbody, disables its capsule collider and
 * enables DestroyGameObject; Start removes any Rigidbody beforehand.
 */
using UnityEngine;

public class Trees : MonoBehaviour
{
    public Rigidbody rbGreen;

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
            AudioManager.inst.InstSource(AudioManager.inst.leafs, transform.position);
            rbGreen.isKinematic = false;
            gameObject.AddComponent<Rigidbody>();
            Destroy(rbGreen.gameObject, 2);
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<MyTPS.DestroyGameObject>().enabled = true;
        }
    }
}
