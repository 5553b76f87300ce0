/*
 * Marker attribute with no data; its presence on a member is the only thing it tells whatever
 * editor code looks for it.
 */
using UnityEngine;

namespace WeldeRo
{
    // Custom attribute class that can be applied to hide publically declared members from
    // appearing in Unity's Editor inspector. To hide a public member, add the following line above
    // the member declaration: [InvisibleInInspector]
    public class InvisibleInInspectorAttribute : PropertyAttribute
    {
        public InvisibleInInspectorAttribute()
        {

        }

    }
}
