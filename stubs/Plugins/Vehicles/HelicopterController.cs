/*
 * Replaces the vehicle asset's helicopter controller. While the player flies it (DriveVehicle sets
 * flying), the move stick climbs or sinks (Vertical) and turns it (Horizontal), and the second
 * stick flies it forward, back and sideways (CNMouseY, CNMouseX). Left alone it sinks back to the
 * ground, where it does not move. The pilot sits at sitPoint and gets in and out at exitPoint.
 */
using CnControls;
using UnityEngine;

public class HelicopterController : MonoBehaviour
{
    public Transform sitPoint;
    public Transform exitPoint;
    public float speed = 20;
    public float climbSpeed = 6;
    public float turnSpeed = 60;
    [HideInInspector] public bool flying;

    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        float climb = -1, turn = 0, forward = 0, side = 0;
        if (flying)
        {
            climb = CnInputManager.GetAxis("Vertical");
            turn = CnInputManager.GetAxis("Horizontal");
            forward = CnInputManager.GetAxis("CNMouseY");
            side = CnInputManager.GetAxis("CNMouseX");
        }
        Vector3 p = transform.position;
        if (p.y <= 0)
        {
            transform.position = new Vector3(p.x, 0, p.z);
            climb = Mathf.Max(climb, 0);
            if (climb == 0) turn = forward = side = 0;
        }
        transform.Rotate(0, turn * turnSpeed * Time.fixedDeltaTime, 0);
        Vector3 flat = (transform.forward * forward + transform.right * side) * speed;
        rb.velocity = new Vector3(flat.x, climb * climbSpeed, flat.z);
    }
}
