/*
 * Drives the player ship: it moves it, aims it, reacts to pickups and hits, and fits or removes
 * weapon and shield attachments. Update hands the ship to ControlManager for input. FixedUpdate
 * pushes it forward in Highway mode, awards score by distance and turns the barrels toward the
 * current target. Targeting takes two steps: the Spawner event stores the newest enemy,
 * TargetEnemyShip makes it current, and any enemy's destruction clears it. Each slot is a child
 * transform, and an Unlockable under it marks what is fitted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FriendlyEntity : Entity
{
    private enum MovementDirection
    {
        Left,
        Right,
    }
    /// <summary>
    /// Set by the last Highway side move and passed to RotateSideways to choose the roll direction.
    /// </summary>
    private MovementDirection _movementDirection;

    public bool _rotateWhenMovingSideways;
    /// <summary>
    /// True while a roll runs, so a roll requested meanwhile is dropped instead of stacked.
    /// </summary>
    private bool _rotating;
    public bool _targettingEnemyShip;
    /// <summary>
    /// Z position of the last distance award; reset to 0 whenever the environment changes.
    /// </summary>
    private float _distance;

    public List<Transform> _primaryWeaponTransforms;
    public List<Transform> _secondaryWeaponTransforms;
    public Transform _shieldTransform;

    public GameObject _warpEffect;

    [SerializeField]
    private float _timeToMoveSideways = 0.15f;

    public delegate void WeaponAmmoEmpty(float value);
    /// <summary>
    /// Raised with 0 when GetPrimaryWeaponStatus finds nothing on the first primary mount;
    /// _SpecialAmmoEmpty does the same for the secondary mounts.
    /// </summary>
    public static event WeaponAmmoEmpty _AmmoEmpty;

    public delegate void SpecialAmmoEmpty(float value);
    public static event SpecialAmmoEmpty _SpecialAmmoEmpty;

    /// <summary>
    /// Z spacing between distance awards; with 1 and _distance at 0, the first award fires at z =
    /// 1.
    /// </summary>
    public float _distanceTravelledCheckpoint = 1f;
    public float _distanceTravelledScoreAward = 1f;

    public override void Awake()
    {
        SetEntityType(this);

        base.Awake();

        Init();

        // Started once here. IncreaseSpeed keeps restarting itself only while the state is
        // Playing, and the chain ends the first time it is not.
        StartCoroutine(IncreaseSpeed());
    }

    public override void Start()
    {
        // Replaces Entity.Start without calling it. Weapons and ship size are set up only in
        // Intro, Playing or Tutorial, and skipped in any other state.
        if (GameStateManager.GameState == GameState.Intro || GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {
            SpawnWeapons();
            ConfigureShipSize(gameObject);
        }
    }

    public override void Update()
    {
        base.Update();

        if(GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
        {
            // Input is read only while Playing or in Tutorial.
            ControlManager.instance.CheckInput(GetFriendlyEntity());
        }
    }

    private void FixedUpdate()
    {
        base.FixedUpdate();

        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Tutorial)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so each physics tick
                // moves the ship speed times that step.
                transform.position += transform.forward * (Time.deltaTime * GetMovementSpeed());
            }

            // Distance is checked in every state in Highway mode, though the ship only moves
            // forward while Playing or in Tutorial.
            CheckDistanceTravelled();
        }

        if(_currentTarget != null)
        {
            foreach (Transform t in _barrelObjs)
            {
                // Barrels keep facing the target each tick until ResetEnemyShipTarget clears it.
                t.LookAt(_currentTarget.transform);
            }
        }
    }

    

    void OnEnable()
    {
        // These events are static, so OnDisable removes the handlers; without that, a disabled or
        // destroyed ship would still receive them.
        Environment._EnvironmentChanged += ResetDistanceTravelled;
        Spawner.onEnemySpawnedE += SetCurrentEnemy;
        Entity.onDestroyedE += ConfirmEnemyShip;
    }

    private void OnDisable()
    {
        Environment._EnvironmentChanged -= ResetDistanceTravelled;
        Spawner.onEnemySpawnedE -= SetCurrentEnemy;
        Entity.onDestroyedE -= ConfirmEnemyShip;
    }

    void SetCurrentEnemy(EnemyEntity enemy)
    {
        // Only records the newest spawned enemy; aim does not change until TargetEnemyShip copies
        // it into _currentTarget.
        _target = enemy;
    }

    public void MoveLeft()
    {
        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            // Highway side moves stop once x reaches -1; a left press there does nothing.
            if (transform.position.x <= -1f)
            {
                return;
            }

            _movementDirection = MovementDirection.Left;
            StopCoroutine("MoveToPosition");
            // Glides GetMoveToSideDistance to the left over _timeToMoveSideways seconds, measured
            // from the current x, so a press made mid-glide starts from wherever the ship is.
            StartCoroutine(MoveToPosition(transform, new Vector3(transform.position.x - GetMoveToSideDistance(), transform.position.y, transform.position.z), _timeToMoveSideways));

            if (_rotateWhenMovingSideways)
            {
                // The roll is skipped with the first-person camera on, since that camera is a
                // child of the ship and would turn with it.
                if (!GameControl._instance.fpsEnabled)
                {
                    StartCoroutine(RotateSideways(GetMoveToSideRotationSpeed(), _movementDirection));
                }
            }
        }

        if(GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            if (transform.position.x <= -GameControl._instance._gameInvadersMovementConstraints)
            {
                return;
            }

            // Each call moves Time.deltaTime units; with the default constraint of 0.5, left moves
            // stop once x is at or below -0.5.
            var step = 1F * Time.deltaTime;
            Vector3 dest = Vector3.zero;
            dest.x = -1;
            transform.position += dest * step;
        }
    }

    public void MoveRight()
    {
        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            if (transform.position.x >= 1f)
            {
                return;
            }

            _movementDirection = MovementDirection.Right;
            StopCoroutine("MoveToPosition");
            StartCoroutine(MoveToPosition(transform, new Vector3(transform.position.x + GetMoveToSideDistance(), transform.position.y, transform.position.z), _timeToMoveSideways));

            if (_rotateWhenMovingSideways)
            {
                if (!GameControl._instance.fpsEnabled)
                {
                    StartCoroutine(RotateSideways(GetMoveToSideRotationSpeed(), _movementDirection));
                }
            }
        }

        if(GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            if (transform.position.x >= GameControl._instance._gameInvadersMovementConstraints)
            {
                return;
            }

            var step = 1F * Time.deltaTime;
            Vector3 dest = Vector3.zero;
            dest.x = 1;            
            transform.position += dest * step;
        }
    }

    /// <summary>
    /// Rolls one full turn about the forward axis over duration seconds; e.g. with duration 0.4, at
    /// t = 0.2 the roll is at 180 degrees. Right and left use opposite axes, so they turn opposite
    /// ways.
    /// </summary>
    IEnumerator RotateSideways(float duration, MovementDirection _moveDir)
    {
        if (_rotating)
        {
            yield break;
        }

        _rotating = true;

        Quaternion startRot = transform.rotation;
        float t = 0.0f;

        while (t < duration)
        {
            t += Time.deltaTime;
            if (_moveDir == MovementDirection.Right)
            {
                transform.rotation = startRot * Quaternion.AngleAxis(t / duration * 360F, -transform.forward);
            }
            else
            {
                transform.rotation = startRot * Quaternion.AngleAxis(t / duration * 360F, transform.forward);
            }
            yield return null;
        }
        // Snapping back to startRot removes the overshoot left when the last frame pushes t past
        // duration.
        transform.rotation = startRot;

        _rotating = false;
    }

    public void TargetEnemyShip()
    {
        _targettingEnemyShip = true;
        _currentTarget = _target;
    }

    public void ConfirmEnemyShip(Entity entity)
    {
        // Any enemy's destruction clears the aim, even one that was not the target.
        if (entity.IsEnemy())
        {
            ResetEnemyShipTarget();
        }
    }

    public void ResetEnemyShipTarget()
    {
        _targettingEnemyShip = false;
        _currentTarget = null;
    }

    IEnumerator IncreaseSpeed()
    {
        if(GameStateManager.GameState == GameState.Playing)
        {
            SetMovementSpeed(GetMovementSpeedIncrease());
            
            yield return new WaitForSeconds(GetMovementSpeedIncreaseTime());
            StartCoroutine(IncreaseSpeed());
        }
    }

    private void ResetDistanceTravelled()
    {
        _distance = 0;
    }

    private void CheckDistanceTravelled()
    {
        // Awards once z is at least one checkpoint past the last award. E.g. with checkpoint 1 and
        // _distance 3.2, z = 4.1 gives no award, while z = 4.2 awards and sets _distance to 4.2.
        if (transform.position.z -_distanceTravelledCheckpoint >= _distance)
        {
            _distance = transform.position.z;
            ScoreManager.ApplyScore(_distanceTravelledScoreAward);
        }
    }

    public void Destroy()
    {
        // Totals are saved before the state turns Dead, and the state is set before
        // GameStatusChanged so that listeners read Dead.
        ScoreManager.SetFinalCoinTotal();
        ScoreManager.SetHighScore();
        GameStateManager.GameState = GameState.Dead;
        GameControl.GameStatusChanged();
    }

    public void ObtainCollectable(Collectable col)
    {
        // Ammo pickups need the matching weapon fitted, or InvalidCollect runs instead; every
        // other type is collected with no weapon.
        if(col._collectableType == Collectable.CollectableType.StandardAmmo)
        {
            if (_weaponObj)
            {
                col.Collect(this, _weaponObj.GetComponent<Weapon>());
            }
            else
            {
                col.InvalidCollect();
            }
        }
        else if(col._collectableType == Collectable.CollectableType.SpecialAmmo)
        {
            if (_specialWeaponObj)
            {
                col.Collect(this, _specialWeaponObj.GetComponent<Weapon>());
            }
            else
            {
                col.InvalidCollect();
            }
        }
        else
        {
            col.Collect(this, null);
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // The three checks are independent, so a collider carrying several of these components
        // triggers each matching response.
        if (c.gameObject.GetComponentInChildren<Collectable>())
        {
            Collectable col = c.gameObject.GetComponentInChildren<Collectable>();
            ObtainCollectable(col);
        }

        if (c.gameObject.GetComponentInChildren<Portal>())
        {
            Portal portal = c.gameObject.GetComponentInChildren<Portal>();
            portal.Transition(transform);
        }

        // Only colliders carrying both EnemyEntity and SpawnedObject hurt the ship here;
        // SpawnedObject types other than these three do nothing.
        if (c.gameObject.GetComponentInChildren<EnemyEntity>() && c.gameObject.GetComponentInChildren<SpawnedObject>())
        {
            if (c.gameObject.GetComponentInChildren<SpawnedObject>()._ObjectType == SpawnedObject.ObjectType.InstaDeath)
            {
                Dead();
            }
            else if (c.gameObject.GetComponentInChildren<SpawnedObject>()._ObjectType == SpawnedObject.ObjectType.Enemy)
            {
                ApplyDamage(c.gameObject.GetComponentInChildren<SpawnedObject>()._damageCaused);
                c.gameObject.GetComponentInChildren<SpawnedObject>().InstantiateEffect();
            }
            else if (c.gameObject.GetComponentInChildren<SpawnedObject>()._ObjectType == SpawnedObject.ObjectType.ForceField)
            {
                ApplyDamage(c.gameObject.GetComponentInChildren<SpawnedObject>()._damageCaused);
                c.gameObject.GetComponentInChildren<SpawnedObject>().InstantiateForcefieldEffect();
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponentInChildren<EnemyEntity>())
        {
            // A physical collision with an enemy deals damage equal to the ship's _defaultHealth.
            ApplyDamage(_defaultHealth);
        }
    }

    public void ActivatePrimaryWeapon(Unlockable unlockable)
    {
        // Removing the old attachments also nulls _weaponObj, which stays null if the new
        // unlockable has no linked weapon.
        DeactivatePrimaryWeapon();

        foreach (Transform t in _primaryWeaponTransforms)
        {
            // Places one copy per mount with local rotation zeroed to line up with the mount;
            // secondary copies keep world-identity rotation instead.
            GameObject unl = Instantiate(unlockable.gameObject, t.position, Quaternion.identity, t);
            unl.transform.localEulerAngles = Vector3.zero;
        }

        if (unlockable._linkedWeaponObj)
        {
            _weaponObj = unlockable._linkedWeaponObj.gameObject;
        }
    }

    public bool GetPrimaryWeaponStatus()
    {
        // Only the first mount is checked, so the list needs at least one entry.
        if (_primaryWeaponTransforms[0].GetComponentInChildren<Unlockable>())
        {
            return true;
        }
        else
        {
            if (_AmmoEmpty != null)
            {
                _AmmoEmpty(0);
            }

            return false;
        }
    }

    public Unlockable GetPrimaryWeaponUnlockable()
    {
        return FindUnlockable(_primaryWeaponTransforms[0]);
    }

    public void DeactivatePrimaryWeapon()
    {
        foreach (Transform t in _primaryWeaponTransforms)
        {
            Unlockable[] toRemove = t.GetComponentsInChildren<Unlockable>();

            foreach (Unlockable u in toRemove)
            {
                if (u.gameObject.transform.parent != null)
                {
                    // With one argument, this binds to UnityEngine.Object.Destroy, not to this
                    // class's parameterless Destroy.
                    Destroy(u.gameObject);
                }
            }
        }

        _weaponObj = null;
    }

    public void ActivateSecondaryWeapon(Unlockable unlockable)
    {
        DeactivateSecondaryWeapon();

        foreach (Transform t in _secondaryWeaponTransforms)
        {
            GameObject unl = Instantiate(unlockable.gameObject, t.position, Quaternion.identity, t);
        }

        if (unlockable._linkedWeaponObj)
        {
            _specialWeaponObj = unlockable._linkedWeaponObj.gameObject;
        }
    }

    public bool GetSecondaryWeaponStatus()
    {
        if (_secondaryWeaponTransforms[0].GetComponentInChildren<Unlockable>())
        {
            return true;
        }
        else
        {
            if(_SpecialAmmoEmpty != null)
            {
                _SpecialAmmoEmpty(0);
            }

            return false;
        }
    }

    public Unlockable GetSecondaryWeaponUnlockable()
    {
        return FindUnlockable(_secondaryWeaponTransforms[0]);
    }

    public void DeactivateSecondaryWeapon()
    {
        foreach (Transform t in _secondaryWeaponTransforms)
        {
            Unlockable[] toRemove = t.GetComponentsInChildren<Unlockable>();

            foreach (Unlockable u in toRemove)
            {
                if (u.gameObject.transform.parent != null)
                {
                    Destroy(u.gameObject);
                }
            }
        }

        _specialWeaponObj = null;
    }

    public void ActivateShield(Unlockable unlockable)
    {
        DeactivateShield();

        GameObject go = Instantiate(unlockable.gameObject, _shieldTransform.position, Quaternion.identity, _shieldTransform) as GameObject;
        // _shieldObj points at the source unlockable, not at the copy placed under
        // _shieldTransform.
        _shieldObj = unlockable.gameObject;       
    }

    public bool GetShieldStatus()
    {
        if(_shieldTransform.GetComponentInChildren<Unlockable>())
        {
            return true;
        }

        return false;
    }

    public Unlockable GetShieldUnlockable()
    {
        return FindUnlockable(_shieldTransform);
    }

    public void DeactivateShield()
    {
        Shield[] shields = _shieldTransform.GetComponentsInChildren<Shield>();
        foreach (Shield s in shields)
        {
            if (s.gameObject.transform.parent != null)
            {
                Destroy(s.gameObject);
            }
        }
        _shieldObj = null;
    }

    /// <summary>
    /// Returns the master-list Unlockable whose key matches the one fitted under tr and whose
    /// compatible ships include one named like the selected ship, or null. tr needs an Unlockable
    /// child, since its key is read for every entry.
    /// </summary>
    private Unlockable FindUnlockable(Transform tr)
    {
        foreach (Unlockable u in UnlockManager.instance._unlockables)
        {
            if (u._unlockKey == tr.GetComponentInChildren<Unlockable>()._unlockKey)
            {
                foreach (FriendlyEntity f in u._compatibleShips)
                {
                    if (f._entityName == GameControl._instance._selectedShip._entityName)
                    {
                        return u;
                    }
                }
            }
        }

        return null;
    }

    public void Warp()
    {
        // GameControl.Won calls this just before hiding the ship.
        ObjectPoolManager.Spawn(_warpEffect, transform.position, _warpEffect.transform.rotation);
    }
}
