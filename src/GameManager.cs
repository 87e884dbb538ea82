/*
 * Runs rounds: it spawns playerAmount tanks on random map tiles and waits for Player.PlayerDeath.
 * After a delay it awards a point, refreshes the score texts, clears the board and spawns again.
 * The flow runs EndRound, then IEStartNextRound, then CleanUpBoard, then StartRound, chained
 * through coroutines. The players list collects every spawned tank so that CleanUpBoard can
 * destroy them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class GameManager : Singelton<GameManager>
{
    [Header("Settings")]
    [SerializeField] private int playerAmount = 2;
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private float waitUntilNextRound = 4f;
    //Player ui elements
    [SerializeField] private TMP_Text player1ScoreText;
    [SerializeField] private TMP_Text player2ScoreText;

    private List<GameObject> players = new List<GameObject>();

    private int player1Score;
    private int player2Score;
    void Start()
    {
        StartRound();
    }


    void Update()
    {

    }

    private void StartRound()
    {
        for (int i = 0; i < playerAmount; i++)
        {
            Transform playerSpawn = MapManager.Instance.GetRandomTileSpawn();
            var newPlayer = Instantiate(playerPrefab, playerSpawn.position, Quaternion.identity);
            players.Add(newPlayer);
            // Player numbers start at 1, matching the PlayerType values Player1 = 1 and Player2 =
            // 2.
            newPlayer.GetComponent<Player>().SetPlayerInfo(i + 1);
        }
    }

    private void EndRound(Player.PlayerType playerId)
    {
        StartCoroutine(IEStartNextRound(playerId));
    }

    IEnumerator CleanUpBoard()
    {
        // Slows the game to a fifth of normal speed; WaitForSeconds counts scaled time, so the
        // half-second wait lasts about 2.5 real seconds.
        Time.timeScale = .2f;
        yield return new WaitForSeconds(.5f);
        foreach (var player in players)
        {
            Destroy(player);
        }

        // Restored before StartRound so the new round runs at normal speed.
        Time.timeScale = 1;
        StartRound();
    }

    IEnumerator IEStartNextRound(Player.PlayerType playerId)
    {
        yield return new WaitForSeconds(waitUntilNextRound);

        // The point goes to the player whose tank still stands, not to the dead one passed by PlayerDeath.
        if(playerId == Player.PlayerType.Player1)
        {
            player2Score++;
        }
        else
        {
            player1Score++;
        }

        UpdateUiElements();

        StartCoroutine(CleanUpBoard());
    }

    private void UpdateUiElements()
    {
        player1ScoreText.text = player1Score.ToString();
        player2ScoreText.text = player2Score.ToString();
    }

    private void OnEnable()
    {
        Player.PlayerDeath += EndRound;
    }

    private void OnDisable()
    {
        Player.PlayerDeath -= EndRound;
    }
}
