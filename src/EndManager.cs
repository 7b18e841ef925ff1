using UnityEngine;

/// <summary>
/// Shows the win or the lose object on the end screen, chosen by the "win" flag the level flow
/// stores.
/// </summary>
public class EndManager : MonoBehaviour
{
    public GameObject win;
    public GameObject lose;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so the lose screen is the default.
        if(PlayerPrefs.GetInt("win") == 1)
        {
            win.SetActive(true);
        }
        else
        {
            lose.SetActive(true);
        }
    }
}
