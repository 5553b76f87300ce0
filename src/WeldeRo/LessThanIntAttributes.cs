/*
 * Attribute holding an integer upper bound and an inclusive flag for editor code to read; it
 * checks nothing by itself.
 */
using UnityEngine;

namespace WeldeRo
{
    // Custom attribute class that can be applied to primitive data types to have them validated to be
    // less than a certain value.
    // To use, simply put the following line above a declaration of a primitive data type you wish be
    // validated to be in the Unity Editor, positive etc.

    //////////////  EXAMPLE CODE IN CS FILE  //////////////
    // public class MyCustomTypeTest: MonoBehaviour
    // {
    //     [LessThanIntAttribute(100, false)]        <------------FIELD TO BE ADDED
    //     public int theInteger;
    // }

    public class LessThanIntAttribute : PropertyAttribute
    {
        /// <summary>
        /// The bound, stored exactly as passed.
        /// </summary>
        public int lessThanInteger;
        /// <summary>
        /// Only stored here; how a value equal to the bound is treated is decided by the code
        /// reading the attribute.
        /// </summary>
        public bool inclusive;

        public LessThanIntAttribute(int lessThanInteger, bool inclusive)
        {
            this.lessThanInteger = lessThanInteger;
            this.inclusive = inclusive;
        }
    }
}
