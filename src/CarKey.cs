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
        var comp = car.GetComponent<CarComponents>();
        comp.block = false;
        foreach (var item in comp.doors)
        {
            item.exit.gameObject.SetActive(true);
        }
        Destroy(gameObject);
    }
}
