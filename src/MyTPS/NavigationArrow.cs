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
            this.textMeters = this.meter.GetComponent<Text>();
            inst = this;
        }

        private void Update()
        {
            if (this.rotate)
            {
                this.arrow.rotation = Quaternion.LookRotation(this.target.position - this.arrow.position);

                this.textMeters.text = Vector3.Distance(this.target.position, this.arrow.position).ToString("00") + " m";
            }
        }

        public void RotateOnOff(Transform t, bool on)
        {
            if (on)
            {
                this.rotate = true;
                this.target = t;
                this.arrow.gameObject.SetActive(true);
                this.textMeters.text = string.Empty;
                this.meter.SetActive(true);
            }
            else
            {
                this.rotate = false;
                this.arrow.gameObject.SetActive(false);
                this.meter.SetActive(false);
            }
        }
    }
}
