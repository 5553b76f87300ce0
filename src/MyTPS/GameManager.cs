/*
 * Holds the shared state for driving and for getting in and out of vehicles, and drives the
 * vehicle dashboards and the map markers. UI callbacks write raw input and the in-vehicle flags
 * into static fields, which other code can read without a reference. A shared cooldown, counted
 * down each frame in Update, drops repeated enter or exit requests. Update refreshes the car
 * tachometer and gear readout and the helicopter altitude only while those panels are active. It
 * reads components that TakeTargetVehicle and TakeHeliCont must hand over before the panels are
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CnControls;

namespace MyTPS
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake and cleared in OnDestroy, so it is null before the first Awake and
        /// after this object is destroyed.
        /// </summary>
        public static GameManager instance;     // экземпляр класса GameManager, к которому можно обратиться из любого места
        [Header("AI Controller")]
        public VehicleCamera vehicleCamera; // ссылка на камеру
        public CameraHandler playerCamera;  // ссылка на камеру игрока
        public int currentVehicles, currentHumans;      // существующая сейчас машина
        public int maxVehicles = 8;    // Макс. кол-во единиц техники, которые можно спавнить
        public int maxHumans = 8;   // Макс. кол-во людей, которые можно спавнить
        [HideInInspector]
        public Transform player;
        [Header("Drive Control")]    // Заголовок в инспекторе
        [Space(10)]
        public GameObject getInVehicle, getInHelic, getInTank;
        /// <summary>
        /// Static, so these values are shared by every instance and keep their last value after
        /// this object is destroyed.
        /// </summary>
        public static float accelFwd, accelBack, steerAmount;     // Отклонение функциональных клавиш
        public static bool shift, brake, driving, helicFlying, tank;
        /// <summary>
        /// Cooldown in seconds shared by all vehicle kinds; GetInOut ignores every request while it
        /// is above zero.
        /// </summary>
        private float drivingTimer;
        [Header("Game UI")]    // Заголовок в инспекторе
        [Space(10)]
        public GameObject TPS_UI;               // Важные и большие элементы UI
        public GameObject Car_UI, Heli_UI, Tank_UI;
        public GameObject BorderMap, HealthBar, Stars;
        public SimpleJoystick jsk, jskFire;
        public GameObject helpPanel;
        public RectTransform tipsTarget, itemsTarget;
        public Image tachometerNeedle;          // Обозначение упрощено (tach...)
        /// <summary>
        /// Overwritten on the first TachometerTick, so the starting value is only seen if no tick
        /// has run yet.
        /// </summary>
        private float needleAngle = -150f;       // Угол поворота стрелки тахометра
        public Text speedText, gearText;        // Текст, содержащий данные о значениях об-мин. и сост. КПП в UI авто
        private int gear;                       // Переключатель значения КПП
        private AIVehicle AIVehicleComponent;
        public Slider heightSlider;     // Слайдер высоты вертолета
        public Text heightText;         // Высота вертолета
        public GameObject outHeli, outVeh, outTank;     // Кнопки выхода из транспорта: для вертолета, машин и танка
        private HelicopterController heliCont;          // Подтягивается из префаба вертолета

        public GameObject stopPanel;
        public GameObject[] saves;
        public GameObject[] savePoints;         // Точки сейвов инвентаря
        public Transform[] garages;  // Точки гаражей
        public MissionTimer[] missions;           // Таймер миссии
        public GameObject[] points;     // Ссылки на точки доставки посылок, при их обнаружении запускается UnityEvent

        [HideInInspector]
        public bool canCheckObstcl = true;      // Дает знать, можно ли проверять препятствия игроку спереди

        /// <summary>
        /// Input handlers store the raw value with no clamping or validation.
        /// </summary>
        public void VehicleAccelForward(float amount)       // Вперед
        {
            accelFwd = amount;
        }
        public void VehicleAccelBack(float amount)          // Назад
        {
            accelBack = amount;
        }
        public void VehicleSteer(float amount)              // Руль
        {
            steerAmount = amount;
        }
        public void VehicleHandBrake(bool HBrakeing)        // Ручной тормоз
        {
            brake = HBrakeing;
        }
        public void VehicleShift(bool Shifting)             // Переключение передачи
        {
            shift = Shifting;
        }
        /// <summary>
        /// Even values enter and odd values leave: 0/1 car with a 3 s cooldown, 2/3 helicopter and
        /// 4/5 tank with 1 s. Any other value does nothing. Because one timer serves all kinds,
        /// entering a car at t=0 makes an exit request at t=2 be silently dropped; only at t=3 is
        /// it accepted.
        /// </summary>
        public void GetInOut(int value)
        {
            switch (value)
            {
                case 0: // Save into vehicle
                    if (drivingTimer <= 0f)
                    {
                        driving = true;
                        drivingTimer = 3f;
                    }
                    break;
                case 1: // Save out vehicle
                    if (drivingTimer <= 0f)
                    {
                        driving = false;
                        drivingTimer = 3f;
                    }
                    break;
                case 2:// Save into helic
                    if (drivingTimer <= 0f)
                    {
                        helicFlying = true;
                        drivingTimer = 1f;
                    }
                    break;
                case 3: // Save out helic
                    if (drivingTimer <= 0f)
                    {
                        helicFlying = false;
                        drivingTimer = 1f;
                    }
                    break;
                case 4:// Save into tank
                    if (drivingTimer <= 0f)
                    {
                        tank = true;
                        drivingTimer = 1f;
                    }
                    break;
                case 5: // Save out tank
                    if (drivingTimer <= 0f)
                    {
                        tank = false;
                        drivingTimer = 1f;
                    }
                    break;
            }
        }
        void OnDestroy()
        {
            instance = null;
        }
        void Awake()
        {
            // Awake runs before any Start, so other scripts can use instance from their own Start.
            instance = this;    // При старте сцены наш экземпляр прописывается в GameManager

            // The scene must contain an object tagged "GG". If none exists, the call returns null
            // and .transform throws.
            player = GameObject.FindGameObjectWithTag("GG").transform;

            // Both components must sit on this same GameObject; Settings is initialised before
            // PoliceManager.
            GetComponent<Settings>().Init();
            GetComponent<PoliceManager>().Init();
        }
        void Update()
        {
            // MoveTowards stops at zero and never overshoots. A 3 s cooldown at 60 fps drops by
            // about 0.0167 per frame.
            drivingTimer = Mathf.MoveTowards(drivingTimer, 0f, Time.deltaTime);

            // activeInHierarchy means the ticks stop once OffGUI hides the panels or a parent is
            // disabled.
            if (Car_UI.activeInHierarchy)
                TachometerTick();
            if (Heli_UI.activeInHierarchy)
                HeliHeightTick();
        }
        public void TakeTargetVehicle()     // Взять компонент в цели авто
        {
            // The camera's target must carry an AIVehicle before Car_UI is shown, because
            // TachometerTick reads this field every frame.
            AIVehicleComponent = vehicleCamera.target.GetComponent<AIVehicle>();
        }
        void TachometerTick()           // Расчет и отображение данных тахометра и КПП
        {
            gear = AIVehicleComponent.currentGear;                                 // Отображение передач
            speedText.text = ((int)AIVehicleComponent.vehicleSpeed).ToString();   // Скорость в единицах измерения vehicleSpeed

            // RPM maps linearly to angle. For example, 0 rpm gives -175, 5300 rpm gives 90, and
            // 6000 rpm gives 125, which the clamp then cuts to 90.
            needleAngle = AIVehicleComponent.motorRPM / 20f - 175f; // вычисление угла стрелки тахометра
            // The resulting range is -180 to 90, so the needle stops moving above 5300 rpm. The
            // sign is flipped below because UI z-rotation turns counter-clockwise.
            needleAngle = Mathf.Clamp(needleAngle, -170f - 10f, 95f - 5f);    // стабилизирует макс. и мин. величину угла
            tachometerNeedle.rectTransform.rotation = Quaternion.Euler(0, 0, -needleAngle); // перевод стрелки в нужный угол

            // In automatic mode a speed of 1 or less always shows N, whatever the gear. For
            // example, gear 2 at speed 0.5 shows N, and gear 0 at speed 5 shows R.
            if (AIVehicleComponent.automaticGear)   // Отображаем данные КПП
            {
                if (gear > 0 && AIVehicleComponent.vehicleSpeed > 1f)
                {
                    gearText.color = Color.green;
                    gearText.text = gear.ToString();
                }
                else if (AIVehicleComponent.vehicleSpeed > 1f)
                {
                    gearText.color = Color.red;
                    gearText.text = "R";
                }
                else
                {
                    gearText.color = Color.white;
                    gearText.text = "N";
                }
            }
            else
            {
                // In manual mode the neutralGear flag wins. Otherwise any nonzero gear is printed
                // as its number, and gear 0 is shown as R.
                if (AIVehicleComponent.neutralGear)
                {
                    gearText.color = Color.white;
                    gearText.text = "N";
                }
                else if (AIVehicleComponent.currentGear != 0)
                {
                    gearText.color = Color.green;
                    gearText.text = gear.ToString();
                }
                else
                {
                    gearText.color = Color.red;
                    gearText.text = "R";
                }
            }
        }

        /// <summary>
        /// Must be called before Heli_UI is shown, since HeliHeightTick reads this controller every
        /// frame.
        /// </summary>
        public void TakeHeliCont(HelicopterController cont)     // Взять компонент в цели вертолета
        {
            heliCont = cont;
        }
        void HeliHeightTick()       // Отображение данных высоты вертолета
        {
            // Altitude is measured 7 units below the helicopter's y. For example, y=27.8 gives a
            // slider value of 20.8 and the text "20", because the cast truncates toward zero;
            // y=6.5 gives -0.5 and "0".
            float height = heliCont.transform.position.y - 7f;
            heightSlider.value = height;
            heightText.text = ((int)height).ToString();
        }
        /// <summary>
        /// Hides the on-foot interface, all three dashboards and the get-in prompts together.
        /// </summary>
        public void OffGUI()
        {
            TPS_UI.SetActive(false);        // Отключаем кнопки управления, область самоубийства и здоровья
            Car_UI.SetActive(false);        // Отключаем приборную панель авто
            Heli_UI.SetActive(false);        // ... вертолета
            Tank_UI.SetActive(false);        // ... танка
            BorderMap.SetActive(false);     // и подсветку макрокарты
            HealthBar.SetActive(false);     // и полоску здоровья
            Stars.SetActive(false);         // Уровень розыска

            getInTank.SetActive(false);
            getInVehicle.SetActive(false);  // отключение уведомлений внизу экрана
            getInHelic.SetActive(false);  // отключение уведомлений внизу экрана
        }
        /// <summary>
        /// Restores only the on-foot set; vehicle dashboards and get-in prompts stay hidden.
        /// </summary>
        public void ReInit()
        {
            TPS_UI.SetActive(true);         // Включаем обратно на месте
            BorderMap.SetActive(true);
            HealthBar.SetActive(true);
            Stars.SetActive(true);
            // Calls PointerUpWithoutEvent on both joysticks, so neither stays in a state from
            // before the interface was hidden.
            jsk.PointerUpWithoutEvent();
            jskFire.PointerUpWithoutEvent();
        }
        /// <summary>
        /// GameObject.Find matches by name among active objects only and returns null when nothing
        /// matches. Setting LookAngle to the point's yaw makes the camera face the same heading as
        /// the point.
        /// </summary>
        public void TeleportPlayer(string point)        // Телепортирование игрока на default точку
        {
            GameObject savePoint = GameObject.Find(point);
            player.position = savePoint.transform.position;
            player.rotation = savePoint.transform.rotation;
            playerCamera.transform.position = savePoint.transform.position;
            playerCamera.transform.rotation = savePoint.transform.rotation;
            playerCamera.LookAngle = savePoint.transform.eulerAngles.y;
        }
        /// <summary>
        /// saveID indexes savePoints directly; a value outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void TeleportPlayer(int saveID)        // Телепортирование игрока на default точку
        {
            player.position = savePoints[saveID].transform.position;
            player.rotation = savePoints[saveID].transform.rotation;
            playerCamera.transform.position = savePoints[saveID].transform.position;
            playerCamera.transform.rotation = savePoints[saveID].transform.rotation;
            playerCamera.LookAngle = savePoints[saveID].transform.eulerAngles.y;
        }
        /// <summary>
        /// All three overloads apply the same position, rotation and camera yaw; they differ only
        /// in how the point is found.
        /// </summary>
        public void TeleportPlayer(Transform point)        // Телепортирование игрока на default точку
        {
            player.position = point.position;
            player.rotation = point.rotation;
            playerCamera.transform.position = point.position;
            playerCamera.transform.rotation = point.rotation;
            playerCamera.LookAngle = point.eulerAngles.y;
        }
        /// <summary>
        /// Each save's minimap marker is removed before the object is deactivated.
        /// </summary>
        public void OffSaves()      // Отключить МИНИ карту в сохранках
        {
            foreach (GameObject save in saves)
            {
                MyTPS.Minimap.inst.RemoveObject(save.transform);
                save.SetActive(false);
            }
        }
        /// <summary>
        /// The same mission and id are passed to every MissionTimer, with no filtering here.
        /// </summary>
        public void OnMissions(RepeatMissions mission, int id)      // Включить миссию
        {
            foreach (MissionTimer timer in missions)
                timer.OnMission(mission, id);
    }
        /// <summary>
        /// For each timer, removes its mission's marker and calls InitTrig, then hides the mission
        /// object and its canvas. Every mission object must carry a Mission component, or
        /// GetComponent returns null and the call throws.
        /// </summary>
        public void OffMissions()   // Выключить МИНИ карту и таймер в мис.сайтах
        {
            foreach (MissionTimer timer in missions)
            {
                Minimap.inst.RemoveObject(timer.mission.transform);
                timer.mission.GetComponent<MyTPS.Mission>().InitTrig();
                timer.mission.SetActive(false);
                timer.canvas.SetActive(false);
            }
        }
        /// <summary>
        /// true adds every garage to the minimap with icon argument 4, and false removes them all.
        /// </summary>
        public void OnOffGarage(bool on)
        {
            foreach (Transform g in garages)
            {
                if (on)
                    Minimap.inst.AddObject(g, 4);
                else
                    Minimap.inst.RemoveObject(g);
            }
        }
        /// <summary>
        /// Follows the same steps as OffMissions for the delivery points, which also each need a
        /// Mission component.
        /// </summary>
        public void OffPoints()     // Удаляет отметку с новой точки для взятия посылки и подготавливает миссию для следующего запуска toEvent
        {
            foreach (GameObject p in points)
            {
                MyTPS.Minimap.inst.RemoveObject(p.transform);
                p.GetComponent<MyTPS.Mission>().InitTrig();
                p.SetActive(false);
            }
        }
        public void StartHelpPanel()    // Запустить HelpPanel
        {
            StartCoroutine(HelpPanel());
        }
        /// <summary>
        /// WaitForSeconds uses scaled time, so the panel never appears while Time.timeScale is 0.
        /// Each StartHelpPanel call starts another independent coroutine.
        /// </summary>
        public IEnumerator HelpPanel()
        {
            yield return new WaitForSeconds(2f);
            helpPanel.SetActive(true);
        }
        /// <summary>
        /// After reparenting, zero offsets make the rect's edges coincide with its anchors.
        /// localScale is reset because setting transform.parent keeps world scale and so alters the
        /// local scale.
        /// </summary>
        public void CurrentIcon(bool tips, Transform tr)   // Новый миссионный таргет на той же точке объекта tr
        {
            if (tips)
            {
                tipsTarget.transform.parent = tr;
                tipsTarget.offsetMax = Vector2.zero;
                tipsTarget.offsetMin = Vector2.zero;
                tipsTarget.localScale = Vector3.one;
            }
            else
            {
                itemsTarget.transform.parent = tr;
                itemsTarget.offsetMax = Vector2.zero;
                itemsTarget.offsetMin = Vector2.zero;
                itemsTarget.localScale = Vector3.one;
            }
        }
    }
}
