/*
 * Counts a bandit as beaten once, when it dies or falls below a height of -6: it raises the
 * mission manager's trig flag and hit count and drops its minimap marker.
 */
using UnityEngine;

public class Bandit : MonoBehaviour
{
    private bool dead;

    private MyTPS.AIManager ai;

    // Update is called once per frame
    private void Update()
    {
        if (transform.position.y < -6)
        {
            OnDead(false);
        }
    }

    private void Start()
    {
        ai = GetComponent<MyTPS.AIManager>();
        GetComponent<MyTPS.StatesManager>().deathEvent += OnDead;
    }

    private void OnDead(bool fromGG)
    {
        // The fall check in Update fires every frame until the component is gone, so this flag
        // keeps the hit from being counted again.
        if (dead)
            return;
        dead = true;
        GetComponent<MyTPS.StatesManager>().deathEvent -= OnDead;
        MyTPS.RepeatMissionManager.inst.trig = true;
        MyTPS.RepeatMissionManager.inst.hits++;
        MyTPS.Minimap.inst.RemoveObject(transform);
        Destroy(this);
    }
}
