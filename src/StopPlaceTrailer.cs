/*
 * A parking spot for a trailer mission. The child TriggerPlaceTrailer zones report through
 * Triggered. Once every zone is covered, the spot either unhooks the trailer the player's vehicle
 * is towing or hooks trailerPoint to the vehicle with a joint. It then clears its minimap marker
 * and the arrow, sets the mission trig flag and destroys itself.
 */
using MyTPS;
using UnityEngine;

public class StopPlaceTrailer : MonoBehaviour
{
    public TriggerPlaceTrailer[] boxCollider;
    public Transform trailerPoint, pointAttach;
    void Awake()
    {
        // Replaces any array set in the inspector with the zones found on this object and its
        // children.
        boxCollider = GetComponentsInChildren<TriggerPlaceTrailer>();
    }
    public void Triggered()
    {
        int triggeredCounter = 0;
        foreach (var item in boxCollider)
        {
            if (item.triggered)
                triggeredCounter++;
        }
        // Triggered is called on both entry and exit, so it acts only on the call where the last
        // zone becomes covered.
        if (triggeredCounter == boxCollider.Length)
        {
            pointAttach = GameManager.instance.player.root.Find("PointAttach");
            // If the player's root has no PointAttach child, nothing happens and the spot stays.
            if (pointAttach == null)
                return;
            // A PointTrailer next to PointAttach means a trailer is hooked, so it is unhooked.
            // Otherwise this spot's own trailerPoint is hooked. With neither, the method returns
            // and the spot stays.
            if (pointAttach.parent.Find("PointTrailer") != null)
            {
                Deattach();
            }
            else if (trailerPoint != null)
            {
                Attach();
            }
            else
                return;
            Minimap.inst.RemoveObject(transform);
            NavigationArrow.inst.RotateOnOff(null, false);

            RepeatMissionManager.inst.trig = true;

            Destroy(gameObject);
        }
    }

    public void Attach()
    {
        // The trailer is parented to the object that holds PointAttach and moved onto it.
        trailerPoint.parent = pointAttach.parent;
        trailerPoint.position = pointAttach.position;
        // TrailerDeath makes the player die when the trailer is destroyed, unless the mission is
        // stopped.
        trailerPoint.gameObject.AddComponent<TrailerDeath>();
        var conf = trailerPoint.gameObject.AddComponent<ConfigurableJoint>();
        conf.axis = Vector3.up;
        conf.xMotion = ConfigurableJointMotion.Locked;
        conf.yMotion = ConfigurableJointMotion.Locked;
        conf.zMotion = ConfigurableJointMotion.Locked;
        // Linear motion is locked, which holds the trailer at the hitch. Rotation about the joint
        // axis, set to up, is limited to -60 to 60 degrees, and the other two axes to 10.
        conf.angularXMotion = ConfigurableJointMotion.Limited;
        conf.angularYMotion = ConfigurableJointMotion.Limited;
        conf.angularZMotion = ConfigurableJointMotion.Limited;
        var limit = new SoftJointLimit();
        limit.limit = -60;
        conf.lowAngularXLimit = limit;
        limit.limit = 60;
        conf.highAngularXLimit = limit;
        limit.limit = 10;
        conf.angularYLimit = limit;
        conf.angularZLimit = limit;
        conf.connectedBody = pointAttach.root.GetComponent<Rigidbody>();
        // Adding a joint also adds the Rigidbody it requires, and that body gets a mass of 400.
        conf.GetComponent<Rigidbody>().mass = 400;
    }
    public void Deattach()
    {
        var tr = pointAttach.parent.Find("PointTrailer");
        // The trailer is unparented and registered as a mission object. Destroy removes the joint
        // at the end of the frame, which frees the trailer from the vehicle.
        tr.parent = null;
        RepeatMissionManager.inst.missionObjects.Add(tr.gameObject);
        Destroy(tr.GetComponent<ConfigurableJoint>());
    }
}
