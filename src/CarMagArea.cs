/*
 * Edit-mode tool that builds a grid of copies of pointStart, parented to this object, when create
 * is ticked, and removes them when clear is ticked. Each flag resets itself after one Update, so
 * it works like a button.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CarMagArea : MonoBehaviour
{
    public GameObject pointStart;
    /// <summary>
    /// Keeps the copies so a later rebuild or clear can destroy them. Being private, Unity does not
    /// serialize it.
    /// </summary>
    List<GameObject> points;
    public int length;
    public int weigth;
    public float range = 5;
    public bool create;
    public bool clear;

    void Update()
    {
        if (create)
        {
            if (points == null)
            {
                points = new List<GameObject>();
            }
            else
            {
                // A rebuild first destroys the previous copies.
                foreach (GameObject p in points)
                {
                    DestroyImmediate(p);
                }
                points.Clear();
            }

            float xx = pointStart.transform.position.x;
            float zz = pointStart.transform.position.z;

            // Only the first row starts one step past pointStart. Example with length 2, weigth 3,
            // range 5 and pointStart at x 0, z 0: row z 0 gets x 5, 10, 15 and row z 5 gets x 0,
            // 5, 10.
            xx += range;
            create = false;

            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < weigth; j++)
                {
                    points.Add(Instantiate(pointStart,
                    new Vector3(xx, pointStart.transform.position.y, zz),
                    Quaternion.identity, transform));
                    xx += range;
                }
                zz += range;
                xx = pointStart.transform.position.x;
            }
        }

        if (clear)
        {
            clear = false;
            if (points != null)
            {
                foreach (GameObject p in points)
                {
                    DestroyImmediate(p);
                }
                points.Clear();
            }
        }
    }
}
