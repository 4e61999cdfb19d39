/*
 * Declares two enums: a left/right Direction and the GameState values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum Direction { Left, Right };
public enum GameState { PreMenu, Menu, Intro, Playing, Dead, Won, Shop, Tutorial };
