/*
 * Turns the character's head toward where the camera stood at start whenever that point is more
 * than 130 degrees from its forward, roughly behind it, easing the look weight toward 1 or 0 at
 * rate 3 per second; OnAnimatorIK then applies it with no body turn.
 */
using UnityEngine;

public class TitleLooking : MonoBehaviour
{
    private Animator anim;
    private Vector3 cam;
    private float weight;

    void Start()
    {
        anim = GetComponent<Animator>();
        cam = FindObjectOfType<Camera>().transform.position;
    }

    void OnAnimatorMove()
    {
        float targetWeight = 0;
        float angle = Vector3.Angle(transform.forward, cam - transform.position);

        if (angle > 130)
        {
            targetWeight = 1;
        }
        else
        {
            targetWeight = 0;
        }

        weight = Mathf.Lerp(weight, targetWeight, Time.deltaTime * 3);
    }

    void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtWeight(weight, 0, weight, 1);
        anim.SetLookAtPosition(cam);
    }
}
