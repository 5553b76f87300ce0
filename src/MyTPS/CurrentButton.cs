/*
 * Passes the tips flag and this transform to CurrentIcon on the game manager when one exists,
 * otherwise on the main menu manager.
 */
namespace MyTPS
{
    using UnityEngine;

    public class CurrentButton : MonoBehaviour
    {
        public void Current(bool tips)
        {
            if (GameManager.instance)
                GameManager.instance.CurrentIcon(tips, transform);
            else
                MainMenu.MenuManager.inst.CurrentIcon(tips, transform);
        }
    }
}
