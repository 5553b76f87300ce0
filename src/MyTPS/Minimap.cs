/*
 * Draws a top-down minimap: every frame it turns the map with the camera yaw, keeps a map camera
 * above the player and moves one icon per tracked transform. Police and other objects sit in two
 * pairs of parallel lists, where index i of a tracked list matches index i of its icon list, so
 * every add and remove changes both at the same index. Other scripts reach it through the static
 * inst set in Awake, so Awake has to run before anything registers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class Minimap : MonoBehaviour {

        public static Minimap inst;
        public Transform playerIndicatorTransform;
        public Transform player;
        public RectTransform map;
        public Transform cam;
        public Transform mapCam;
        public GameObject radiusIcon,enemyIcon, missionIcon,saveIcon,repeatMisIcon,carIcon,atmIcon,tankIcon,repMisPref;//for desaign. determines objects. 
        public Sprite[] repMisSprts;
        public List<Transform> police;//need for drawing circles around the police. 
        private List<Transform> policeRadius;
        public List<Transform> objs;//need for drawing icons mission or enemy
        private List<Transform> objsIcons;
        /// <summary>
        /// Parent for every spawned icon; a static copy of this component's transform.
        /// </summary>
        private static Transform tr;

        public void Awake()
        {
            police = new List<Transform>();
            objs = new List<Transform>();
            policeRadius = new List<Transform>();
            objsIcons = new List<Transform>();
            tr = transform;
            inst = this;
        }

        /// <summary>
        /// Adds a police transform and its radius circle at the same index.
        /// </summary>
        public void AddPolice(Transform pol)
        {
            police.Add(pol);
            GameObject icon = Instantiate(radiusIcon, tr);
            policeRadius.Add(icon.transform);
        }
        /// <summary>
        /// Looks up the index before removing, so the matching circle goes too; the circle may
        /// already be destroyed, hence the Unity null check before Destroy.
        /// </summary>
        public void RemovePolice(Transform pol)
        {
            if (pol != null && police.Contains(pol))
            {
                int index = police.IndexOf(pol);
                police.Remove(pol);
                if (policeRadius[index])
                {
                    Destroy(policeRadius[index].gameObject);
                }

                policeRadius.RemoveAt(index);
            }
        }

        /// <summary>
        /// Registers a tracked transform once and ignores a duplicate transform; id picks the
        /// prefab: 0 enemy, 1 mission, 2 save, 3 repeat mission, 4 car, 5 ATM, 6 tank.
        /// </summary>
        public void AddObject(Transform obj, int id)
        {
            if (objs.Contains(obj))
                return;
            objs.Add(obj);
            GameObject icon = null;
            switch (id)
            {
                case 0:
                    icon = Instantiate(enemyIcon, tr);
                    break;
                case 1:
                    icon = Instantiate(missionIcon, tr);
                    break;
                case 2:
                    icon = Instantiate(saveIcon, tr);
                    break;
                case 3:
                    icon = Instantiate(repeatMisIcon, tr);
                    break;
                case 4:
                    icon = Instantiate(carIcon, tr);
                    break;
                case 5:
                    icon = Instantiate(atmIcon, tr);
                    break;
                 case 6:
                    icon = Instantiate(tankIcon, tr);
                    break;
            }
            if ( icon != null)
                objsIcons.Add(icon.transform);
        }
        /// <summary>
        /// Works like AddObject but always uses repMisPref and sets its child sprite from
        /// repMisSprts[id].
        /// </summary>
        public void AddMisObject(Transform obj, int id)
        {
            if (objs.Contains(obj))
                return;
            objs.Add(obj);
            GameObject icon = Instantiate(repMisPref, tr);
            icon.GetComponentInChildren<SpriteRenderer>().sprite = repMisSprts[id];
            if (icon != null)
                objsIcons.Add(icon.transform);
        }
        public void RemoveObject(Transform obj)
        {
            if (obj != null && objs.Contains(obj))
            {
                int index = objs.IndexOf(obj);
                objs.Remove(obj);
                if (objsIcons[index])
                {
                    Destroy(objsIcons[index].gameObject);
                }
                objsIcons.RemoveAt(index);
            }
        }

        /// <summary>
        /// Clears only the object icons; police circles stay.
        /// </summary>
        public void RemoveAll()
        {
            objs.Clear();
            foreach(Transform icon in objsIcons)
            {
                Destroy(icon.gameObject);
            }
            objsIcons.Clear();
        }

        void Update()
        {
            // The map turns with the camera yaw, so up on the minimap follows the view direction.
            map.eulerAngles = new Vector3(0, 0, cam.eulerAngles.y);
            playerIndicatorTransform.position = new Vector3(player.position.x, -80, player.position.z);
            playerIndicatorTransform.rotation = Quaternion.Euler(90, player.eulerAngles.y, 0);
            // The map camera stays 40 units above the player's ground position; the indicator is
            // kept at y -80 and near icons at y -90.
            mapCam.position = new Vector3(player.position.x, 40, player.position.z);
            if (policeRadius.Count != 0)
            {
                for (int i = 0; i < policeRadius.Count; i++)
                {
                    policeRadius[i].position = new Vector3(police[i].position.x, -90, police[i].position.z);
                }
            }
            if (objs.Count != 0)
            {
                for (int i = 0; i < objs.Count; i++)
                {
                    // 2116 is 46 squared: objects within 46 units show at their true spot, and
                    // farther ones are pinned on a 46-unit ring around the indicator in their
                    // direction, e.g. an object 100 units east appears 46 units east of the
                    // indicator.
                    if ((objs[i].position - player.position).sqrMagnitude < 2116)
                    {
                        objsIcons[i].position = new Vector3(objs[i].position.x, -90, objs[i].position.z);
                        objsIcons[i].rotation = Quaternion.Euler(90, cam.eulerAngles.y, 0);
                    }
                    else
                    {
                        Vector3 direction = (objs[i].position - player.position).normalized;//arrow update
                        Vector3 pos = playerIndicatorTransform.position + 46 * direction;
                        // Pinned icons take the indicator's height (-80) rather than -90.
                        pos.y = playerIndicatorTransform.position.y;
                        objsIcons[i].position = pos;
                        objsIcons[i].rotation = Quaternion.Euler(90, cam.eulerAngles.y, 0);
                    }
                }
            }

        }

        /// <summary>
        /// high enlarges the indicator and icons to 15 and places every icon once at its true
        /// position, facing north; false restores scale 3.6 and leaves positioning to Update.
        /// </summary>
        public void ForBigMap(bool high)
        {
            if (high)
            {
                playerIndicatorTransform.localScale = new Vector3(15f, 15f, 1.2f);
                for (int i = 0; i < objsIcons.Count; i++)
                {
                    objsIcons[i].position = new Vector3(objs[i].position.x, -90, objs[i].position.z);
                    objsIcons[i].rotation = Quaternion.Euler(90, 0, 0);
                    objsIcons[i].localScale = new Vector3(15f, 15f, 1.2f);
                }
            }
            else
            {
                playerIndicatorTransform.localScale = new Vector3(3.6f, 3.6f, 1.2f);
                for (int i = 0; i < objsIcons.Count; i++)
                {
                    objsIcons[i].localScale = new Vector3(3.6f, 3.6f, 1.2f);
                }
            }
        }
    }
}
