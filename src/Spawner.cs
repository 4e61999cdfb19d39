/*
 * Spawns a level's objects through ObjectPoolManager using coroutines that each reschedule
 * themselves by starting a fresh copy. Start picks the set by game type. Highway runs timed loops
 * that place obstacles, collectables, portals and enemy ships across lanes x −1 to 1 ahead of the
 * player's z. Invaders lays out a blockade row and an enemy grid once during the intro and repeats
 * a bonus enemy. The loops share the _enemySpawned, _bossBattle and _spawnedBigObj flags: an
 * incoming enemy ship sets _enemySpawned, which holds back the other lane spawns until
 * EnemyEntity.onShipDestroyedE clears it. Spawned objects are parented under container transforms
 * so DestroyAllObjects can return them to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    /// <summary>
    /// Signature for onEnemySpawnedE; the argument is the EnemyEntity that GetComponentInChildren
    /// returns for the new ship.
    /// </summary>
    public delegate void EnemySpawnedHandler(EnemyEntity entity);

    /// <summary>
    /// Signature for onEnemySpawningE; SpawnEnemy passes a warning text three seconds before the
    /// ship appears.
    /// </summary>
    public delegate void EnemySpawningHandler(String value);


    /// <summary>
    /// Set in Awake to the latest Spawner to wake; the static DestroyAllObjects works through it,
    /// so a Spawner must have woken first.
    /// </summary>
    public static Spawner instance;
    
    /// <summary>
    /// Containers that spawned objects are parented under; DestroyAllObjects clears only the enemy,
    /// collectable and portal containers.
    /// </summary>
    public Transform _spawnedEnemies;
    public Transform _spawnedCollectables;
    public Transform _spawnedEnvironments;
    public Transform _spawnedPortal;
    public Transform _spawnedBonusEnemy;

    /// <summary>
    /// Lane spawns are placed relative to this transform's z. Highway mode finds it in Awake and
    /// Start; in other modes the first ship reported by GameControl.onShipSpawned fills it via
    /// SetPlayer.
    /// </summary>
    public Transform _player;

    /// <summary>
    /// Carried through the lane coroutines unchanged; GetPosValues is the only place that reads it.
    /// </summary>
    enum SpawnIdentifier
    {
        Enemy, Environment, Collectable, Portal 
    }

    private static SpawnIdentifier _SpawnIdentifier { get; set; }

    
    
    /// <summary>
    /// Set by SpawnBoss; while true, lane spawns are skipped and portals wait. SpawnBoss schedules
    /// the next boss only after something sets it back to false.
    /// </summary>
    public bool _bossBattle;
    public GameObject _bossObjTest;
    /// <summary>
    /// True from the moment SpawnEnemy commits to a ship until SetBattleStatus runs on a
    /// ship-destroyed event, or until no ship fits the level.
    /// </summary>
    public bool _enemySpawned;

    /// <summary>
    /// Marks that a large obstacle was placed in the current SpawnDifferences row, which blocks the
    /// remaining lanes of that row.
    /// </summary>
    private bool _spawnedBigObj = false; 

    public static event EnemySpawnedHandler onEnemySpawnedE;
    public static event EnemySpawningHandler onEnemySpawningE;

    public GameObject CompletionObject;

    /// <summary>
    /// These private single-object fields are only handed to the coroutines as a starting value;
    /// each coroutine replaces it with its own pick before spawning.
    /// </summary>
    private GameObject EnemyObject;
    public GameObject[] EnemyObjects;

    private GameObject CollectableObject;
    public GameObject[] CollectableObjects;

    private GameObject PortalObject;
    public GameObject[] PortalObjects;

    private GameObject EnemyShipObject;
    public GameObject[] EnemyShipObjects;
    
    private GameObject BonusEnemyShipObject;
    public GameObject[] BonusEnemyShipObjects;

    private GameObject BlockadeObject;
    public GameObject[] BlockadeObjects;

    // Percentage based on level num based 
    public float percentageIncreaseInSpawn = 2.5f;
    /// <summary>
    /// Spawn gaps shrink by percentageIncreaseInSpawn percent per level, capped at this percent;
    /// see GetNewPercentageValue.
    /// </summary>
    public float percentageIncreaseInSpawnMaximumThreshold = 25f;


    private bool _randomGame = true;
    private float _bossSpawnTime = 20f;

    /// <summary>
    /// A grid cell is filled when a 0–1 roll exceeds this value, so 0.1 fills about 90% of cells.
    /// </summary>
    public float _enemyInvaderSpawnChance = 0.1f;
    /// <summary>
    /// Invader rows run from the min to the max distance in 0.5 steps, so 1.5 to 3.5 gives five
    /// rows. The bonus enemy appears 0.25 beyond the max.
    /// </summary>
    public float _maxEnemyInvaderDistance = 3.5f;
    public float _minEnemyInvaderDistance = 1.5f;
    /// <summary>
    /// z of the blockade row, in front of the nearest enemy row.
    /// </summary>
    public float _blockadeInvaderDistance = 0.5f;
    
    /// <summary>
    /// Radius that CheckDistance searches for nearby colliders.
    /// </summary>
    private float _aoeRadius = 1f;
    
    /// <summary>
    /// Random wait ranges in seconds between spawn cycles. Only the enemy pair is scaled by level,
    /// and only for the SpawnDifferences loop.
    /// </summary>
    public float enemyTimeMin = 0.7f;
    public float enemyTimeMax = 2f;
    public float collectableTimeMin = 0.7f;
    public float collectableTimeMax = 2f;
    public float portalTimeMin = 0.7f;
    public float portalTimeMax = 2f;
    public float enemyShipTimeMin = 0.7f;
    public float enemyShipTimeMax = 2f;
    public float bonusEnemyShipTimeMin = 10.0f;
    public float bonusEnemyShipTimeMax = 30.0f;





    private void Awake()
    {
        Application.targetFrameRate = 60;
        
        instance = this; 
        
        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            _player = FindObjectOfType<FriendlyEntity>().transform;
        }
    }

    /// <summary>
    /// Keeps only the first ship reported; later onShipSpawned events leave _player unchanged.
    /// </summary>
    private void SetPlayer(FriendlyEntity entity)
    {
        if (_player == null)
        {
            _player = entity.transform; 
        }
    }

    /// <summary>
    /// Paired with OnDisable, so a disabled spawner no longer reacts to ship events.
    /// </summary>
    private void OnEnable()
    {
        EnemyEntity.onShipDestroyedE += SetBattleStatus;
        GameControl.onShipSpawned += SetPlayer;
    }

    private void OnDisable()
    {
        EnemyEntity.onShipDestroyedE -= SetBattleStatus;
        GameControl.onShipSpawned -= SetPlayer;
    }

    /// <summary>
    /// Runs when an enemy ship is destroyed; clearing the flag lets SpawnEnemy start its next wait
    /// and releases the other lane loops.
    /// </summary>
    private void SetBattleStatus()
    {
        _enemySpawned = false; 
    }

    // Start is called before the first frame update
    void Start()
    {
        // Looked up again in Start, after the scene's Awake calls have run; the result replaces
        // any value found in Awake.
        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            _player = FindObjectOfType<FriendlyEntity>().transform;
        }

       
        
        // Game types other than Highway and Invaders start no spawn loops.
        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            ConfigureLaneSpawns();
        }
        else if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            ConfigureInvadersSpawns();
        }

    }

    /// <summary>
    /// Reduces a time by level × percentageIncreaseInSpawn percent, capped at
    /// percentageIncreaseInSpawnMaximumThreshold percent. With value 2 and level 4: 2 × 10 / 100 =
    /// 0.2, giving 1.8. From level 10 the cap applies: 2 × 25 / 100 = 0.5, giving 1.5. Level 0
    /// leaves the value unchanged.
    /// </summary>
    private float GetNewPercentageValue(float value)
    {
        float maxThreshold = (value * percentageIncreaseInSpawnMaximumThreshold) / 100;
        float newThreshold = (value * ((GameControl._instance.gameLevel) * percentageIncreaseInSpawn)) / 100;

        if (newThreshold  > maxThreshold)
        {
            return value - maxThreshold;
        }
        else
        {
            return value - newThreshold;
        }
    }

    /// <summary>
    /// Each loop starts only when its prefab array has entries. Obstacles (SpawnDifferences) use
    /// level-scaled times, while collectables, portals and enemy ships use the raw ranges.
    /// </summary>
    private void ConfigureLaneSpawns()
    {
        if (EnemyObjects.Length > 0)
        {
            StartCoroutine(SpawnDifferences(EnemyObject, EnemyObjects, _spawnedEnemies, GetNewPercentageValue(enemyTimeMin), GetNewPercentageValue(enemyTimeMax), SpawnIdentifier.Enemy));
        }

        if (CollectableObjects.Length > 0)
        {
            StartCoroutine(SpawnCollectable(CollectableObject, CollectableObjects, _spawnedCollectables, collectableTimeMin, collectableTimeMax, SpawnIdentifier.Collectable));
        }
        
        if (PortalObjects.Length > 0)
        {
            StartCoroutine(SpawnPortal(PortalObject, PortalObjects, _spawnedPortal, portalTimeMin, portalTimeMax, SpawnIdentifier.Portal));
        }
        if (EnemyShipObjects.Length > 0)
        {
            StartCoroutine(SpawnEnemy(EnemyShipObject, EnemyShipObjects, _spawnedEnemies, enemyShipTimeMin, enemyShipTimeMax, SpawnIdentifier.Enemy));
        }
    }

    /// <summary>
    /// The blockade and enemy grid are laid out once, and only if the state is Intro when Start
    /// runs; the bonus enemy keeps repeating.
    /// </summary>
    private void ConfigureInvadersSpawns()
    {
        if (BlockadeObjects.Length > 0)
        {
            StartCoroutine(SpawnInvadersEnvironment(BlockadeObject, BlockadeObjects, _spawnedEnvironments));
        }
        if (EnemyShipObjects.Length > 0)
        {
            StartCoroutine(SpawnInvadersEnemies(EnemyShipObject, EnemyShipObjects, _spawnedEnemies));
        }
        
        if (BonusEnemyShipObjects.Length > 0)
        {
            StartCoroutine(SpawnBonusEnemy(BonusEnemyShipObject, BonusEnemyShipObjects, _spawnedBonusEnemy, bonusEnemyShipTimeMin, bonusEnemyShipTimeMax));
        }
    }

    /// <summary>
    /// Waits a random time, then in Playing state puts a bonus enemy just past the right movement
    /// limit and a portal just past the left one, both 0.25 beyond the farthest enemy row. Needs at
    /// least one entry in PortalObjects as well.
    /// </summary>
    IEnumerator SpawnBonusEnemy(GameObject _obj, GameObject[] _objs, Transform _parent, float _minTime, float _maxTime)
    {

        yield return new WaitForSeconds(UnityEngine.Random.Range(_minTime, _maxTime));
        
        if (GameStateManager.GameState == GameState.Playing)
        {
         _obj = _objs[UnityEngine.Random.Range(0, _objs.Length)];
         GameObject obj = ObjectPoolManager.Spawn(_obj, new Vector3(GameControl._instance._gameInvadersMovementConstraints + 0.25f, 0, _maxEnemyInvaderDistance + 0.25f),_obj.transform.rotation);
         obj.transform.parent = _parent;
         obj.GetComponent<BonusInvadersEnemy>()._activated = true;
        
         _obj = PortalObjects[UnityEngine.Random.Range(0, PortalObjects.Length)];
         obj = ObjectPoolManager.Spawn(_obj, new Vector3(-GameControl._instance._gameInvadersMovementConstraints - 0.5f, 0, _maxEnemyInvaderDistance + 0.25f),_obj.transform.rotation);
         obj.transform.parent = _parent;
         // The portal takes the player's Invaders scale on all three axes.
         float scale = GameControl._instance._gameInvadersPlayerScale;
         obj.transform.localScale = new Vector3(scale,scale,scale);
        }
        
        
        // Starts the next cycle whatever the game state; each cycle is a new coroutine, and this
        // one ends.
        StartCoroutine(SpawnBonusEnemy(_obj, _objs, _parent, _minTime, _maxTime));

      
    }
    
    
    /// <summary>
    /// Lays out a grid during Intro only: five columns at x −1 to 1, and one row per 0.5 of
    /// distance. Each row uses one randomly chosen prefab. Spawn numbers count up over filled
    /// cells, nearest row first and left to right within it, skipping empty cells. For example,
    /// with three cells filled in row one, the first filled cell of row two gets number 3.
    /// </summary>
    IEnumerator SpawnInvadersEnemies(GameObject _obj, GameObject[] _objs, Transform _parent)
    {
        if (GameStateManager.GameState == GameState.Intro)
        {
            int enemySpawnId = 0;
            for (float y = _minEnemyInvaderDistance; y <= _maxEnemyInvaderDistance; y = y + 0.5f)
            {
                {
                    _obj = _objs[UnityEngine.Random.Range(0, _objs.Length)];
                   // small x changes
                   for (float x = -1; x <= 1; x = x + 0.5f)
                   {
                        float ranVal = UnityEngine.Random.Range(0f, 1f);
                        if (_enemyInvaderSpawnChance < ranVal)
                        {
                            GameObject obj = ObjectPoolManager.Spawn(_obj, new Vector3(x, 0, y),_obj.transform.rotation);
                            obj.transform.parent = _parent;
                            obj.GetComponent<EnemyEntity>().ConfigureShipSize(obj);
                            // Keeps the collider's width but sets its height and depth to 1.
                            obj.GetComponent<BoxCollider>().size = new Vector3(obj.GetComponent<BoxCollider>().size.x, 1,  1);
                            obj.GetComponentInChildren<EnemyEntity>().SetEntityType(obj.GetComponent<EnemyEntity>());
                            obj.GetComponent<EnemyEntity>().SetSpawnNumber(enemySpawnId);
                            
                            // Registers each placed enemy with EnemyInvadersControl, in
                            // spawn-number order.
                            EnemyInvadersControl.instance.AddEnemyToSpawn(obj.GetComponent<EnemyEntity>());
                            enemySpawnId++;
                        }
                   }
                }
            }
        }

        // Runs once; unlike the lane loops, it does not restart.
        yield return null;
    }

  
    /// <summary>
    /// Places one blockade per whole unit from the left movement limit to the right one, during
    /// Intro only. With a limit of 2 that is x −2 to 2, five blocks; with 2.5 it is −2.5 to 2.5,
    /// six blocks.
    /// </summary>
    IEnumerator SpawnInvadersEnvironment(GameObject _obj, GameObject[] _objs, Transform _parent)
    {
        if (GameStateManager.GameState == GameState.Intro)
        {
             
            for (float x = -GameControl._instance._gameInvadersMovementConstraints; x <= GameControl._instance._gameInvadersMovementConstraints; x++)
            {
                _obj = _objs[UnityEngine.Random.Range(0, _objs.Length)];
                GameObject obj = ObjectPoolManager.Spawn(_obj, new Vector3(x, 0, _blockadeInvaderDistance),_obj.transform.rotation);
                obj.transform.parent = _parent;
                float scale = GameControl._instance._gameInvadersPlayerScale;
                obj.transform.localScale = new Vector3(scale,scale,scale);
            }
            
           
        }


        yield return null;
    }

    /// <summary>
    /// Waits _time, flags a boss battle, and spawns the scene's boss 300 units ahead of the player.
    /// It then waits for the flag to clear before starting the next cycle.
    /// </summary>
    IEnumerator SpawnBoss(float _time)
    {
        yield return new WaitForSeconds(_time);
        _bossBattle = true;
        GameObject _obj = FindObjectOfType<EnvironmentScene>()._boss;
        GameObject go = ObjectPoolManager.Spawn(_obj, new Vector3(0, 0, _player.position.z + 300), _obj.transform.rotation);
        
        yield return new WaitUntil(() => _bossBattle == false);
        StartCoroutine(SpawnBoss(_time));
        
    }

    /// <summary>
    /// One roll is shared by all entries. Each prefab whose Collectable chance is above the roll
    /// becomes a candidate, and one candidate is picked evenly. With chances 0.8 and 0.3 and a roll
    /// of 0.5, only the first qualifies. If none qualifies, the first entry is returned, so the
    /// array needs at least one entry.
    /// </summary>
    private GameObject RandomCollectable(GameObject[] _objs)
    {
        float ranVal = UnityEngine.Random.Range(0f, 1f);

        List<GameObject> collectables = new List<GameObject>();
        foreach (GameObject obj in _objs)
        {
            if (obj.GetComponentInChildren<Collectable>()._chanceOfSpawning > ranVal)
            {
                collectables.Add(obj);
            }
        }

        if (collectables.Count > 0)
        {
            return collectables[UnityEngine.Random.Range(0, collectables.Count)];
        }
        
        return _objs[0];
    }

    private GameObject RandomEnemy(GameObject[] _objs)
    {
        float ranVal = UnityEngine.Random.Range(0f, 1f);

        List<GameObject> enemies = new List<GameObject>();
        foreach (GameObject obj in _objs)
        {
        }
        
        return enemies[UnityEngine.Random.Range(0, enemies.Count)];
    }

    /// <summary>
    /// The collectable spawns at tr's position without a parent and is handed straight to the
    /// player's ObtainCollectable.
    /// </summary>
    public void SpawnRandomCollectable(Transform tr)
    {
        GameObject _obj = RandomCollectable(CollectableObjects);

        // Integer Random.Range excludes the upper bound, so this is 0 or 1: a 50% chance.
        int spawnChance = UnityEngine.Random.Range(0, 2);
        
        if (spawnChance == 1)
        {
            GameObject go = ObjectPoolManager.Spawn(_obj, tr.position, _obj.transform.rotation);
            Collectable _collectable = go.GetComponent<Collectable>();
            _player.GetComponent<FriendlyEntity>().ObtainCollectable(_collectable);
        }
    }

    /// <summary>
    /// Each cycle in Playing or Tutorial picks one prefab. When no boss or enemy ship is active, it
    /// walks lanes x −1 to 1 in 0.5 steps, filling each with a 50% chance and stopping after two.
    /// Objects go 10 units ahead of the player and may be nudged by CheckDistance. The wait and
    /// restart happen in every state.
    /// </summary>
    IEnumerator SpawnCollectable(GameObject _obj, GameObject[] _objs, Transform _parent, float _minTime, float _maxTime, SpawnIdentifier _iden)
    {
        if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {

                _obj = RandomCollectable(_objs);
        
            if (!_bossBattle && !_enemySpawned)
            {

                // Number of spawns
                int spawnAmount = 0;
                for (float x = -1; x < 1.5f; x = x + 0.5f)
                {
                    int spawnChance = UnityEngine.Random.Range(0, 2);

                    if (spawnChance == 1)
                    {
                        GameObject go = ObjectPoolManager.Spawn(_obj, new Vector3(x, 0, _player.position.z + 10), _obj.transform.rotation);
                        go.transform.parent = _parent;
                        CheckDistance(go.transform);
                        
                        spawnAmount++;
                        if (spawnAmount == 2)
                        {
                            break;
                        }
                    }
                }
            }
        }

        yield return new WaitForSeconds(UnityEngine.Random.Range(_minTime, _maxTime));
        StartCoroutine(SpawnCollectable(_obj, _objs, _parent, _minTime, _maxTime, _iden));
    }


    /// <summary>
    /// Waits until no enemy ship is active, then waits a random delay. In Playing or Tutorial it
    /// sets _enemySpawned, raises the warning, waits three seconds and spawns one ship 12.5 units
    /// ahead at height 1. The game state is checked only before the warning.
    /// </summary>
    IEnumerator SpawnEnemy(GameObject _obj, GameObject[] _objs, Transform _parent, float _minTime, float _maxTime, SpawnIdentifier _iden)
    {
        while (_enemySpawned)
        {
            // Polls roughly once a frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        yield return new WaitForSeconds(UnityEngine.Random.Range(_minTime, _maxTime));
        
        if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {
            // Set before the three-second warning, so the other lane loops already hold back
            // during it.
            _enemySpawned = true;

            
            if (onEnemySpawningE != null)
            {
                onEnemySpawningE.Invoke("Enemy Ship Incoming!");
            }

            yield return new WaitForSeconds(3.0f);
            
            // Tutorial picks from every entry; other modes honour each ship's minimum level.
            if (GameControl._instance._gameType == GameControl.GameType.Tutorial)
            {
                _obj = _objs[UnityEngine.Random.Range(0, _objs.Length)];
            }
            else
            {
                _obj = GetObjectForLevel(_objs);
            }

            // With no ship for the level, the wait starts over and the other spawns go on.
            if (!_obj)
            {
                _enemySpawned = false;
                StartCoroutine(SpawnEnemy(_obj, _objs, _parent, _minTime, _maxTime, _iden));
                yield break;
            }
            
            int _spawnCount = 0;
            
            GameObject go = ObjectPoolManager.Spawn(_obj, new Vector3(0, 1, _player.position.z + 12.5f), _obj.transform.rotation);
            go.GetComponentInChildren<EnemyEntity>().SetEntityType(go.GetComponent<EnemyEntity>());
            go.transform.parent = _parent;
            

            if (onEnemySpawnedE != null)
            {
                onEnemySpawnedE.Invoke(go.GetComponentInChildren<EnemyEntity>());
            }

             CheckDistance(go.transform);
             
        }

        // The next run first sits in the wait loop above until the ship is destroyed.
        StartCoroutine(SpawnEnemy(_obj, _objs, _parent, _minTime, _maxTime, _iden));
    }

    IEnumerator SpawnCompletionObject()
    {
      
        yield return null;
    }

    /// <summary>
    /// After a random delay, in Playing or Tutorial it picks a portal and waits frame by frame
    /// until no boss or enemy ship is active. It then waits another 1.5 seconds and places the
    /// portal in one of five lanes, 7.5 units ahead.
    /// </summary>
    IEnumerator SpawnPortal(GameObject _obj, GameObject[] _objs, Transform _parent, float _minTime, float _maxTime, SpawnIdentifier _iden)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(_minTime, _maxTime));

        if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {
            
            
           
        _obj = _objs[UnityEngine.Random.Range(0, _objs.Length)];
        
        while (_bossBattle || _enemySpawned)
        {
            yield return null;
        }
        
        if (!_bossBattle && !_enemySpawned)
        {
            yield return new WaitForSeconds(1.5f);

            // Range(0, 5) yields 0 to 4, mapping to x = −1 + 0.5 × r; for example, r = 3 gives
            // 0.5.
            int _random = UnityEngine.Random.Range(0, 5);
            float xPos = 0;
            switch (_random)
            {
                case 0:
                {
                    xPos = -1f;
                    break;
                }
                case 1:
                {
                    xPos = -0.5f;
                    break;
                }
                
                case 2:
                {
                    xPos = 0f;
                    break;
                }
                
                case 3:
                {
                    xPos = 0.5f;
                    break;
                }
                
                case 4:
                {
                    xPos = 1f;
                    break;
                }
                
                default:
                    xPos = 0;
                    break;
            }

            GameObject go = ObjectPoolManager.Spawn(_obj, new Vector3(xPos, 0, _player.position.z + 7.5f), _obj.transform.rotation);
            go.transform.parent = _parent;
        }

        
        }
        StartCoroutine(SpawnPortal(_obj, _objs, _parent, _minTime, _maxTime, _iden));
    }

    /// <summary>
    /// Keeps drawing at random until an entry has an EnemyEntity whose minimum level is at or below
    /// the current level. If no entry qualifies, it returns null.
    /// </summary>
    private GameObject GetObjectForLevel(GameObject[] objs)
    {
        // This scan is what lets the loop below end: without an eligible entry, it would keep
        // drawing within one frame. Entries with no EnemyEntity are never chosen, and eligible
        // entries are equally likely.
        if (!System.Array.Exists(objs, o => o.GetComponent<EnemyEntity>() && o.GetComponent<EnemyEntity>()._minimumLevelToSpawn <= GameControl._instance.gameLevel))
            return null;

        bool chosen = false;
        GameObject chosenObj = null;
        while (!chosen)
        {
            chosenObj = objs[UnityEngine.Random.Range(0, objs.Length)];
            if (chosenObj.GetComponent<EnemyEntity>() && chosenObj.GetComponent<EnemyEntity>()._minimumLevelToSpawn <= GameControl._instance.gameLevel)
            {
                chosen = true;
            }     
        }

        return chosenObj;
    }
    
    // Difference - Spawn random Identifier 
    IEnumerator SpawnDifferences(GameObject _obj, GameObject[] _objs, Transform _parent, float _minTime, float _maxTime, SpawnIdentifier _iden)
    {
        // Spawns only in Playing or Tutorial; in other states it just waits and restarts.
        if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {
            _obj = GetObjectForLevel(_objs);
            // No pick for the level, or a pick that does not suit the active environment scene, is
            // retried in a fresh coroutine on the next frame. If no eligible object suits the
            // scene, this runs again every frame.
            if (!_obj || !_obj.GetComponent<EnvironmentEnemy>()._compatibleEnvironments.Contains(Environment.instance._activeEnvironmentScene))
            {
                yield return null;
                StartCoroutine(SpawnDifferences(_obj, _objs, _parent, _minTime, _maxTime, _iden));
                yield break;
            }
            
            if (!_bossBattle && !_enemySpawned)
            {
                // Each lane from x −1 to 1 gets a 50% chance. test turns true once a lane is left
                // empty, and the last lane (x = 1) is tried only if that has happened, so a row
                // never fills all five lanes. If the first four lanes all fill, the loop stops
                // with four obstacles.
                bool test = false;
                for (float x = -1; x < 1.5f; x = x + 0.5f)
                {
                    int spawnChance = UnityEngine.Random.Range(0, 2);
                    
                    // x reaches exactly 1 because 0.5 steps are exact in floating point.
                    if (x == 1 && !test)
                    {
                        break;
                    }
                    if (spawnChance == 1 && !_spawnedBigObj)
                    {
                        GameObject go = ObjectPoolManager.Spawn(_obj, new Vector3(x, 0, _player.position.z + 10), _obj.transform.rotation);
                        go.transform.parent = _parent;
                        // After a large object, every later lane in the row counts as empty, which
                        // also sets test.
                        if (_obj.GetComponent<SpawnedObject>()._largeObj)
                        {
                            _spawnedBigObj = true;
                        }
                    }
                    else
                    {
                        test = true; 
                    }
                 }
            }
        }

        // Uses the level-scaled enemy times passed in from ConfigureLaneSpawns.
        yield return new WaitForSeconds(UnityEngine.Random.Range(_minTime, _maxTime));

        // Cleared only here, after the wait, so a large object blocks just the rest of its own
        // row.
        _spawnedBigObj = false; 
        
        StartCoroutine(SpawnDifferences(_obj, _objs, _parent, _minTime, _maxTime, _iden));
        
    }

    /// <summary>
    /// Pushes an object 2 units forward when any other object's collider lies within _aoeRadius;
    /// its own colliders do not count. The shift is applied once and is not checked again.
    /// </summary>
    private void CheckDistance(Transform _transform)
    {
        Collider[] colliders = Physics.OverlapSphere(_transform.position,_aoeRadius);

        if (System.Array.Exists(colliders, c => !c.transform.IsChildOf(_transform)))
        {
            // y is forced to 0, so an enemy ship spawned at height 1 drops to 0 if it is moved.
            Vector3 pos = new Vector3(_transform.position.x, 0, _transform.position.z + 2);
            _transform.position = pos;
        }

    }
    
    /// <summary>
    /// Enemy and Environment get a random x from −1 to 1, 10 units ahead of the player; other
    /// identifiers give the origin.
    /// </summary>
    private Vector3 GetPosValues(SpawnIdentifier _iden)
    {
        switch (_iden)
        {
            case SpawnIdentifier.Enemy:
                return new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, _player.position.z + 10);
            case SpawnIdentifier.Environment:
                return new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, _player.position.z + 10);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Returns objects that have a SpawnedObject component in the enemy, collectable and portal
    /// containers to the pool; needs instance to be set.
    /// </summary>
    public static void DestroyAllObjects()
    {
        instance.IterateAndDestroyObjects(instance._spawnedEnemies);
        instance.IterateAndDestroyObjects(instance._spawnedCollectables);
        instance.IterateAndDestroyObjects(instance._spawnedPortal);
    }

    private void IterateAndDestroyObjects(Transform _transform)
    {
        // GetComponentsInChildren gathers an array before the loop, so the loop walks a fixed
        // list. It skips inactive children and includes the container itself if it has a
        // SpawnedObject.
        foreach (SpawnedObject spawned in _transform.GetComponentsInChildren<SpawnedObject>())
        {
            ObjectPoolManager.Unspawn(spawned.gameObject);
        }
    }
}
