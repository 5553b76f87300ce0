/*
 * Walks an AI character along a route of arena points. Update steers toward the current point,
 * moves to the next one once within one unit, and refills the route from RepeatMissionManager when
 * it runs out. Death empties the route and, when fromGG is set, adds one to two of the mission
 * manager's counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaPeople : MonoBehaviour
{
    private int currentPoint;
    public List<Transform> points = new List<Transform>();

    private MyTPS.AIManager ai;

    private void Start()
    {
        ai = GetComponent<MyTPS.AIManager>();
        // Each character gets its own random move amount between 1 and 1.2.
        ai.states.inp.moveAmount = Random.Range(1f, 1.2f);
    }

    private void OnEnable()
    {
        GetComponent<MyTPS.StatesManager>().deathEvent += OnDead;
    }

    private void OnDisable()
    {
        GetComponent<MyTPS.StatesManager>().deathEvent -= OnDead;
    }

    private void OnDead(bool fromGG)
    {
        currentPoint = 0;
        points.Clear();
        if (fromGG)
        {
            MyTPS.RepeatMissionManager.inst.timer++;
            MyTPS.RepeatMissionManager.inst.counter++;
        }
    }

    private void OnPoint()
    {
        points.Clear();
        points.AddRange(MyTPS.RepeatMissionManager.inst.GetArenaPoints());
        currentPoint = 0;
    }

    private void Update()
    {
        // With an empty route, as after death, the character gets no new direction until the list
        // is filled again.
        if (points.Count == 0)
            return;
        // sqrMagnitude above 1 means farther than one unit, because 1 squared is 1, so no square
        // root is needed.
        if ((transform.position - points[currentPoint].position).sqrMagnitude > 1)
        {
            transform.LookAt(points[currentPoint]);
            ai.states.inp.moveDirection = transform.forward;
        }
        else
        {
            currentPoint++;
            if (currentPoint >= points.Count)
            {
                OnPoint();
            }
        }
    }

}
