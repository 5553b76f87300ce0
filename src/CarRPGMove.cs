/*
 * Shows the car as an enemy minimap icon while enabled; when destroyed, it counts once toward the
 * repeat mission, scoring a hit unless OnPoint caused the destruction.
 */
using UnityEngine;
using MyTPS;
public class CarRPGMove : MonoBehaviour
{
    bool point, dead;

    void OnEnable()
    {
        Minimap.inst.AddObject(transform, 0);
    }

    void OnDestroy()
    {
        if (dead == false)
        {
            dead = true;
            RepeatMissionManager.inst.trig = true;
            if (point == false) {
                RepeatMissionManager.inst.hits++;
            }
            RepeatMissionManager.inst.counter++;
            Minimap.inst.RemoveObject(transform);
        }
    }

    public void OnPoint () {
        point = true;
        Destroy(gameObject);
    }
}
