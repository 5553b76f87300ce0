/*
 * Gives the renderer its own copy of the shared material so that, in the editor and at runtime,
 * _Center and _Radius can be set from this object's position and x scale before each render
 * without changing other users of that material; the copy is destroyed with the component.
 */
using UnityEngine;

namespace CoverShooter
{
    [RequireComponent(typeof(Renderer))]
    [ExecuteInEditMode]
    public class ExplosionPreview : MonoBehaviour
    {
        private Renderer _renderer;
        private Material _material;

        private void Awake()
        {
            _renderer = GetComponent<Renderer>();
            _material = Instantiate(_renderer.sharedMaterial);
            _renderer.material = _material;
        }

        private void OnDestroy()
        {
            DestroyImmediate(_material);
        }

        private void OnRenderObject()
        {
            if (_material != null)
            {
                _material.SetVector("_Center", transform.position);
                _material.SetFloat("_Radius", transform.localScale.x);
            }
        }
    }
}
