/*
 * Menu actions: load the saved level's scene index (1 when nothing is saved), return to scene 0,
 * or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class MenuManager : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene(Progress.GetLevel());
    }
    public void LoadMenu()
    {
        Debug.Log("loading menu");
        SceneManager.LoadScene(0);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
