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
        float w = 0;
        float f = Vector3.Angle(transform.forward, cam - transform.position);

        if (f > 130)
        {
            w = 1;
        }
        else
        {
            w = 0;
        }

        weight = Mathf.Lerp(weight, w, Time.deltaTime * 3);
    }

    void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtWeight(weight, 0, weight, 1);
        anim.SetLookAtPosition(cam);
    }
}
