/*
 * Replaces the vehicle asset's bike controller (members first; the driving comes with the vehicles
 * work).
 */
using UnityEngine;

public class BikeControl : MonoBehaviour
{
}
