/*
 * Moves each listed object under this transform while leaving an empty placeholder at the object's
 * old parent, position and rotation. Every LateUpdate copies each placeholder's world pose back
 * onto its object, so objects follow their original parent's motion while sitting under the new
 * parent. AddObject does the same for objects added at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeParent : MonoBehaviour
{
    public List<TransformObject> objects;
    private List<TransformObject> mObjects = new List<TransformObject>();
    private Transform newParent;

    void Awake()
    {
        newParent = transform;
    }

    void Start()
    {
        foreach (TransformObject t in objects)
        {
            GameObject g = new GameObject();
            g.name = t.obj.name + " Here";
            // The placeholder takes the old parent first, so it keeps moving with that parent
            // after the object leaves it.
            g.transform.parent = t.obj.transform.parent;
            g.transform.position = t.obj.transform.position;
            g.transform.rotation = t.obj.transform.rotation;
            t.copyObj = g;

            t.obj.transform.parent = newParent;
        }

        // mObjects holds both the inspector entries and runtime additions, and LateUpdate iterates
        // it. Any entry whose object or placeholder was destroyed makes that loop throw.
        mObjects.AddRange(objects);
    }

    public void AddObject(GameObject go)
    {
        GameObject g = new GameObject();
        g.name = go.name + " Copy";
        g.transform.parent = go.transform.parent;
        g.transform.position = go.transform.position;
        g.transform.rotation = go.transform.rotation;

        TransformObject t = new TransformObject {obj = go, copyObj = g};
        t.obj.transform.parent = newParent;
        mObjects.Add(t);
    }

    void LateUpdate()
    {
        foreach (TransformObject t in mObjects)
        {
            t.obj.transform.position = t.copyObj.transform.position;
            t.obj.transform.rotation = t.copyObj.transform.rotation;
        }
    }

    /// <summary>
    /// copyObj is hidden in the inspector because Start or AddObject creates it.
    /// </summary>
    [System.Serializable]
    public class TransformObject
    {
        public GameObject obj;
        [HideInInspector]
        public GameObject copyObj;
    }
}
