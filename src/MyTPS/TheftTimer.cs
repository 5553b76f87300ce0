/*
 * Sells a stolen vehicle at a garage and then runs a cooldown. SellCar starts one sequence at a
 * time. The sequence reports a score, calls MinusStar with the current star count and fades to
 * black. It then calls MissionFailed(0), calls FastOut on the DriveVehicle and teleports the
 * player. Finally it pays 1500, pools the vehicle and saves. Timer keeps triggerGate off for 180
 * seconds while Update counts down and shows the time.
 */
using MyTPS.Missions;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class TheftTimer : MonoBehaviour
    {
        public Animator door;
        public GameObject boxGate, triggerGate, canvas;
        public Transform playerPos;
        public Text textTimer;
        public float timer;
        bool timerOn, sell;
        public void SellCar(bool car, GameObject carObj)
        {
            // sell blocks a second sale until the sequence clears it, 1.2 seconds later.
            if (!sell)
                StartCoroutine(SellCarIE(car, carObj));
        }
        IEnumerator SellCarIE(bool car, GameObject carObj)
        {
            if (SocialInstance.Instance)
            {
                // KMs counts sales on this device and is sent as the leaderboard score.
                int kms = PlayerPrefs.GetInt("KMs", 0);
                kms++;
                SocialInstance.Instance.ReportScore("LEADERBOARD_ID_PLACEHOLDER", kms);
                PlayerPrefs.SetInt("KMs", kms);
                SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            }
            sell = true;
            PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);
            PlayerManager.inst.BlackPanel(true);
            MissionController.inst.MissionFailed(0);
            yield return new WaitForSeconds(1);
            FindObjectOfType<DriveVehicle>().FastOut();
            GameManager.instance.TeleportPlayer(playerPos);
            PlayerManager.inst.TakeMoney(1500);
            // Timer runs to its first yield, then triggerGate is turned off in the same frame, so
            // the gate stays off for the whole countdown.
            StartCoroutine(Timer());
            DoorDown();
            triggerGate.SetActive(false);
            carObj.GetComponent<DestroyGameObject>().Pooling();
            PlayerManager.inst.Save(true);
            yield return new WaitForSeconds(0.2f);
            sell = false;
            PlayerManager.inst.BlackPanel(false);
        }

        IEnumerator Timer()
        {
            canvas.SetActive(true);
            timerOn = true;
            timer = 180f;
            // Update, not this loop, lowers timer; the loop only waits for the value to reach
            // zero.
            while (timer > 0)
            {
                yield return null;
            }
            timerOn = false;
            yield return new WaitForSeconds(0.01f);
            triggerGate.SetActive(true);
            timer = 0;
            canvas.SetActive(false);
        }
        void Update()
        {
            if (timerOn)
            {
                timer -= Time.deltaTime;
                // Same minutes:seconds format: 180 shows 3:00 and 9.5 shows 0:09.
                textTimer.text = ((int)timer / 60).ToString() + ":" + (((timer % 60) < 10) ? "0" + ((int)(timer % 60)).ToString() : ((int)(timer % 60)).ToString());
            }
        }
        public void DoorUp()
        {
            door.SetBool("up", true);
            boxGate.SetActive(false);
        }
        public void DoorDown()
        {
            door.SetBool("up", false);
            boxGate.SetActive(true);
        }
    }
}
