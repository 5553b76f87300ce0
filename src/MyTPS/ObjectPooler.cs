/*
 * Prebuilds inactive copies of each configured prefab under poolTransform in Awake, then hands
 * them out by tag. Each pool is a rotating queue. A spawn takes the front object, activates and
 * places it, and puts it back at the end. Once more objects are spawned than the pool size, the
 * oldest one is reused even if it is still in use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



namespace MyTPS
{
    public class ObjectPooler : MonoBehaviour
    {
        public static ObjectPooler instance;
        public Transform poolTransform;
        public List<Pool> pools;
        public Dictionary<string, Queue<GameObject>> poolDictionaty;
        private void Awake()
        {
            instance = this;
            poolDictionaty = new Dictionary<string, Queue<GameObject>>();
            foreach (Pool pool in pools)
            {
                var queue = new Queue<GameObject>();
                for (int i = 0; i < pool.exampleSize; i++)
                {
                    var obj = Instantiate(pool.prefab);
                    obj.transform.parent = poolTransform;
                    obj.SetActive(false);
                    queue.Enqueue(obj);
                }
                // A repeated tag makes Add throw here.
                poolDictionaty.Add(pool.tag, queue);

            }
        }
        public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
        {
            if (!poolDictionaty.ContainsKey(tag)) return null;

            var obj = poolDictionaty[tag].Dequeue();

            if (obj == null) Debug.Log(tag);
            // Clears the stored trail points so a reused object does not keep its previous trail.
            if (obj.GetComponent<TrailRenderer>()) { obj.GetComponent<TrailRenderer>().Clear(); }

            obj.SetActive(true);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            poolDictionaty[tag].Enqueue(obj);
            return obj;
        }
    }
}
