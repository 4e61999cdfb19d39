/*
 * Tracks the current run's score and coins in static fields, raising _ScoreChanged or _CoinChanged
 * on each change, and keeps the high score for each game mode in PlayerPrefs. At the end of a run,
 * SetFinalCoinTotal adds the collected and bonus coins to the ResourceData balance once per
 * instance.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	public delegate void ScoreChanged();
	public static event ScoreChanged _ScoreChanged;
	public delegate void CoinChanged();
	public static event CoinChanged _CoinChanged;

	public static ScoreManager instance;
	public static float _score;
	public float _highScoreLanes;
	public float _highScoreInvaders;

	/// <summary>
	/// Stays at -1 until a high score is beaten, then holds the score that was beaten.
	/// </summary>
	public static float _previousScore = -1;

	public static int _coins;
	public int _totalCoins;

	bool _finalScoreSet;

	void Awake()
	{
		instance = this;
	}

	// START
	void Start()
	{
		_highScoreLanes = PlayerPrefs.GetFloat("highScoreLanes");
		_highScoreInvaders = PlayerPrefs.GetFloat("highScoreInvaders");
		_totalCoins = ResourceData.control.GetResourceValue();
	}

	// SET FINAL COIN TOTAL
	public static void SetFinalCoinTotal()
	{
		// The flag is stored on the instance, so each ScoreManager credits coins at most once.
		if (!instance._finalScoreSet)
		{
			instance._finalScoreSet = true;
			ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + instance.GetCoinsCollected() + instance.GetBonusCoins());
		}
	}

	// GET FINAL COIN TOTAL
	public static int GetFinalCoinTotal()
	{
		return instance.GetCoinsCollected() + instance.GetBonusCoins();
	}

	// Get Coins Collected
	public int GetCoinsCollected()
	{
		return _coins;
	}

	// Get Bonus Coins
	public int GetBonusCoins()
	{
		// Only _score is cast, and the product then goes through integer division; for example, a
		// score of 500.7 with 10 coins gives 500 * 10 / 250 = 20.
		return (int)_score * _coins / 250;
	}

	// APPLY SCORE
	public static void ApplyScore(float score)
	{
		_score += score;
		if (_ScoreChanged != null)
		{
			_ScoreChanged();
		}
	}

	// APPLY COINS
	public static void ApplyCoins(int coins)
	{
		_coins += coins;
		if (_CoinChanged != null)
		{
			_CoinChanged();
		}
	}

	// SET HIGH SCORE
	public static void SetHighScore()
	{
		// High Score Lanes
		if (GameControl._instance._gameType == GameControl.GameType.Highway)
		{
			if (_score > instance._highScoreLanes)
			{
				PlayerPrefs.SetFloat("highScoreLanes", _score);
				_previousScore = instance._highScoreLanes;
				instance._highScoreLanes = _score;
			}
		}

		// High Score Invaders
		if (GameControl._instance._gameType == GameControl.GameType.Invaders)
		{
			if (_score > instance._highScoreInvaders)
			{
				PlayerPrefs.SetFloat("highScoreInvaders", _score);
				_previousScore = instance._highScoreInvaders;
				instance._highScoreInvaders = _score;
			}
		}
	}

	public static float GetHighScoreLanes()
	{
		// PlayerPrefs returns 0 when the key has never been set.
		return PlayerPrefs.GetFloat("highScoreLanes");
	}

	public static float GetHighScoreInvaders()
	{
		return PlayerPrefs.GetFloat("highScoreInvaders");
	}
}
