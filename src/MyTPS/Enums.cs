/*
 * The enums of MyTPS: weapon kinds (cast to int for the animator's "weaponType"), AI and vehicle
 * states, road node modes, pickup kinds and the pools of PoolerForAI.
 */
namespace MyTPS
{
    public enum RotateAxe { X, Y, Z }

    public enum WeaponType { unarmed, melee, pistol, rifle, minigun, flame, rocket }

    public enum AIStates { stay, walk, run, fight, shoot, inCar, onFire, walkAway, mission, taxi }

    public enum AIAgressive { passive, puncher, shooter }

    public enum AICarStatus { Idle, Sit, OutCar, CloseDoor, Pulled, StandUp, Dead }

    public enum AIBikeStatus { Idle, Sit, GettingOff, Pulled, StandUp, Dead }

    public enum AITaxi { ToCar, Idle, OpenDoor, inCar, RollDoor, Sit, OutCar, CloseDoor, Dead }

    public enum CharState { normal, car, empty }

    public enum VehicleStatus { Player, AI, EmptyOn }

    public enum VehicleType { Traffic, Taxi, Cargo }

    public enum WayMove { Left, Right, Center }

    public enum TrafficMode { Go, Stop }

    public enum Items { ammo, armor, health, star, money, save, weapon }

    public enum PoolObjs { humans, vehicles, polices, swats, soldiers, polVeh, swatVeh, soldVeh, arena }
}
