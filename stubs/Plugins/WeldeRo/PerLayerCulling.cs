/*
 * Replaces the WeldeRo per-layer culling asset: the camera it sits on stops drawing each listed
 * layer beyond that layer's distance. The distances are applied to the camera every frame, so a
 * change made by the settings takes effect at once.
 */
using UnityEngine;

namespace WeldeRo
{
    public class PerLayerCulling : MonoBehaviour
    {
        [System.Serializable]
        public class LayerCullInfo
        {
            public string layerName;
            public float cullDistance;
        }

        public LayerCullInfo[] layerCullInfos;

        void LateUpdate()
        {
            Camera cam = GetComponent<Camera>();
            float[] distances = cam.layerCullDistances;
            foreach (LayerCullInfo info in layerCullInfos)
            {
                int layer = LayerMask.NameToLayer(info.layerName);
                if (layer >= 0)
                {
                    distances[layer] = info.cullDistance;
                }
            }
            cam.layerCullDistances = distances;
        }
    }
}
