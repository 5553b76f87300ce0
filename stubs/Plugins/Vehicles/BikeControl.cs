/*
 * Replaces the vehicle asset's bike controller. A bike is driven as a car is, from the same inputs
 * and with the same outputs to AIVehicle; the prefab gives it its own speeds and wheelbase.
 */
public class BikeControl : VehicleControl
{
}
