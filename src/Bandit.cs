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
        this.ai = base.GetComponent<MyTPS.AIManager>();
        base.GetComponent<MyTPS.StatesManager>().deathEvent += (this.OnDead);
    }

    private void OnDead(bool f)
    {
        if (this.dead)
            return;
        this.dead = true;
        base.GetComponent<MyTPS.StatesManager>().deathEvent -= (this.OnDead);
        MyTPS.RepeatMissionManager.inst.trig = true;
        MyTPS.RepeatMissionManager.inst.hits++;
        MyTPS.Minimap.inst.RemoveObject(base.transform);
        Destroy(this);
    }
}
