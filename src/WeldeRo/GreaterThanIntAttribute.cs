/*
 * Attribute holding an integer bound and an inclusive flag for editor code to read; it does no
 * checking of its own.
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
    //     [GreaterThanIntAttribute(100, false)]     <------------FIELD TO BE ADDED
    //     public int theInteger;
    // }

    public class GreaterThanIntAttribute : PropertyAttribute
    {
        /// <summary>
        /// The bound, stored exactly as passed.
        /// </summary>
        public int greaterThanInteger;
        /// <summary>
        /// Only stored here; how a value equal to the bound is treated is decided by the code
        /// reading the attribute.
        /// </summary>
        public bool inclusive;

        public GreaterThanIntAttribute(int greaterThanInteger, bool inclusive)
        {
            this.greaterThanInteger = greaterThanInteger;
            this.inclusive = inclusive;
        }
    }
}
