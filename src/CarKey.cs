/*
 * A key pickup for an object whose root is tagged GG. It plays its clip, clears the linked car's
 * block flag, enables every door's exit object and destroys itself.
 */
using UnityEngine;

public class CarKey : MonoBehaviour
{
    public Transform car;

    public AudioClip clip;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.transform.root.CompareTag("GG"))
            return;
        AudioManager.inst.InstSource(clip, transform.position);
        var carComponents = car.GetComponent<CarComponents>();
        carComponents.block = false;
        foreach (var door in carComponents.doors)
        {
            door.exit.gameObject.SetActive(true);
        }
        Destroy(gameObject);
    }
}
