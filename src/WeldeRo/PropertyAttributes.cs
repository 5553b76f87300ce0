/*
 * Attribute holding a float bound and an inclusive flag for editor code to read; it checks nothing
 * by itself.
 */
using UnityEngine;

namespace WeldeRo
{
    // Custom attribute class that can be applied to primitive data types to have them validated to be
    // greater than a certain value.
    // To use, simply put the following line above a declaration of a primitive data type you wish be
    // validated to be in the Unity Editor, positive etc.
    //////////////  EXAMPLE CODE IN CS FILE  //////////////
    // public class MyCustomTypeTest: MonoBehaviour
    // {
    //     [GreaterThanFloatAttribute(23.7f, false)]   <------------FIELD TO BE ADDED
    //     public float theFloat;
    // }

    public class GreaterThanFloatAttribute : PropertyAttribute
    {
        /// <summary>
        /// The bound, stored exactly as passed.
        /// </summary>
        public float greaterThanFloat;
        /// <summary>
        /// Only stored here; how a value equal to the bound is treated is decided by the code
        /// reading the attribute.
        /// </summary>
        public bool inclusive;

        public GreaterThanFloatAttribute(float greaterThanFloat, bool inclusive)
        {
            this.greaterThanFloat = greaterThanFloat;
            this.inclusive = inclusive;
        }
    }
}
