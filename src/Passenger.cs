/*
 * Watches a taxi passenger. If it dies or its AI state becomes run, the mission fails with 30, and
 * the component unsubscribes and destroys itself so the failure is reported once. Disabling the
 * object also removes it.
 */
using UnityEngine;
using MyTPS;

public class Passenger : MonoBehaviour
{
    AIManager aim;
    void OnDisable()
    {
        GetComponent<StatesManager>().deathEvent -= Death;
        Destroy(this);
    }
    void OnEnable()
    {
        GetComponent<StatesManager>().deathEvent += Death;
        aim = GetComponent<AIManager>();
    }
    void Death(bool fromGG)
    {
        MissionController.inst.MissionFailed(30);
        GetComponent<StatesManager>().deathEvent -= Death;
        Destroy(this);
    }
    private void Update()
    {
        if (aim.aiState == AIStates.run)
        {
            MissionController.inst.MissionFailed(30);
            GetComponent<StatesManager>().deathEvent -= Death;
            Destroy(this);
        }
    }
}
