// Stands in for the Unity engine: cameras, renderers, materials, sprites and lights hold their
// values; nothing is drawn. A renderer is visible inside an enabled camera's frustum.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public int cullingMask { get; set; } = -1;
        public float[] layerCullDistances { get; set; } = new float[32];
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public void Render() { }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { }
        public Material(Material source) { mainTextureOffset = source.mainTextureOffset; color = source.color; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        readonly Dictionary<string, Vector4> properties = new Dictionary<string, Vector4>();
        public void SetFloat(string name, float value) { properties[name] = new Vector4(value, 0, 0, 0); }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        Material[] mats = { null };
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        public Material material
        {
            get
            {
                if (mats.Length > 0 && mats[0] != null && !owned) { mats[0] = new Material(mats[0]); owned = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; owned = true; }
        }
        bool owned;
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        // Seen by a camera: inside the frustum of an enabled camera and within its far plane.
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                foreach (Camera cam in Engine.Live<Camera>())
                    if (cam.isActiveAndEnabled && GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), bounds)) return true;
                return false;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class TrailRenderer : Renderer { public void Clear() { } }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Rendering.LightShadowResolution shadowResolution { get; set; }
    }
    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
    public static class QualitySettings
    {
        public static int level { get; internal set; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution { FromQualitySettings = -1 }
    public enum ShadowCastingMode { Off, On }
}
