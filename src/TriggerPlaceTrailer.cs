/*
 * One zone of a trailer parking spot, entered by the player's car. A plain zone accepts any
 * collider not tagged as a handle, a left zone only LeftHandle, and a right zone only RightHandle.
 * Entry and exit flip triggered and call the parent StopPlaceTrailer, which acts once every zone
 * is covered.
 */
using MyTPS;
using UnityEngine;

public class TriggerPlaceTrailer : MonoBehaviour
{
    public bool triggered;
    /// <summary>
    /// If both left and right are set, left wins, because it is tested first.
    /// </summary>
    public bool left, right;
    private StopPlaceTrailer spt;
    void Start()
    {
        // The parent is looked up once, and GetComponentInParent also searches this object itself.
        spt = GetComponentInParent<StopPlaceTrailer>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.CompareTag("Vehicle"))
            if (other.transform.root.GetComponent<CarComponents>())
                if (other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
                    if (!triggered)
                    {
                        // Example: a plain zone entered by a collider tagged LeftHandle fails the
                        // first test, and left and right are both false, so nothing changes.
                        if (!left && !right && !other.CompareTag("RightHandle") && !other.CompareTag("LeftHandle"))
                        {
                            triggered = true;
                            spt.Triggered();
                        }
                        else if (left)
                        {
                            if (other.CompareTag("LeftHandle"))
                            {
                                triggered = true;
                                spt.Triggered();
                            }
                        }
                        else if (right)
                        {
                            if (other.CompareTag("RightHandle"))
                            {
                                triggered = true;
                                spt.Triggered();
                            }
                        }
                    }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.CompareTag("Vehicle"))
            if (other.transform.root.GetComponent<CarComponents>())
                if (other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
                    if (triggered)
                    {
                        if (!left && !right && !other.CompareTag("RightHandle") && !other.CompareTag("LeftHandle"))
                        {
                            triggered = false;
                            // Calling Triggered again lets the parent recount; with this zone
                            // cleared, the count falls short of all zones.
                            spt.Triggered();
                        }
                        else if (left)
                        {
                            if (other.CompareTag("LeftHandle"))
                            {
                                triggered = false;
                                spt.Triggered();
                            }
                        }
                        else if (right)
                        {
                            if (other.CompareTag("RightHandle"))
                            {
                                triggered = false;
                                spt.Triggered();
                            }
                        }
                    }
    }
}
