/*
 * Marks an object with the colour its gizmos are drawn in.
 */
using UnityEngine;

public class GizmoObject : MonoBehaviour
{
    public Color gizmoColor = Color.red;
}
