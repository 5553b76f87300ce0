/*
 * Loads a scene by its build index. ScreenFader calls it every frame until the scene changes, and
 * the menus call it once.
 */
using UnityEngine.SceneManagement;

public static class LoadingManager
{
    public static void LoadScene(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
    }
}
