/*
 * Holds the current game state globally, starting at PreMenu before first use.
 */
using UnityEngine;

public static class GameStateManager
{
    public static GameState GameState
    {
        get;
        set;
    }

    static GameStateManager()
    {
        GameState = GameState.PreMenu;
    }

}
