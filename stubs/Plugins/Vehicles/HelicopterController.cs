/*
 * Replaces the vehicle asset's helicopter controller (members first; the flying comes with the
 * vehicles work).
 */
using UnityEngine;

public class HelicopterController : MonoBehaviour
{
}
