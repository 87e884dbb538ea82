/*
 * Drives the start menu: it hides all panels and shows the title after a delay. Once StartGame
 * opens both player panels, it polls each frame for each player's fire key as a ready signal. A
 * ready player's text and controls image turn to that player's ready color. When both flags are
 * set, the scene named Test loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuUIController : Singelton<MenuUIController>
{
    [SerializeField] private float waitUntilShowTitle = 3f;
    //UI Containers
    [SerializeField] private GameObject titleContainer;
    [SerializeField] private GameObject player1Container;
    [SerializeField] private GameObject player2Container;

    [Header("Player Settings")]
    //Player 1 settings
    [SerializeField] private TMP_Text player1Text;
    [SerializeField] private Image player1Controlls;
    [SerializeField] private Color player1ReadyColor;

    [Space(20)]
    //Player 2 settings
    [SerializeField] private TMP_Text player2Text;
    [SerializeField] private Image player2Controlls;
    [SerializeField] private Color player2ReadyColor;

    //Game settings
    private bool gameHasStarted, player1Ready, player2Ready;


    void Start()
    {
        HideAllUiElements();
        StartCoroutine(ShowTitle());
    }

    void Update()
    {
        // Ready keys are ignored until StartGame has run, so pressing F or Return on the title
        // screen marks no one ready.
        if (gameHasStarted)
        {
            CheckIfPlayerReady();
        }

        // The flags can be set in either order and are never cleared, so the scene loads on the
        // first frame both are true.
        if(player1Ready && player2Ready)
        {
            SceneManager.LoadScene("Test");
        }
    }

    private void HideAllUiElements()
    {
        titleContainer.gameObject.SetActive(false);
        player1Container.gameObject.SetActive(false);
        player2Container.gameObject.SetActive(false);
    }

    IEnumerator ShowTitle()
    {
        yield return new WaitForSeconds(waitUntilShowTitle);
        titleContainer.gameObject.SetActive(true);
    }

    public void StartGame()
    {
        gameHasStarted = true;
        player1Container.gameObject.SetActive(true);
        player2Container.gameObject.SetActive(true);
    }

    private void CheckIfPlayerReady()
    {
        // F and Return match the fire keys that PlayerShoot gives to player 1 and player 2.
        if (Input.GetKeyDown(KeyCode.F))
        {
            player1Text.color = player1ReadyColor;
            player1Controlls.color = player1ReadyColor;
            player1Ready = true;
        }

        if(Input.GetKeyDown(KeyCode.Return))
        {
            player2Text.color = player2ReadyColor;
            player2Controlls.color = player2ReadyColor;
            player2Ready = true;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
