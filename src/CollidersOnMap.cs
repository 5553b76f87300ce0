/*
 * Keeps the colliders of map objects switched off until the driving player stands inside the
 * rectangular XZ footprint of their area, then turns them on and off again once the player leaves.
 * Start gathers every collider under each area's objects, disables them and builds the footprint
 * from the area object's position and scale. Update either watches the single enabled area for an
 * exit or scans for an area to enter, and anyEnable keeps only one area switched on at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollidersOnMap : MonoBehaviour
{
    public List<AreaMap> areas;

    private Transform pl;

    private bool anyEnable;

    private void Start()
    {
        // The player transform is cached once, so a DriveVehicle must exist in the scene at Start.
        pl = FindObjectOfType<MyTPS.DriveVehicle>().transform;

        foreach (AreaMap a in areas)
        {
            Vector3 p = a.area.transform.position;
            Vector3 s = a.area.transform.localScale;
            a.colliders = new List<Collider>();

            foreach (GameObject g in a.objectsOnMap)
            {
                a.colliders.AddRange(g.GetComponentsInChildren<Collider>());
            }

            foreach (Collider c in a.colliders)
            {
                c.enabled = false;
            }

            // The area's scale is taken as its full width centred on its position, e.g. x 100 with
            // scale 40 gives maxX 120 and minX 80.
            a.planeCoord = new AreaMap.Plane(p.x + s.x / 2f, p.x - s.x / 2f, p.z + s.z / 2f, p.z - s.z / 2f);
        }
    }

    private void Update()
    {
        if (anyEnable)
        {
            foreach (AreaMap a in areas)
            {
                if (a.areaEnable == true)
                {
                    // The player is still inside, so this area stays on.
                    if (pl.position.x >= a.planeCoord.minX && pl.position.x <= a.planeCoord.maxX && pl.position.z >= a.planeCoord.minZ && pl.position.z <= a.planeCoord.maxZ)
                    {
                        continue;
                    }

                    // Walks backwards so removing a destroyed collider does not shift the indices
                    // still to be visited.
                    for (int i = a.colliders.Count - 1; i >= 0; i--)
                    {
                        if (a.colliders[i] == null)
                        {
                            a.colliders.Remove(a.colliders[i]);
                            continue;
                        }

                        a.colliders[i].enabled = false;
                    }

                    a.areaEnable = false;
                    anyEnable = false;
                }
            }
        }
        else
        {
            foreach (AreaMap a in areas)
            {
                if (pl.position.x >= a.planeCoord.minX && pl.position.x <= a.planeCoord.maxX && pl.position.z >= a.planeCoord.minZ && pl.position.z <= a.planeCoord.maxZ)
                {
                    for (int i = a.colliders.Count - 1; i >= 0; i--)
                    {
                        if (a.colliders[i] == null)
                        {
                            a.colliders.Remove(a.colliders[i]);
                            continue;
                        }

                        a.colliders[i].enabled = true;
                    }

                    a.areaEnable = true;
                    anyEnable = true;

                    // Stops at the first matching area, so overlapping areas are never enabled
                    // together.
                    return;
                }
            }
        }
    }

    [System.Serializable]
    public class AreaMap
    {
        public GameObject area;
        public List<GameObject> objectsOnMap;
        [HideInInspector]
        public List<Collider> colliders;
        [HideInInspector]
        public Plane planeCoord;
        [HideInInspector]
        public bool areaEnable;

        public struct Plane
        {
            public float maxX;
            public float minX;
            public float maxZ;
            public float minZ;

            public Plane(float maxX, float minX, float maxZ, float minZ)
            {
                this.maxX = maxX;
                this.minX = minX;
                this.maxZ = maxZ;
                this.minZ = minZ;
            }
        }
    }
}
