// Scene 1, the main menu.
using UnityEngine;

namespace Host
{
    public static class MenuScene
    {
        public static void Build()
        {
        }
    }
}
