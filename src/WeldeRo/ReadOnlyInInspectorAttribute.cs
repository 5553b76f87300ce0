/*
 * Marker attribute with no fields; any read-only display must come from editor code that checks
 * for it, since the attribute itself changes nothing about the field or its value.
 */
using UnityEngine;

namespace WeldeRo
{
    // Custom attribute class that can be applied to publically declared members to
    // have them visibly are read only in the editor. No undo support.
    // To do so, simply put the following line above a declaration of a member you wish be
    // readonly in the editor
    // EXAMPLE: [ReadOnlyInInspector] public float myFloat = 10f;
    public class ReadOnlyInInspectorAttribute : PropertyAttribute
    {
        public ReadOnlyInInspectorAttribute()
        {
            // Nothing needs to go here, this is just a flag type to tell the editor script
            // which data members are to be Read Only in inspector
        }

    }
}
