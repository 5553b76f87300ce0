/*
 * A pickup for the player's vehicle: it plays a sound, adds 200 to the vehicle's mHealth, stops
 * its smoke once mHealth is back above a third of health, and then disappears.
 */
using UnityEngine;

public class CarHeal : MonoBehaviour
{
    public AudioClip sound;

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Vehicle"))
        {
            if (other.transform.root.GetComponent<MyTPS.AIVehicle>().vehicleStatus == MyTPS.VehicleStatus.Player)
            {
                AudioManager.inst.ActionSound(sound, 1);
                var aiv = other.transform.root.GetComponent<MyTPS.AIVehicle>();
                aiv.mHealth += 200;
                // Example: with health 900 and mHealth going from 250 to 450, 450 is above 300, so
                // the smoke is switched off.
                if (aiv.smoke && aiv.mHealth > aiv.health / 3)
                {
                    aiv.smoke = false;
                    aiv.smokeParticle.SetActive(false);
                }
                Destroy(gameObject);
            }
        }
    }
}
