/*
 * Scrolls each non-Environment object toward negative x on every physics step while the game is
 * Playing, and handles its removal effects. InstantiateEffect spawns the particle effect and
 * returns the object to the pool. Without an effect, only Collectables are returned.
 * InstantiateForcefieldEffect spawns the effect but leaves the object active.
 */
using UnityEngine;

public class SpawnedObject : MonoBehaviour
{
    public enum ObjectType
    {
        Enemy,
        ForceField,
        Environment,
        Collectable,
        InstaDeath,
        Portal,
        Boss,
    }


    public float _scoreModifier;

    public float _damageCaused = 5;
    public float _minimumLevelUntilSpawn = 1;
    public int _coinModifier = 1;

    public ObjectType _ObjectType;

    public GameObject _particleEffect;

    public float _movementSpeed;

    private float _hitCount;

    public GameObject _portalEffect;

    public bool _largeObj;

    private void FixedUpdate()
    {
        if (GameStateManager.GameState == GameState.Playing && _ObjectType != ObjectType.Environment)
        {
            MoveObjectOnXAxis();
        }
    }

    private void MoveObjectOnXAxis()
    {
            // At speed 2 with a 0.02 step, the object moves 0.04 units left.
            transform.position -= new Vector3(Time.deltaTime * _movementSpeed, 0, 0);
    }

    public void InstantiateEffect()
    {
        if (_particleEffect)
        {
            // The effect is created with Instantiate, not the pool, at identity rotation.
            GameObject efxObject = Instantiate(_particleEffect, transform.position, Quaternion.identity);
            
            ObjectPoolManager.Unspawn(gameObject);

        }
        else if (_ObjectType == ObjectType.Collectable)
        {
            ObjectPoolManager.Unspawn(gameObject);

        }
    }

    public void InstantiateForcefieldEffect()
    {
        if (_particleEffect)
        {
            GameObject efxObject = Instantiate(_particleEffect, transform.position, Quaternion.identity);
        }
    }

    
}
