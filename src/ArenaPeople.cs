using UnityEngine;

public class ArenaPeople : MonoBehaviour
{
    private int currentPoint;
    public System.Collections.Generic.List<Transform> points = new System.Collections.Generic.List<Transform>();

    private MyTPS.AIManager ai;

    private void Start()
    {
        this.ai = base.GetComponent<MyTPS.AIManager>();
        this.ai.states.inp.moveAmount = UnityEngine.Random.Range(1f, 1.2f);
    }

    private void OnEnable()
    {
        base.GetComponent<MyTPS.StatesManager>().deathEvent += (this.OnDead);
    }

    private void OnDisable()
    {
        base.GetComponent<MyTPS.StatesManager>().deathEvent -= (this.OnDead);
    }

    private void OnDead(bool fromGG)
    {
        this.currentPoint = 0;
        this.points.Clear();
        if (fromGG)
        {
            MyTPS.RepeatMissionManager.inst.timer++;
            MyTPS.RepeatMissionManager.inst.counter++;
        }
    }

    private void OnPoint()
    {
        this.points.Clear();
        this.points.AddRange(MyTPS.RepeatMissionManager.inst.GetArenaPoints());
        this.currentPoint = 0;
    }

    private void Update()
    {
        if (this.points.Count == 0)
            return;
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
