/*
 * Drives the in-game panels from game events, subscribing in OnEnable and unsubscribing in
 * OnDisable. It shows the play, dead, win or pause panels through their static instances. The
 * panel is chosen from GameStateManager's current state, checked once on wake and again on each
 * game-state event. Countdown text from the ship loader is flashed for 0.8 seconds by a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UI : MonoBehaviour
{
    public Text _countdownTimer;

    private void Awake ()
    {
        UIVisibility ();
    }

    private void OnEnable()
    {
        EnemyInvadersControl.onGameWonE += OnGameWon;
        GameControl.onGameWonE += OnGameWon;
        GameControl.onGameStateE += UIVisibility;
        ShipLoader.onCountdownE += StartCountdown;
        GameControl.onGamePaused += PauseGame;
    }

    private void OnDisable()
    {
        EnemyInvadersControl.onGameWonE -= OnGameWon;
        GameControl.onGameWonE -= OnGameWon;
        GameControl.onGameStateE -= UIVisibility;
        ShipLoader.onCountdownE -= StartCountdown;
        GameControl.onGamePaused -= PauseGame;
    }

    private void StartCountdown(string value)
    {
        // Each value starts its own coroutine. If values arrive less than 0.8 s apart, an earlier
        // coroutine can hide the text while a newer value is showing.
        StartCoroutine (DisplayCountdown(value));
    }

    private void OnGameWon()
    {
        UIWonGUI.instance.Show ();
    }

    private IEnumerator DisplayCountdown(string value)
    {
        _countdownTimer.text = value;
        _countdownTimer.gameObject.SetActive (true);

        yield return new WaitForSeconds (0.8f);

        _countdownTimer.gameObject.SetActive (false);
    }

    /// <summary>
    /// States other than Intro, Playing and Dead leave the panels as they are.
    /// </summary>
    void UIVisibility()
    {
        if (GameStateManager.GameState == GameState.Intro)
        {
            UIIntro ();
        }
        if (GameStateManager.GameState == GameState.Playing)
        {
            UIGame ();
        }
        if (GameStateManager.GameState == GameState.Dead)
        {
            UIDead ();
        }
    }
    
    void UIIntro()
    {
        UIPlayGUI.instance.Show ();
    }

    void UIGame()
    {
        UIPlayGUI.instance.Show ();
    }

    void UIDead()
    {
        UIPlayGUI.instance.Hide ();
        UIDeadGUI.instance.Show ();
    }

    private void PauseGame()
    {
        UIPause.instance.Show ();
    }
}
