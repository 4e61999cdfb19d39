/*
 * A pickup that applies its effect to the ship or weapon that collects it, plays a sound and
 * returns itself to the pool. BeginMovement can pull it toward a transform each frame. Removal
 * runs as a coroutine that, in Invaders, waits two seconds before stopping movement, spawning the
 * collected effect and unspawning.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public enum CollectableType { Score, Health, StandardAmmo, SpecialAmmo, Shield }
    public CollectableType _collectableType;

    public AudioClip _collectedClip;
    public GameObject _collectedEffect;

    private Transform _target;
    private bool _movementEngaged = false;

    public int _value = 1;
    public float _chanceOfSpawning = 1f;

    private float _movementSpeed = 1f;

    private int GetCollectableValue()
    {
        return _value;
    }

    void Awake()
    {
        gameObject.layer = LayerManager.LayerConsumable();
    }

    /// <summary>
    /// Each type uses one argument: ammo types need weapon, Health and Shield need entity, and
    /// Score needs neither. _value is the amount in every case.
    /// </summary>
    public void Collect(FriendlyEntity entity, Weapon weapon)
    {
        if (_collectableType == CollectableType.Score)
        {
            ScoreManager.ApplyCoins(GetCollectableValue());
        }

        if(_collectableType == CollectableType.StandardAmmo || _collectableType == CollectableType.SpecialAmmo)
        {
            weapon._IncreaseAmmo(_value);
        }

        if (_collectableType == CollectableType.Health)
        {
            entity.RestoreHealth(_value);
        }

        if (_collectableType == CollectableType.Shield)
        {
            entity.RestoreShield(_value);
        }

        AudioManager.PlayClip(_collectedClip);
        RemoveCollectable();
    }

    /// <summary>
    /// Plays the same sound and removal as Collect, but applies nothing.
    /// </summary>
    public void InvalidCollect()
    {
        AudioManager.PlayClip(_collectedClip);
        RemoveCollectable();
    }

    void RemoveCollectable()
    {
        StartCoroutine(_RemoveCollectable());
    }

    IEnumerator _RemoveCollectable()
    {
        // During the Invaders delay the item keeps moving toward its target, because movement ends
        // only after the wait.
        if(GameControl._instance._gameType == GameControl.GameType.Invaders)
            yield return new WaitForSeconds(2f);

        EndMovement();

        if (_collectedEffect)
        {
            GameObject g = ObjectPoolManager.Spawn(_collectedEffect, transform.position, _collectedEffect.transform.rotation);
        }

        ObjectPoolManager.Unspawn(gameObject);
    }

    public void BeginMovement(Transform tr, float _moveSpeed)
    {
        _movementSpeed = _moveSpeed;
        _target = tr;
        _movementEngaged = true;
    }

    public void EndMovement()
    {
        _movementEngaged = false;
    }

    void Update()
    {
        if (_movementEngaged)
        {
            float step = _movementSpeed * Time.deltaTime;
            // MoveTowards never overshoots, so at speed 2 and 0.5 units away the item arrives in a
            // quarter second and then stays on the target.
            transform.position = Vector3.MoveTowards(transform.position, _target.position, step);
        }
    }
}
