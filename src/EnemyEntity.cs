using UnityEngine;
using System.Collections;
using System;

public class EnemyEntity : Entity
{
    public enum SubClass
    {
        Enemy,
        Boss,
        Environment
    }

    public EnemyEntity.SubClass _subClass;
    FriendlyEntity _player;

    public bool RandomiseRotation;
    public float _minimumLevelToSpawn = 1;

    float _timer;
    public bool _targetPlayer;
    public float _chargeTime;//How long it takes for the weapon to charge before firing, allows for a lock on time which can avoid by dodging the lock on target

    Vector3 moveDir = Vector3.zero;
    [SerializeField]
    private float _duration = 1;
    private float _offset = 0.25f;
    private float timeToMove = 1.0f;

    private int _invadersSpawnNumber;

    void Update()
    {
        //INVADERS ONLY
        if (GameStateManager.GameState == GameState.Playing && GameControl._instance._gameType == GameControl.GameType.Invaders && _subClass != SubClass.Environment)
        {
            // A BonusInvadersEnemy that is activated takes over its own movement, so the shared
            // sideways march is skipped for it entirely.
            if(GetComponent<BonusInvadersEnemy>() && GetComponent<BonusInvadersEnemy>()._activated)
            {
                return;
            }
            // A ship past a limit turns and steps forward once; the frames it stays out there while
            // the march carries it back inside start no further step.
            if (transform.position.x <= -GameControl._instance._gameInvadersMovementConstraints && moveDir.x < 0)
            {
                moveDir.x = 1;
                // Reversing and advancing go together: each time a ship reaches a side limit it
                // turns around and steps toward the player by _moveForwardDistance.
                StartCoroutine(MoveToPosition(transform.position.z - EnemyInvadersControl.instance._moveForwardDistance));
            }

            if (transform.position.x >= GameControl._instance._gameInvadersMovementConstraints && moveDir.x > 0)
            {
                moveDir.x = -1;
                StartCoroutine(MoveToPosition(transform.position.z - EnemyInvadersControl.instance._moveForwardDistance));
            }


            // Every invader moves at the same shared speed, so ships keep their spacing as long as
            // they all reverse at the same edges.
            transform.position += moveDir * EnemyInvadersControl.instance._movementSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Each frame lerps from the current position by a growing t, so the motion eases out and lands
    /// on z once t reaches 1, after about timeToMove seconds.
    /// </summary>
    IEnumerator MoveToPosition(float z)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y, z), t);
            yield return null;
        }

        // The loss check only runs once a forward step has finished, not during the sideways
        // march.
        CheckEnemyDistance();
    }

    void CheckEnemyDistance()
    {
        if(_subClass != SubClass.Environment)
        {
            // An invader that reaches the player's z or goes past it ends the game, the same as
            // the player being shot down.
            if (transform.position.z <= _player.transform.position.z)
            {
                _player.Dead();
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // This takes the first FriendlyEntity in the scene, and Start and FixedUpdate treat a
        // missing player as a reason to do nothing.
        _player = FindObjectOfType<FriendlyEntity>();

        // Every invader starts moving toward +x, which matches the edge checks in Update.
        moveDir.x = 1;
    }

    IEnumerator SelfDestructSequence()
    {
        yield return new WaitForSeconds(3);

        Dead();
    }

    public override void Start()
    {
        SpawnWeapons();
        ConfigureShipSize(gameObject);

        if (RandomiseRotation)
        {
            transform.rotation = UnityEngine.Random.rotation;
        }

        // In Highway mode, an armed enemy facing a player with neither a weapon nor a special
        // weapon destroys itself after three seconds so the player is never left stuck.
        if(_weaponObj && _player)
        {
            //If player does not have a weapon or a special weapon...
            if(!_player._weaponObj && !_player._specialWeaponObj)
            {
                //Highway gametype
                if (GameControl._instance._gameType == GameControl.GameType.Highway)
                    StartCoroutine(SelfDestructSequence());
            }
            
        }
        
    }

    //The enemy that is destroyed is for invaders. When an enemy is destroyed, to spawn a new stack of enemy ships, we need to know the amount of destroyed ships.
    public static event ShipDestroyedHandler onShipDestroyedE;
    public delegate void ShipDestroyedHandler();
    /// <summary>
    /// The return value is used as the delay before _Dead, so zero means the enemy is removed right
    /// away; the event only fires for SubClass.Enemy.
    /// </summary>
    public float EnemyDestroyed()
    {
        if (_subClass == SubClass.Enemy)
        {
            if (onShipDestroyedE != null)
                onShipDestroyedE();
        }
        return 0;
    }

    void FixedUpdate()
    {
        //HIGHWAY ONLY
        //This checks if we can move this enemy ship for offensive. We may use a similar concept for the invaders game.
        if (_player == null)
            return;

        if (_subClass == SubClass.Enemy && GameStateManager.GameState == GameState.Playing && GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            //Check where player is in relation to ship
            if (_targetPlayer)
            {
                foreach (var b in _barrelObjs)
                {
                    b.transform.LookAt(_player.transform.position);
                    _currentTarget = _player;
                    _barrelObj.transform.LookAt(_player.transform.position);
                }
            }

            _timer += Time.deltaTime;

            // The ship trails five units ahead of the player on z and copies the player's x,
            // closing 5% of the gap each physics step.
            Vector3 pos = new Vector3(_player.transform.localPosition.x, 0, _player.transform.localPosition.z + 5);
            transform.localPosition = Vector3.Lerp(transform.localPosition, pos, 0.05f);
            // The charge coroutine starts when the timer fills, so a full cycle is _duration plus
            // _chargeTime, and several charges can overlap if _chargeTime is longer than
            // _duration.
            if (_timer >= _duration)
            {
                _timer = 0;
                StartCoroutine(IShootWeapon());
            }

            if (transform.localPosition.x == _player.transform.localPosition.x && _timer >= _duration)
            {
                _timer = 0;
                StartCoroutine(IShootWeapon());
            }
        }
    }

    IEnumerator IShootWeapon()
    {
        // Waiting before firing gives the lock-on time in which the player can dodge the shot.
        yield return new WaitForSeconds(_chargeTime);
        ShootWeapon();
    }

    void OnTriggerEnter(Collider c)
    {
        if (!c.gameObject.GetComponentInChildren<Collectable>())
            if (c.gameObject.GetComponentInChildren<Portal>())
                return;
    }

    public void SetSpawnNumber(int value)
    {
        _invadersSpawnNumber = value;
    }

    public int GetSpawnNumber()
    {
        return _invadersSpawnNumber;
    }
}
