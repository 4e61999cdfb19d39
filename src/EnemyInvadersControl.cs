/*
 * Runs the Invaders enemy wave. It scales each enemy's health by level as the enemy is registered,
 * has enemies fire at random on a repeating cycle, speeds up on a speed event, and ends the game
 * as won once no enemies remain. Two coroutines start in Start: one checks every second for
 * survivors until the game is won, and the other loops forever, firing and then waiting
 * _enemyShootInterval.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EnemyInvadersControl : MonoBehaviour
{
    public static EnemyInvadersControl instance;

    public List<EnemyEntity> _spawnedEnemies;
    private List<EnemyEntity> _deadEnemiesList;

    public bool _won;

    public float _movementSpeed = 0.5f;
    public float _moveForwardDistance = 0.25f;

    public float _movementSpeedIncreaseIncrement = 0.025f;

    public float _enemyShootInterval = 3f;
    public float _defaultDifficultyModifier = 0.5f;

    private float _difficultyModifier = 0.5f;
    private float _difficultIncrementModifier = 0.25f;

    public float _shootChance = 0.1f;
    private float _shootChangeIncrement = 0.75f;

    public delegate void GameWon();
    public static event GameWon onGameWonE;

    void OnEnable()
    {
        Entity.onSpeedDestroyedE += IncreaseMovementSpeed;
    }

    void OnDisable()
    {
        Entity.onSpeedDestroyedE -= IncreaseMovementSpeed;
    }

    void Awake()
    {
        instance = this;
        // Uses the private field's starting value of 0.5, not the inspector default, so the
        // default 3 s interval becomes 2.5 s.
        _enemyShootInterval -= _difficultyModifier;
    }

    public void IncreaseMovementSpeed()
    {
        _movementSpeed += _movementSpeedIncreaseIncrement;
    }

    public void AddEnemyToSpawn(EnemyEntity e)
    {
        _difficultyModifier = _defaultDifficultyModifier;
        // Recomputed from the default on each call, so it never compounds. Level 3 gives 0.5 × 3 ×
        // 0.25 = 0.375, turning 100 health into 37.5.
        _difficultyModifier *= (GameControl._instance.gameLevel * _difficultIncrementModifier);
        e._defaultHealth = e._defaultHealth * _difficultyModifier;
        e._currentHealth = e._defaultHealth;
        _spawnedEnemies.Add(e);
    }

    public void CheckRemainingEnemies()
    {
        int count = 0;

        // Counts EnemyEntity components under the Spawner's object, not this class's list;
        // GetComponentsInChildren skips inactive objects by default.
        foreach(EnemyEntity enemy in Spawner.instance._spawnedEnemies.GetComponentsInChildren<EnemyEntity>())
        {
            count++;
        }

        if(count == 0)
        {
            EndGame();
        }
    }

    public void EndGame()
    {
        _won = true;

        GameStateManager.GameState = GameState.Won;

        PerkManager.instance.DeactivatePerks();

        // The level is recorded with the score multiplied by the coins.
        InvadersLevelData.control.AddToLevels(GameControl._instance.gameLevel, ScoreManager._score * ScoreManager._coins);

        if (onGameWonE != null)
        {
            onGameWonE();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ShootEnemies());
        StartCoroutine(ConfirmDeath());
    }

    IEnumerator ConfirmDeath()
    {
        yield return new WaitForSeconds(1f);

        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            CheckRemainingEnemies();
        }

        // Rechecks once a second by restarting itself until a win is set.
        if (!_won)
        {
            StartCoroutine(ConfirmDeath());
        }
    }

    IEnumerator ShootEnemies()
    {
        float shootChance = _shootChance;
        // At level 1 the factor is 0.75, so a 0.1 chance becomes 0.075; level 0 keeps the set
        // chance.
        if(GameControl._instance.gameLevel > 0)
        {
            // Scaled by level × 0.75 from the set chance each cycle, so level 2 multiplies it by 1.5.
            shootChance = _shootChance * (GameControl._instance.gameLevel * _shootChangeIncrement);
        }

        if (GameStateManager.GameState == GameState.Playing)
        {
            foreach (EnemyEntity enemy in Spawner.instance._spawnedEnemies.GetComponentsInChildren<EnemyEntity>())
            {
                float _random = Random.Range(0f, 1f);
                if (_random <= shootChance)
                {
                    enemy.ShootWeapon();
                    // Each enemy that fires adds a 0.1 s pause, so the cycle lengthens with the
                    // number of shooters.
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        yield return new WaitForSeconds(_enemyShootInterval);
        StartCoroutine(ShootEnemies());
    }

    public void ContinueGame()
    {
        GameControl.RestartGame();
    }
}
