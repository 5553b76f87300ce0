/*
 * The game's enums that the scripts outside MyTPS read: the store the build targets, the places an
 * interstitial is shown, the ad networks in the order AdsManager rotates them, the repeat missions
 * (None first, so a mission's sprite is its value less one) and the axes of Rotate.
 */
public enum Market { GooglePlay, Amazon, AppStore, NONE }

public enum Location { MainMenu, Garage, Loading, Pause, Death, InGame }

public enum Ads { AdColony, Chartboost, UnityAds }

public enum RepeatMissions { None, CarPoints, CarTheftOnPoint, CarTheftUnderway, ShootingRange, KillingBandits, RPG, Sniper, HeliPoints, Trailer, Carmageddon, BattleHelic, Tanks }

public enum Rotation { x, y, z }
