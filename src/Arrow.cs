/*
 * Bobs a UI element up and down. Each frame it eases toward upRT's local position, then back
 * toward the position recorded in Start, and turns around once it is within one unit on the y
 * axis.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    private RectTransform rt;
    public RectTransform upRT;
    bool up;
    private Vector3 offset = Vector3.zero;
    public float speed = 1;

    void Start()
    {	
    	rt = GetComponent<RectTransform>();
        offset = rt.localPosition;
        up = true;
    }

    void OnEnable()
    {
        // On the first enable OnEnable runs before Start, so offset is still zero and rt is
        // unassigned; the zero check skips the reset in that case.
        if(offset != Vector3.zero)
        {
           rt.localPosition = offset; 
        }
        
        up = true;
    }

    void Update () 
    {
        if (up)
        {
            // Lerp only closes part of the gap each frame and never lands exactly on the target,
            // so the turn uses a one-unit threshold. Unscaled time keeps the arrow moving while
            // timeScale is zero.
            rt.localPosition = Vector3.Lerp(rt.localPosition, upRT.localPosition, Time.unscaledDeltaTime * speed);
            if (upRT.localPosition.y - rt.localPosition.y < 1)
            {
                up = false;
            }
        }
        else
        {
            rt.localPosition = Vector3.Lerp(rt.localPosition, offset, Time.unscaledDeltaTime * speed);
            if (rt.localPosition.y - offset.y < 1)
            {
                up = true;
            }
        }
	}
}
