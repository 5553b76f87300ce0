/*
 * One box of a StopPlace zone: it tracks whether the player's car touches it and tells the parent
 * through SendMessage Triggered. A plain box reacts to any car collider except those tagged
 * LeftHandle or RightHandle. A box flagged left or right reacts only to the matching tagged
 * collider. The triggered flag pairs enter with exit, so repeated enters or exits are ignored.
 */
using UnityEngine;

namespace MyTPS
{
    public class TriggerPlace : MonoBehaviour
    {
        public bool triggered;
        public bool left, right;
        public Transform playerCar;

        public void Reset()
        {
            triggered = false;
        }
        private void OnEnable()
        {
            // Only colliders whose root is the player's root count, and that root is read on each
            // enable.
            playerCar = GameManager.instance.player.transform.root;
        }
        private void OnTriggerEnter(Collider other)
        {
            if (other.transform.root == playerCar && !triggered)
            {
                // If both left and right are set, the left branch wins.
                if (!left && !right && !other.CompareTag("RightHandle") && !other.CompareTag("LeftHandle"))
                {
                    triggered = true;
                    transform.parent.SendMessage("Triggered", true);
                }
                else if (left)
                {
                    if (other.CompareTag("LeftHandle"))
                    {
                        triggered = true;
                        transform.parent.SendMessage("Triggered", true);
                    }
                }
                else if (right)
                {
                    if (other.CompareTag("RightHandle"))
                    {
                        triggered = true;
                        transform.parent.SendMessage("Triggered", true);
                    }
                }
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (other.transform.root == playerCar && triggered)
            {
                // Exit uses the same tag rules as enter and clears the flag on the first
                // qualifying collider that leaves.
                if (!left && !right && !other.CompareTag("RightHandle") && !other.CompareTag("LeftHandle"))
                {
                    triggered = false;
                    transform.parent.SendMessage("Triggered", false);
                }
                else if (left)
                {
                    if (other.CompareTag("LeftHandle"))
                    {
                        triggered = false;
                        transform.parent.SendMessage("Triggered", false);
                    }
                }
                else if (right)
                {
                    if (other.CompareTag("RightHandle"))
                    {
                        triggered = false;
                        transform.parent.SendMessage("Triggered", false);
                    }
                }
            }
        }
    }
}
