/*
 * One door of a car: the door itself, the exit point beside it, whether it is open and on which
 * side it hangs.
 */
using UnityEngine;

[System.Serializable]
public class Door
{
    public Transform door;
    public Transform exit;
    public bool open;
    public bool left;
}
