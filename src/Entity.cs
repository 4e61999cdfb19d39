using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for player and enemy ships: health and shield with regeneration, weapon mounting on
/// barrels, damage routing, and death.
/// </summary>
public class Entity : MonoBehaviour
{
    //Unlocks
    public bool _unlocked;
    //Enemy events
    //Destroy
    public static event DestroyedHandler onDestroyedE;
    /// <summary>
    /// Static events are raised by every entity, so each handler has to check which entity it was
    /// given.
    /// </summary>
    public delegate void DestroyedHandler(Entity entity);
    //Damaged
    public static event DamagedHandler onDamagedE;
    public delegate void DamagedHandler(Entity entity);
    //Talents
    //Shield
    public static event ShieldActivationHandler onShieldActivationE;
    public delegate void ShieldActivationHandler(Entity entity);

    public string _entityName = "entity";
    public string _entityClass = "entity";

    public float _defaultHealth = 10;
    public float _currentHealth = 10;
    public float _defaultShield = 10;
    public float _currentShield = 10;

    public List<EntityStat> _entityStats = new List<EntityStat>();

    //Selects which entry of the entity stats is active.
    public int currentActiveStat = 0;

    public float _scoreValue = 1;

    public bool _dead;
    public enum EntityType
    {
        Friendly,
        Enemy
    }

    public EntityType _entityType;

    //Icon
    public Sprite _entityIcon;

    FriendlyEntity _entityF;
    EnemyEntity _entityE;

    //Firing
    public bool _shooting;

    //Health and shield
    public float _healthRegenRate;
    public float _healthInterval;
    float _currentHealthInterval;


    public float _shieldRegenRate;
    public float _shieldInterval;
    public float _currentShieldInterval;

    //MAIN BARREL OBJ
    public Transform _barrelObj;
    public List<Transform> _barrelObjs = new List<Transform>();

    public List<Transform> _specialBarrelObjs = new List<Transform>();


    //New method for swapping different types of ships
    [HideInInspector]
    public GameObject _thisObj;

    //Invaders will need to scale up all enemy ships to indicate a huge ship
    public Transform[] _rescaledObjects;

    //WEAPONS
    Weapon _weapon;
    Weapon _specialWeapon;

    [HideInInspector]
    public Entity _target;
    //The target that we are currently shooting at
    public Entity _currentTarget;

    //Specifies whether we are shooting at an enemy ship or a portal
    public bool _shootingAtEnemyShip;

    public GameObject _weaponObj;
    public GameObject _weaponMesh;
    public GameObject _specialWeaponObj;
    public GameObject _specialWeaponMesh;

    //SHIELD
    public GameObject _shieldObj;
    public bool _shieldUnlocked;
    GameObject _spawnedShieldObj;
    public bool _shieldActivated;

    public GameObject _damagedShipObj;
    GameObject _spawnedDamagedShipObj;
    bool _damagedShipObjSpawned;

    public GameObject _deadEffectObj;
    public GameObject _deadEffectAudioObj;

    //Move into new position
    bool _movingToPos;

    int _scoreFix;

    public virtual void Awake()
    {
        _thisObj = gameObject;
    }

    /// <summary>
    /// Rebuilds the maximums from the perk bonus and fills health and shield, so calling it again
    /// stacks the perk bonus on the already raised defaults.
    /// </summary>
    public void Init()
    {
        _dead = false;

        //Set defaults
        _defaultHealth = GetFullHealth();
        _currentHealth = _defaultHealth;

        _defaultShield = GetFullShield();
        _currentShield = _defaultShield;

        _currentHealthInterval = 0;
        _currentShieldInterval = 0;
    }

    //Configures the ship size for invaders game type where ships are scaled during the invaders game type.
    public void ConfigureShipSize(GameObject obj)
    {
        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            // Only transforms listed in _rescaledObjects get resized, so parts that are not listed
            // keep their authored scale.
            float sizeValue = 1;
            if (IsFriendly())
            {
                sizeValue = GameControl._instance._gameInvadersPlayerScale;
            }
            else
            {
                sizeValue = GameControl._instance._gameInvadersEnemyScale;
            }

            //Customise to resize specific objects
            foreach (Transform t in obj.GetComponentsInChildren<Transform>())
            {
                bool transformFound = false;
                foreach (var r in _rescaledObjects)
                {
                    if (t == r)
                    {
                        transformFound = true;
                        break;
                    }
                }

                if (transformFound)
                {
                    t.localScale = new Vector3(sizeValue, sizeValue, sizeValue);
                }
            }
        }
    }

    //Spawns and assigns weapons to each barrel object
    public void SpawnWeapons()
    {
        foreach (var barrel in _barrelObjs)
        {
            if (_weaponObj)
            {
                ConfigureWeaponObj(barrel);
            }

            if (_weaponMesh)
            {
                ConfigureWeaponMesh(barrel);
            }
        }

        foreach(var barrel in _specialBarrelObjs)
        {
            if (_specialWeaponObj)
            {
                ConfigureSpecialWeaponObj(barrel);
            }

            if (_specialWeaponMesh)
            {
                ConfigureSpecialWeaponMesh(barrel);
            }
        }
    }

    void ConfigureWeaponObj(Transform barrel)
    {
        // The prefab field is overwritten with the spawned copy, so a second barrel clones that
        // copy and the field ends up holding only the last spawned instance.
        _weaponObj = ObjectPoolManager.Spawn(_weaponObj, _weaponObj.transform.position, _weaponObj.transform.rotation);
        _weaponObj.transform.SetParent(barrel);
        _weapon = _weaponObj.GetComponentInChildren<Weapon>();
    }

    void ConfigureWeaponMesh(Transform barrel)
    {
        _weaponMesh = ObjectPoolManager.Spawn(_weaponMesh, _weaponMesh.transform.position, _weaponMesh.transform.rotation);
        _weaponMesh.transform.SetParent(barrel);
        // Zeroing local position and rotation seats the mesh exactly on the barrel's origin.
        _weaponMesh.transform.localPosition = Vector3.zero;
        _weaponMesh.transform.localEulerAngles = Vector3.zero;
    }

    void ConfigureSpecialWeaponObj(Transform barrel)
    {
        _specialWeaponObj = ObjectPoolManager.Spawn(_specialWeaponObj, _specialWeaponObj.transform.position, _specialWeaponObj.transform.rotation);
        _specialWeaponObj.transform.SetParent(barrel);
        _specialWeapon = _specialWeaponObj.GetComponentInChildren<Weapon>();
    }

    void ConfigureSpecialWeaponMesh(Transform barrel)
    {
        _specialWeaponMesh = ObjectPoolManager.Spawn(_specialWeaponMesh, _specialWeaponMesh.transform.position, _specialWeaponMesh.transform.rotation);
        _specialWeaponMesh.transform.SetParent(barrel);
        _specialWeaponMesh.transform.localPosition = Vector3.zero;
        _specialWeaponMesh.transform.localEulerAngles = Vector3.zero;
    }

    public virtual void Start()
    {
        if (onShieldActivationE != null)
            onShieldActivationE(this);
    }

    public virtual void OnEnable()
    {

    }

    public virtual void OnDisable()
    {
    }

    public virtual void Update()
    {

    }

    public virtual void FixedUpdate()
    {
        //BACKGROUND REGENERATION

        //Health
        if (_healthRegenRate > 0 && _currentHealthInterval > 0)
        {
            _currentHealth = _currentHealth + GetHealthRegenRate() * Time.fixedDeltaTime;
            // Clamping keeps regenerated health between 0 and the maximum, so a full ship stays
            // full.
            _currentHealth = Mathf.Clamp(_currentHealth, 0, _defaultHealth);
            if (IsFriendly())
            {
                if (onDamagedE != null)
                    onDamagedE(this);
            }
        }
        _currentHealthInterval -= Time.fixedDeltaTime;

        //Shield
        if (_defaultShield > 0 && _shieldRegenRate > 0 && _currentShieldInterval > 0)
        {
            _currentShield = _currentShield + GetShieldRegenRate() * Time.fixedDeltaTime;
            _currentShield = Mathf.Clamp(_currentShield, 0, _defaultShield);
            if (IsFriendly())
            {
                if (onDamagedE != null)
                    onDamagedE(this);
            }
        }
        _currentShieldInterval -= Time.fixedDeltaTime;
    }

    //ALLOWS US TO BE ABLE TO TARGET AN ENEMY SHIP INSTEAD OF A PORTAL
    //This is used at the end of the offensive game where we target the enemy ship instead of the portal
    public void TargetEnemyShip()
    {
        _shootingAtEnemyShip = true;
    }

    public void ShootWeapon()
    {
        if (!_weaponObj)
            return;

        if (!_weapon)
            return;

        //Only play sound effect with the first barrel to prevent too many sound effects
        bool soundActivated = false;
        foreach (var barrel in _barrelObjs)
        {
            if (!soundActivated)
            {
                _weapon.Shoot(barrel, true);
                soundActivated = true;
            }
            else
            {
                _weapon.Shoot(barrel, false);
            }
        }
    }

    public void ShootSpecial()
    {

        if (!_specialWeaponObj)
            return;

        //Only play sound effect with the first barrel to prevent too many sound effects
        bool soundActivated = false;
        foreach (var barrel in _specialBarrelObjs)
        {
            if (!soundActivated)
            {
                _specialWeapon.Shoot(barrel, true);
                soundActivated = true;
            }
            else
            {
                _specialWeapon.Shoot(barrel, false);
            }
        }
    }

    public void ActivateShield()
    {
        if (!_shieldObj)
            return;

        if (!_shieldUnlocked)
            return;

        // An empty shield cannot be raised, and the _shieldActivated check stops a second shield
        // object being spawned.
        if (_currentShield <= 0)
            return;

        if (_shieldActivated)
            return;

        _shieldActivated = true;
        SpawnShield();

        if (onShieldActivationE != null)
            onShieldActivationE(this);
    }

    void SpawnShield()
    {
        if (_currentShield > 0)
        {
            if (_shieldActivated)
            {
                _spawnedShieldObj = Instantiate(_shieldObj, transform.position, Quaternion.identity);
                _spawnedShieldObj.transform.parent = this.transform;

                //Rescale shield object based on ship
                if (GameControl._instance._gameType == GameControl.GameType.Invaders)
                {
                    // Shields always use the player scale in Invaders mode, whichever ship spawns
                    // them.
                    float sizeValue = GameControl._instance._gameInvadersPlayerScale;
                    //Customise to resize specific objects
                    foreach (Transform t in _spawnedShieldObj.GetComponentsInChildren<Transform>())
                    {
                        t.localScale = new Vector3(sizeValue, sizeValue, sizeValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// This class just handles calculations, such as determining what the damage will be.
    /// DamageHealth is what actually damages the ship
    /// </summary>
    /// <param name="_dmg">The dmg value that will be inflicted</param>
    public void ApplyDamage(float _dmg)
    {
        //No dmg for tutorial mode
        if (GameStateManager.GameState == GameState.Tutorial && IsFriendly())
            return;

        // The tutorial check comes first so a friendly ship cannot lose health or be killed during
        // the tutorial.
        DamageHealth(_dmg);

        // A ship already dead is not killed again by a later hit.
        if (_currentHealth <= 0 && !_dead)
        {
            if (IsFriendly())
            {
                Dead();
            }
            else
            {
                Dead();
            }
        }
    }

    IEnumerator DeathSequence()
    {
        float speed = 200;
        GetComponent<Rigidbody>().freezeRotation = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;

        GetComponent<Rigidbody>().AddForce(Vector3.left * speed);

        yield return new WaitForSeconds(2);
        Dead();
    }

    void ApplyDamagedEffect()
    {
        if (_damagedShipObj)
        {
            // The damaged effect appears below half health and is removed once healing brings the
            // ship back to half or more; the flag stops it spawning twice.
            if (_currentHealth >= _defaultHealth/2)
            {
                if (_spawnedDamagedShipObj)
                {
                    Destroy(_spawnedDamagedShipObj);
                    _damagedShipObjSpawned = false;
                }
            }
            else
            {
                if (!_damagedShipObjSpawned)
                {
                    _spawnedDamagedShipObj = Instantiate(_damagedShipObj, transform.position, Quaternion.identity, transform);
                    _damagedShipObjSpawned = true;
                }
            }
        }
    }

    public void RestoreHealth(float _value)
    {
        // For example, with 10 maximum and 8 current, restoring 5 gives 10, not 13.
        _currentHealth = Mathf.Clamp(_currentHealth + _value, 0, _defaultHealth);
        ApplyDamagedEffect();

        if (onDamagedE != null)
            onDamagedE(this);
    }

    public void RestoreShield(float _value)
    {
        _currentShield = Mathf.Clamp(_currentShield + _value, 0, _defaultShield);

        if (onDamagedE != null)
            onDamagedE(this);

        if (onShieldActivationE != null)
            onShieldActivationE(this);
    }

    /// <summary>
    /// This method damages the ship. It does NOT handle when the ship should be destroyed which is in ApplyDamage.
    /// The ApplyDamage's purpose is to apply all calculations and determine what the damage should be, such as if the player has a shield, what the regen rate
    /// is, etc.
    /// Parameter _dmg is how much damage we want to inflict on the ship depending on what has been calculated already in ApplyDamage.
    /// </summary>
    void DamageHealth(float _dmg)
    {
        //No dmg inflicted with tutorial mode
        if (GameStateManager.GameState == GameState.Tutorial && IsFriendly())
            return;

        // Damage goes to the shield first, and only the amount left over reaches health; for
        // example, with 10 damage against a 4 point shield, 6 is taken from health.
        float _rem = _dmg;

        //Only apply shield damage if it's activated
        if (_currentShield > 0 && _shieldActivated)
        {
            if (_dmg > _currentShield)
            {
                //Apply all damage onto shield
                _rem = _dmg - _currentShield;
            }
            else
            {
                //Apply shield damage only
                _rem = 0;
            }

            // The full damage is taken from the shield, so it can go below zero; the overflow has
            // already been passed on through _rem.
            _currentShield -= _dmg;

            if (onShieldActivationE != null)
                onShieldActivationE(this);
        }
        else if (IsFriendly() && _spawnedShieldObj && _shieldActivated)
        {
            Destroy(_spawnedShieldObj);
            _shieldActivated = false;

            if (onShieldActivationE != null)
                onShieldActivationE(this);
        }

        _currentHealth -= _rem;

        ApplyDamagedEffect();

        if (IsFriendly())
        {
            if (_currentShield <= 0)
            {
                if (_spawnedShieldObj)
                {
                    ObjectPoolManager.Unspawn(_spawnedShieldObj);
                    _shieldActivated = false;

                    if (onShieldActivationE != null)
                        onShieldActivationE(this);
                }
            }
        }

        if (onDamagedE != null)
            onDamagedE(this);

        // Every hit restarts the regeneration windows, so health and shield regenerate for
        // _healthInterval and _shieldInterval seconds after the latest hit.
        _currentHealthInterval = _healthInterval;
        _currentShieldInterval = _shieldInterval;
    }

    //MOVEMENT
    //Shields and ships for play and enemy use this method
    public System.Collections.IEnumerator MoveToPosition(Transform _transform, Vector3 position, float timeToMove)
    {
        // Only one move runs at a time; a call made while a move is underway returns at once and
        // its target is ignored.
        if (_movingToPos)
            yield break;

        _movingToPos = true;

        var t = 0f;
        while (t < 1)
        {
            t += Time.deltaTime / timeToMove;

            // Only x and y move toward the target, and z stays where it is.
            _transform.position = Vector3.Lerp(_transform.position, new Vector3(position.x, position.y, _transform.position.z), t);

            yield return null;
        }

        _movingToPos = false;
    }


    public void Dead()
    {
        //If this entity has a camera, deactivate it first on death. This won't work for enemy ship.
        if (GetComponentInChildren<Camera>())
        {
            // The camera is unparented so it survives the ship being destroyed or deactivated.
            GetComponentInChildren<Camera>().transform.parent = null;
        }

        _dead = true;

        float delay = 0f;

        //Spawn death effect
        if (_deadEffectObj != null)
        {
            float sizeValue = 1;

            _deadEffectAudioObj = ObjectPoolManager.Spawn(_deadEffectObj, transform.position, transform.rotation);
            if (GameControl._instance._gameType == GameControl.GameType.Invaders)
            {
                sizeValue = GameControl._instance._gameInvadersEnemyScale;
                _deadEffectAudioObj.transform.localScale = new Vector3(sizeValue, sizeValue, sizeValue);
            }
        }

        //Enemy with delay due to dead state
        if (_entityE != null)
        {
            // The delay comes from EnemyDestroyed, which always returns 0 in the code shown.
            delay = _entityE.EnemyDestroyed();
        }

        //Player
        if (_entityF != null)
        {
            _entityF.Destroy();
        }

        if (onDestroyedE != null)
            onDestroyedE(this);

        // Coroutines cannot start on an inactive object, so an entity that is already disabled
        // skips the removal step.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(_Dead(delay));
        }
    }

    public IEnumerator _Dead(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        //Enemy
        if (IsEnemy())
        {
            // _scoreFix makes sure score, collectables and the speed event happen only once, even
            // if Dead runs more than once before the object is destroyed.
            if (_scoreFix == 0)
            {
                _scoreFix++;
                if (GameControl._instance._gameType == GameControl.GameType.Invaders)
                {
                    ScoreManager.ApplyScore(_scoreValue);

                    //Spawn collectables at once instead of additional time delay
                    Spawner.instance.SpawnRandomCollectable(transform);

                    if (onSpeedDestroyedE != null)
                        onSpeedDestroyedE();
                }
            }

            Destroy(_thisObj);
        }
        else
        {
            PerkManager.instance.DeactivatePerks();
            var _source = _deadEffectAudioObj.GetComponent<AudioSource>();

            // This reads the audio clip from the death effect, so a player without _deadEffectObj
            // has no object to take it from.
            AudioManager.DeathVolumeControl(_source.clip.length/2);
            _thisObj.SetActive(false);
        }
    }

    float GetFullHealth()
    {
        // Each maximum is the base value plus the perk bonus, or just the base value when there is
        // no PerkManager.
        if (PerkManager.instance)
            return (_defaultHealth + PerkManager.instance.GetPerkValue(_defaultHealth));

        return _defaultHealth;
    }

    float GetFullShield()
    {
        if (PerkManager.instance)
            return (_defaultShield + PerkManager.instance.GetPerkValue(_defaultShield));

        return _defaultShield;
    }

    float GetHealthRegenRate()
    {
        if (PerkManager.instance)
            return (_healthRegenRate + PerkManager.instance.GetPerkValue(_healthRegenRate));

        return _healthRegenRate;
    }

    float GetShieldRegenRate()
    {
        if (PerkManager.instance)
            return (_shieldRegenRate + PerkManager.instance.GetPerkValue(_shieldRegenRate));

        return _shieldRegenRate;
    }

    float GetHealthInterval()
    {
        return _healthInterval;

    }

    float GetShieldInterval()
    {
        return _shieldInterval;

    }

    public float GetMovementSpeed()
    {
        // All movement stats come from the _entityStats entry picked by currentActiveStat, so that
        // index has to be within the list.
        return _entityStats[currentActiveStat]._currentMovementSpeed;
    }

    public void SetMovementSpeed(float _value)
    {
        // Despite its name, this adds _value to the current speed instead of replacing it.
        _entityStats[currentActiveStat]._currentMovementSpeed = _entityStats[currentActiveStat]._currentMovementSpeed + _value;
    }

    public void ResetMovementSpeed()
    {
        _entityStats[currentActiveStat]._currentMovementSpeed = _entityStats[currentActiveStat]._defaultMovementSpeed;
    }

    public float GetMovementSpeedIncrease()
    {
        return _entityStats[currentActiveStat]._speedIncrease;
    }

    public float GetMovementSpeedIncreaseTime()
    {
        return _entityStats[currentActiveStat]._speedIncreaseTime;
    }

    public float GetMoveToSideDistance()
    {
        return _entityStats[currentActiveStat]._moveToSideDistance;
    }

    public float GetMoveToSideRotationSpeed()
    {
        return _entityStats[currentActiveStat]._moveToSideRotationSpeed;
    }

    public bool IsFriendly()
    {
        return _entityType == EntityType.Friendly ? true : false;
    }

    public bool IsEnemy()
    {
        return _entityType == EntityType.Enemy ? true : false;
    }

    public void SetEntityType(FriendlyEntity entity)
    {
        _entityF = entity;
        _entityType = EntityType.Friendly;
    }

    public void SetEntityType(EnemyEntity entity)
    {
        _entityE = entity;
        _entityType = EntityType.Enemy;
    }

    public FriendlyEntity GetFriendlyEntity()
    {
        return _entityF;
    }

    public EnemyEntity GetEnemyEntity()
    {
        return _entityE;
    }

    public static event SpeedHandler onSpeedDestroyedE;
    public delegate void SpeedHandler();
}

[Serializable]
public class EntityStat
{
    public float _defaultMovementSpeed = 5;
    public float _currentMovementSpeed = 5;
    public float _speedIncrease = 0.05f;
    public float _speedIncreaseTime = 2;

    public float _moveToSideDistance = 0.5f;
    public float _moveToSideRotationSpeed = 0.5f;

    public EntityStat Clone()
    {
        return new EntityStat
        {
            _defaultMovementSpeed = this._defaultMovementSpeed,
            _currentMovementSpeed = this._currentMovementSpeed,
            _speedIncrease = this._speedIncrease,
            _speedIncreaseTime = this._speedIncreaseTime,
            _moveToSideDistance = this._moveToSideDistance,
            _moveToSideRotationSpeed = this._moveToSideRotationSpeed
        };
    }
}
