/*
 * Flies decorative objects between random points: about every 10 seconds a random entry in objs is
 * launched if it is not already flying, and each flying object moves toward its target every frame
 * and is hidden on arrival. The integer Random.Range makes the first wait a whole 0 to 9 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class ShitInAir : MonoBehaviour
    {
        public List<Transform> points;
        public List<FlyObject> objs;

        private float timer;

        void Start()
        {
            timer = Random.Range(0, 10);
        }

        // Update is called once per frame
        void Update()
        {
            if (timer < 0) // Рандомный запуск объекта
            {
                int n = Random.Range(0, objs.Count);

                if (objs[n].flying == false)
                {
                    StartMove(objs[n]);
                    timer = 10;
                }
                else
                {
                    // A pick that is already flying still resets the timer, so that launch is
                    // simply skipped.
                    timer = 10;
                }
            }
            else
            {
                timer -= Time.deltaTime;
            }

            foreach (FlyObject o in objs) // Создание полета для каждого объекта, который активен
            {
                if (o.flying)
                {
                    // Speed is scaled by 100, so speed 0.5 covers 50 units per second.
                    o.obj.transform.position = Vector3.MoveTowards(o.obj.transform.position, o.point.position, Time.deltaTime * o.speed * 100);
                    if (o.obj.transform.position == o.point.position)
                    {
                        o.flying = false;
                        o.obj.SetActive(false);
                    }
                }
            }
        }

        void StartMove(FlyObject obj) // Метод создания полета
        {
            int ran = Random.Range(0, points.Count);
            obj.obj.transform.position = points[ran].position;
            // The target is 3 or 4 points after the start in list order, wrapping round; e.g. with
            // 6 points and start 4, pos is 7 or 8, giving point 1 or 2.
            int pos = Random.Range(ran + 3, ran + 5); // Точки между которыми будет летать каждый объект
            obj.point = points[pos % points.Count];
            if (obj.rotate)
            {
                obj.obj.transform.LookAt(obj.point);
            }
            obj.flying = true;
            obj.obj.SetActive(true);
        }

        [System.Serializable]
        public class FlyObject
        {
            public GameObject obj;
            public Transform point;
            public float speed;
            public bool rotate;
            public bool flying;
        }
    }
}
