/*
 * Flashes a blood overlay at full opacity and fades it at 3 alpha per second of scaled time, about
 * 0.3 s. When alpha drops below 0.1 it is set to 0. Calling Blood again starts a second
 * overlapping fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class BloodScreen : MonoBehaviour
    {
        public CanvasGroup gridBlood;

        public void Blood()
        {
            StartCoroutine(BloodIE());
        }

        IEnumerator BloodIE()
        {
            gridBlood.alpha = 1;

            while(gridBlood.alpha >= 0.1f)
            {
                gridBlood.alpha -= Time.deltaTime * 3.0f;

                yield return null;
            }
            gridBlood.alpha = 0;
        }
    }
}
