/*
 * Graphic whose mesh is always cleared, so it renders nothing while still taking part in UI
 * raycasts and catching touches.
 */
using UnityEngine;
using UnityEngine.UI;

// Simple empty graphic to block input from passing through.
// Similar to UnityEngine.UI.MaskableGraphic, but removed the parts we don't need.
namespace CnControls
{
    /// <summary>
    /// Simple empty graphic to block input from passing through.
    /// </summary>
    public class EmptyGraphic : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
