/*
 * On start, spawns pref at this transform and calls InitMission on its AIManager.
 */
using MyTPS;
using UnityEngine;

public class IKExample : MonoBehaviour
{
    public GameObject pref;

    void Start()
    {
        Instantiate(pref, transform.position, transform.rotation).GetComponent<AIManager>().InitMission(false, null, 0, false);
    }
}
