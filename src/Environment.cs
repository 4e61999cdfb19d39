/*
 * Keeps one holder object that follows the player's forward position and swaps environment
 * prefabs. Awake stores the static instance and finds the ship to follow. Start picks the first
 * environment. FixedUpdate keeps the holder at the player's z, with x and y fixed at zero.
 * SwitchEnvironment hides every listed template, spawns a pooled copy of a random pick under the
 * holder, and then notifies _EnvironmentChanged listeners, which FriendlyEntity uses to reset its
 * distance counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Environment : MonoBehaviour
{
    public Transform _player;
    public static Environment instance;
    public List<GameObject> _sceneEnvironments;
    public GameObject _activeEnvironment;
    public GameObject _spawnedEnvironmentEffect;

    public EnvironmentScene _activeEnvironmentScene;

    public delegate void EnvironmentChanged();
    public static event EnvironmentChanged _EnvironmentChanged;
    
    private void Awake()
    {
        instance = this;
        // Takes the first active FriendlyEntity in the scene, so one must exist before this Awake
        // runs.
        _player = FindObjectOfType<FriendlyEntity>().transform;
    }

    private void Start()
    {
        SwitchEnvironment();
    }

    private void FixedUpdate()
    {
        Vector3 pos = new Vector3(0f, 0f, _player.position.z);
        transform.position = pos;
    }

    /// <summary>
    /// Picks a random environment that differs from the current one and spawns it from the pool,
    /// then raises _EnvironmentChanged. When every entry equals the active one, that one is
    /// spawned again.
    /// </summary>
    public static void SwitchEnvironment()
    {
        if(instance._spawnedEnvironmentEffect)
        {
            // The copy spawned last time goes back to the pool before the next one is taken.
            ObjectPoolManager.Unspawn(instance._spawnedEnvironmentEffect);
        }

        bool _chosen = false;
        foreach (GameObject go in instance._sceneEnvironments)
        {
            // Templates stay hidden, so only the pooled copy shows.
            go.SetActive(false);
        }

        GameObject goRandom = null;
        while (!_chosen)
        {
            goRandom = instance._sceneEnvironments[Random.Range(0, instance._sceneEnvironments.Count)];
            if (!instance._activeEnvironment || goRandom != instance._activeEnvironment || instance._sceneEnvironments.TrueForAll(go => go == instance._activeEnvironment))
            {
                _chosen = true;
            }
        }

        instance._spawnedEnvironmentEffect = ObjectPoolManager.Spawn(goRandom, goRandom.transform.position, goRandom.transform.rotation);
        instance._spawnedEnvironmentEffect.transform.parent = instance.transform;
        // Local position is set to the template's world position, so the copy keeps that offset
        // from the holder as the holder follows the player.
        instance._spawnedEnvironmentEffect.transform.localPosition = goRandom.transform.position;

        instance._activeEnvironment = goRandom;
        instance._activeEnvironmentScene = goRandom.GetComponent<EnvironmentScene>();

        if(_EnvironmentChanged != null)
        {
            _EnvironmentChanged();
        }
    }
}
