using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape pauses by setting the time scale to zero and opens the pause menu.
/// </summary>
public class InGameMenuController : MonoBehaviour
{
    [SerializeField] private GameObject inGameMenu;

    void Start()
    {

    }


    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ShowMenu();
        }
    }

    private void ShowMenu()
    {
        Time.timeScale = 0;
        inGameMenu.SetActive(true);
    }

    public void ContinueGame()
    {
        inGameMenu.SetActive(false);
        // Time scale must be restored here, or every scaled timer stays frozen.
        Time.timeScale = 1;
    }

    public void ExitGame()
    {
        // Scene loads do not reset Time.timeScale, so it is restored before leaving the pause.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
}
