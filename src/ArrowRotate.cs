/*
 * Spins the arrow around this object's up axis every frame and moves it back and forth between
 * start and end, beginning at start.
 */
using UnityEngine;

public class ArrowRotate : MonoBehaviour
{
    public Transform arrow;
    public Transform start;
    public Transform end;

    public float speedRot;
    public float speedPos;
    private bool change;

    void Start()
    {
        arrow.transform.position = start.position;
    }

    void Update()
    {
        arrow.transform.Rotate(transform.up, Time.deltaTime * speedRot);

        // While change is false the arrow heads to end; each arrival flips the flag so the next
        // frame heads the other way.
        if (change==true)
        {
            arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, start.position, Time.deltaTime * speedPos);

            // MoveTowards never overshoots, so the position lands exactly on the target once it is
            // within one step.
            if (arrow.transform.position == start.position)
            {
                change = !change;
            }
        }
        else
        {
            arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, end.position, Time.deltaTime * speedPos);

            if (arrow.transform.position == end.position)
            {
                change = !change;
            }
        }
    }
}
