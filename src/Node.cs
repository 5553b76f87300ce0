/*
 * A road waypoint under CreateAI.paths. Traffic follows nextNode links one way and previousNode
 * links the other; widthDistance is the lane's half width, nodeState the direction this node
 * belongs to ("NextPoint" or "PreviousPoint"), mode "TwoWay" or "OneWay", and trafficMode the
 * signal that a car coming the other way stops at.
 */
using MyTPS;
using UnityEngine;

public class Node : MonoBehaviour
{
    public string mode = "OneWay";
    public Transform nextNode;
    public Transform previousNode;
    public float widthDistance = 2;
    public string nodeState = "NextPoint";
    public TrafficMode trafficMode = TrafficMode.Go;
}
