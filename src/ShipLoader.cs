/*
 * Runs the pre-race countdown, firing onCountdownE with each number and then "GO", and switches
 * the game state to Playing at the end.
 */
using UnityEngine;

public class ShipLoader : MonoBehaviour
{
	public delegate void CountdownHandler(string countdown);
	public static event CountdownHandler onCountdownE;

	private float currCountdownValue;

	public AudioClip _countdownNumber;
	public AudioClip _countdownGo;

	public FriendlyEntity _entity;

	public float _countdownTime = 3;

	void Awake()
	{
		if (GameStateManager.GameState == GameState.Intro)
		{
			GameControl._instance.FindGameShip();
		}
	}

	void Start()
	{
		StartCoroutine(StartCountdown(_countdownTime));
	}

	public System.Collections.IEnumerator StartCountdown(float countdownValue)
	{
		currCountdownValue = countdownValue;

		// Counts down by one each second, so 3 shows 3, 2 and 1 before GO, and 2.5 would show 2.5,
		// 1.5 and 0.5.
		while (currCountdownValue > 0)
		{
			if (onCountdownE != null)
				onCountdownE(currCountdownValue.ToString());

			AudioManager.PlayClip(_countdownNumber);
			yield return new WaitForSeconds(1.0f);
			currCountdownValue--;
		}

		if (onCountdownE != null)
			onCountdownE("GO");

		AudioManager.PlayClip(_countdownGo);
		GameStateManager.GameState = GameState.Playing;
	}
}
