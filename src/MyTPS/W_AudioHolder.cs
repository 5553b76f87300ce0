/*
 * Serializable, so the three AudioHolder fields show inline in the Inspector of any script that
 * holds one.
 */
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Container for weapon audio holders.
    /// </summary>
    [System.Serializable]
    public class W_AudioHolder
    {

        // Audio holders
        public AudioHolder firing;

        public AudioHolder reload;

        public AudioHolder empty;

    }

}
