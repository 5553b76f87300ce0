/*
 * Makes a UI element pulse between scale 1 and about 1.15. An optional spark sweeps diagonally
 * from (-point, -point) up to point, waits two seconds and restarts. Animation begins one
 * end-of-frame after Start, and it uses unscaled time so it keeps running while the game is
 * paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonScale : MonoBehaviour
{
    private RectTransform rt;
    public RectTransform spark;
    public float point = 50;
    private Vector3 loc = new Vector3(1, 1, 0);
    public float speedScale;
    public float speedSpark;
    private bool down;
    private bool init;
    private float sparkWait;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        if (spark)
        {
            spark.localPosition = new Vector3(-point, -point, 0);
        }
        down = false;
        init = false;
        // Wait sets init at the end of the first frame, so Update does nothing until layout has
        // had a frame.
        StartCoroutine(Wait());
    }

    void Update()
    {
        if (!init) { return; }
        float t = Time.unscaledDeltaTime;
        // Caps the step at 0.017 s so one long frame cannot push the scale or spark far past its
        // limits.
        if(t > 0.017f)
        {
            t = 0.017f;
        }

        // The direction only flips after crossing a bound, so the scale overshoots slightly below
        // 1 and above 1.15.
        if (rt.localScale.x < 1)
        {
            down = false;
        }

        if (rt.localScale.x > 1.15)
        {
            down = true;
        }
        
        if(!down)
        {
           rt.localScale += Vector3.one * t * speedScale;
        }
        else
        {
            rt.localScale -= Vector3.one * t * speedScale;
        }

        if(spark)
        {
            if(spark.localPosition.x < point)
            {
                spark.localPosition += loc * t * speedSpark;
            }
            else
            {
                // The pause uses unclamped unscaled time, so it lasts a real two seconds whatever
                // the frame rate.
                if(sparkWait < 2)
                {
                    sparkWait += Time.unscaledDeltaTime;
                }
                else
                {
                    sparkWait = 0;
                    spark.localPosition = new Vector3(-point, -point, 0);
                }
            }
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        init = true;
    }
} 
