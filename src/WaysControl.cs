/*
 * A junction node: up to four exits, way1 to way4, each a node whose name is a number, and each
 * way's mode (0 = one-way). AIVehicle picks one exit at random that is not the way it came from.
 */
using UnityEngine;

public class WaysControl : MonoBehaviour
{
    public int ways;
    public Transform way1, way2, way3, way4;
    public int way1Mode, way2Mode, way3Mode, way4Mode;
}
