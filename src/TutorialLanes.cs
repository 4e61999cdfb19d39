/*
 * On wake, sets the game type to Highway and the game state to Tutorial.
 */
using UnityEngine;


public class TutorialLanes : MonoBehaviour
{
    private void Awake()
    {
        GameControl._instance._gameType = GameControl.GameType.Highway;
        GameStateManager.GameState = GameState.Tutorial;
    }
}
