/*
 * A single shared arrow. While rotate is on, it turns each frame to face target and shows the
 * distance to it in meters. RotateOnOff either switches it on with a new target or hides it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MyTPS
{

    public class NavigationArrow : MonoBehaviour
    {
        public static NavigationArrow inst;

        public Transform arrow;
        public Transform target;
        public GameObject meter;
        public bool rotate;
        private Text textMeters;

        private void Awake()
        {
            textMeters = meter.GetComponent<Text>();
            // inst is assigned in Awake, so other scripts can use it from their Start.
            inst = this;
        }

        private void Update()
        {
            if (rotate)
            {
                arrow.rotation = Quaternion.LookRotation(target.position - arrow.position);

                // The "00" format rounds to whole meters with at least two digits: 7.4 shows 07 m
                // and 123.6 shows 124 m.
                textMeters.text = Vector3.Distance(target.position, arrow.position).ToString("00") + " m";
            }
        }

        /// <summary>
        /// When on is false, t is not read and target keeps its last value.
        /// </summary>
        public void RotateOnOff(Transform t, bool on)
        {
            if (on)
            {
                rotate = true;
                target = t;
                arrow.gameObject.SetActive(true);
                // The text stays empty until the next Update fills it in.
                textMeters.text = string.Empty;
                meter.SetActive(true);
            }
            else
            {
                rotate = false;
                arrow.gameObject.SetActive(false);
                meter.SetActive(false);
            }
        }
    }
}
