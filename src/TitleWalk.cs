/*
 * Every time seconds, 60 by default, snaps the object back to its starting position, undoing any
 * movement since.
 */
using UnityEngine;

public class TitleWalk : MonoBehaviour
{
    public float time = 60;

    private Vector3 offset;
    private float t;

    void Start()
    {
        offset = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (t > time)
        {
            t = 0;
            transform.position = offset;
        }
        t += Time.deltaTime;
    }
}
