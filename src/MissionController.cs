/*
 * Runs taxi and cargo side missions through one active mission object at a time. ShowStartMission,
 * given an AI taxi or cargo vehicle, shows either a cooldown timer or a start button, and
 * StartMission activates the mission object for that vehicle type. MissionComplete and
 * MissionFailed end the run, set the shared cooldown timer and hide everything again. The timer
 * counts down in unscaled time and blocks the start button until it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using MyTPS;
using UnityEngine.Analytics;

public class MissionController : MonoBehaviour {

    [HideInInspector]
    public bool missionInProgress;
    public GameObject btnStartMission, btnAction,timerObj;
    private Text timerText;
    private float timer;

    public Sprite taxiS, cargoS;
    public AudioClip hornClip;
    private VehicleType vehicleType;
    public static MissionController inst;

    [Space(10)]
    public GameObject missionTaxi, missionCargo;
    [Space(10)]
    public GameObject stopPlace;
    private GameObject currentMission;
    

	void Awake () {
        inst = this;
        timerText = timerObj.GetComponent<Text>();
        // Starts with every mission object, the stop place and all buttons hidden.
        DisableCurMission(false);
    }

    private void DisableAllMissions () {
        missionTaxi.SetActive(false);
        missionCargo.SetActive(false);
    }

    private void DisableMissionGui () {
        btnStartMission.SetActive(false);
        btnAction.SetActive(false);
        timerObj.SetActive(false);
    }

    /// <summary>
    /// Common teardown: turns the navigation arrow off and sends Deactivate to the running mission
    /// before all mission objects are hidden. It shows a cancel message only when cancel is true
    /// and a mission was running.
    /// </summary>
    private void DisableCurMission (bool cancel) {
        missionInProgress = false;
        if (NavigationArrow.inst)
            NavigationArrow.inst.RotateOnOff(null, false);
        if (currentMission)
        {
            currentMission.SendMessage("Deactivate");
            if (cancel)
                PlayerManager.inst.StopMes(4, "Mission canceled");
        }
            
        DisableAllMissions();
        stopPlace.SetActive(false);
        DisableMissionGui();
        currentMission = null;
    }

    public void ShowStartMission (bool show, AIVehicle vehicle) {

        if (vehicle.vehicleType == VehicleType.Taxi || vehicle.vehicleType == VehicleType.Cargo) {
            // Ignored while a repeat mission is on.
            if ( !RepeatMissionManager.inst.missionOn) {
                if (!missionInProgress) {
                    vehicleType = vehicle.vehicleType;
                    if (timer > 0) {
                        timerObj.SetActive(show);
                        // Shows minutes and zero-padded seconds: a timer of 75.4 gives 1:15, and
                        // 65.3 gives 1:05.
                        timerText.text = ((int)timer / 60) + ":" + ( (timer % 60) < 10 ? "0" + (int)(timer % 60) : ((int)(timer % 60)).ToString());

                    } else {
                        switch (vehicleType) {
                            case VehicleType.Taxi:
                                btnStartMission.GetComponent<Image>().sprite = taxiS;
                                break;
                            case VehicleType.Cargo:
                                btnStartMission.GetComponent<Image>().sprite = cargoS;
                                break;
                        }
                        btnStartMission.SetActive(show);
                        timerObj.SetActive(false);
                    }
                } else {
                    // Hiding the prompt during a running mission cancels it.
                    if (!show) {
                        DisableCurMission(true);
                    }
                }
            }
        } 

    }
    
    public void StartMission () {

        // Refused while any police stars remain.
        if (PoliceManager.inst.stars != 0)
        {
            PlayerManager.inst.TextMessage(4, "Lose your police tail", false);
            return;
        }
        GameManager.instance.OnOffGarage(false);
        missionInProgress = true;
        DisableMissionGui();

        switch (vehicleType) {
            case VehicleType.Taxi:
                Analytics.CustomEvent("taxi_start");
                PlayerManager.inst.TextMessage(4, "Take the passenger", true);
                missionTaxi.SetActive(true);
                currentMission = missionTaxi;
                break;
            case VehicleType.Cargo:
                Analytics.CustomEvent("cargo_start");
                PlayerManager.inst.TextMessage(4, "Take the cargo", true);
                missionCargo.SetActive(true);
                currentMission = missionCargo;
                break;
        }
        
    }

    public void PlayerCarInPlace (Transform playerCar) {
        playerCar.GetComponent<VehicleControl>().ShortBrake();
        btnAction.SetActive(true);
    }
    
    public void PlayerOutOfPlace () {
        btnAction.SetActive(false);
    }

    /// <summary>
    /// Plays the horn and forwards the press to the mission matching the current vehicle type.
    /// </summary>
    public void OnBtnAction () {
        AudioManager.inst.ActionSound(hornClip, 1f);

        switch (vehicleType) {
            case VehicleType.Taxi:
                missionTaxi.SendMessage("OnBtnAction");
                break;
            case VehicleType.Cargo:
                missionCargo.SendMessage("OnBtnAction");
                break;
        }
    }

    public void MissionComplete (float distance) {

        if (missionInProgress) {
            // The message shows half the distance in dollars while TakeMoney gets the whole
            // distance, e.g. a distance of 300 shows 150$ and passes 300. A 20 second cooldown
            // follows, and an ad is shown unless noAD is set.
            PlayerManager.inst.TextMessage(4, "Mission complete " + ((int)(distance/2)).ToString() + "$", true);
            PlayerManager.inst.TakeMoney( (int)(distance));
            timer = 20;
            DisableCurMission(false);
            GameManager.instance.OnOffGarage(true);
            if (!PlayerManager.inst.noAD)
            {
                if (AdsManager.Instance)
                    AdsManager.Instance.ShowAds(Location.MainMenu);
            }
        }
    }

    public void MissionFailed (float time) {

        if (missionInProgress) {
            // time becomes the cooldown; if no mission is running, only the GUI is hidden.
            timer = time;
            DisableCurMission(true);
        }
        else {
            DisableMissionGui();
        }
    }

    void Update () {
        if (timer > 0)
            timer -= Time.unscaledDeltaTime;
        else
            timer = 0;
    }

    /// <summary>
    /// Returns the first hit point straight below pos, or Vector3.zero when the ray hits nothing.
    /// </summary>
    public static Vector3 CheckGround(Vector3 pos)
    {
        RaycastHit raycastHit;

        if (Physics.Raycast(pos, Vector3.down, out raycastHit))
        {
            return raycastHit.point;
        }
        else
        {
            return Vector3.zero;
        }
    }
}
