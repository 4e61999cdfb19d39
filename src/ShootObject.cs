/*
 * A projectile that damages the first other Entity it touches, splashes enemies around it, and may
 * turn toward further enemies before returning to the object pool. ShootBullet must run first: it
 * sets _srcEntity, which every trigger and hit path compares against, and it starts the forward
 * motion in FixedUpdate. Trigger callbacks skip the shooter and collectables, record the struck
 * Entity in _hitEntity and pass it to HitCheck or directly to Hit. Hit fixes the damage range,
 * damages the target, then hands the same range to AttackRadius before deciding whether to bounce
 * or unspawn.
 */
using UnityEngine;

public class ShootObject : MonoBehaviour
{
    /// <summary>
    /// When true the object does not move, and its damage comes from OnTriggerStay on every
    /// overlapping physics step.
    /// </summary>
    public bool _localisedSpawn;
    public GameObject _hitEffect;
    public Transform target;
    Vector3 targetPos;
    public bool _scale = true;
    public float _shootSpeed = 10;
    public float _shootMinDamage = 2;
    public float _shootMaxDamage = 5;
    public float _shootCooldown = 1;
    public float _aoeRadius = 5;
    public int _timesToBounce = 3;
    /// <summary>
    /// Multiplied by the game level to scale enemy damage in Invaders mode.
    /// </summary>
    private float _shootModifier = 0.1f;
    /// <summary>
    /// Radius of the bounce search. At zero or below no search runs and the bounce count does not
    /// advance.
    /// </summary>
    public float _searchDistance = 3;

    private Transform thisT;
    public AudioClip _shootAudio;
    /// <summary>
    /// Stays false until ShootBullet runs, so a freshly spawned shot does not move.
    /// </summary>
    bool _shot = false;
    Entity _srcEntity;
    EnemyEntity enemy;
    Entity _hitEntity;
    public bool _bounceAttack;
    /// <summary>
    /// With the default _timesToBounce of 3, hits one to three bounce (count 0, 1, 2 pass the
    /// check) and the fourth hit unspawns the shot.
    /// </summary>
    int _timesBounced = 0;
    public AudioClip _hitAudio;
    /// <summary>
    /// Working range rebuilt by each Hit. AttackRadius reads it, so it must run after the range is
    /// set.
    /// </summary>
    float _hitMinDamage;
    float _hitMaxDamage;

    private void Awake()
    {
        thisT = transform;

        if (_shootAudio)
        {
            AudioManager.PlayClip(_shootAudio);

        }
    }

    void FixedUpdate()
    {
        if (_shot == true && !_localisedSpawn)
        {
            // Invaders shots move at a fraction of the set speed: a speed of 10 becomes 4 units
            // per second.
            if (GameControl._instance._gameType == GameControl.GameType.Invaders)
            {
                transform.position += transform.forward * Time.deltaTime * _shootSpeed / 2.5f;
            }
            else
            {
                transform.position += transform.forward * Time.deltaTime * _shootSpeed;
            }

            // Height 0.5 is the exit limit. The shooter's _shooting flag is cleared before the
            // object goes back to the pool.
            if (transform.position.y >= 0.5f)
            {
                _srcEntity._shooting = false;
                ObjectPoolManager.Unspawn(gameObject);
            }
        }

    }

    public void ShootBullet(Entity entity)
    {
        _srcEntity = entity;
        _shot = true;
    }

    /// <summary>
    /// The shot takes on the target's rotation, so it flies along the direction the target faces.
    /// </summary>
    public void SetTarget(Transform _target)
    {
        target = _target;
        transform.rotation = _target.rotation;

    }

    void OnTriggerEnter(Collider c)
    {
        // Ignores the shooter's own colliders and anything carrying a Collectable.
        if (c.gameObject.GetComponentInParent<Entity>() == _srcEntity || c.gameObject.GetComponentInChildren<Collectable>() == true)
        {
            return;
        }
        // Setting _hitEntity here means HitCheck skips its own lookup.
        if (c.gameObject.GetComponentInParent<Entity>() && c.gameObject.GetComponentInParent<Entity>() != _srcEntity)
        {
            _hitEntity = c.gameObject.GetComponentInParent<Entity>();

            HitCheck(c);
        }

    }

    public void HitCheck(Collider c)
    {

        if (!_localisedSpawn)
        {
            // The lookup only happens when nothing is stored. A value left from an earlier hit is
            // kept.
            if (_hitEntity == null)
            {
                _hitEntity = c.gameObject.GetComponentInParent<Entity>();

            }
            // Enemy shots pass through ordinary Enemy ships and only damage other enemy subclasses.
            if (_srcEntity.IsEnemy() && _hitEntity.IsEnemy())
            {
                if (_hitEntity.GetComponent<EnemyEntity>()._subClass == EnemyEntity.SubClass.Enemy)
                {
                    return;
                }
                else
                {
                    Hit();
                }
            }
            else
            {
                Hit();
            }
        }
        else
        {

            // Localised spawns apply the shooter and collectable filters themselves and always
            // refresh _hitEntity.
            if (c.gameObject.GetComponentInParent<Entity>() == _srcEntity || c.gameObject.GetComponentInChildren<Collectable>() == true)
            {
                return;
            }

            if (c.gameObject.GetComponentInParent<Entity>() && c.gameObject.GetComponentInParent<Entity>() != _srcEntity)
            {
                _hitEntity = c.gameObject.GetComponentInParent<Entity>();
                Hit();
            }

        }
    }



    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.GetComponentInParent<Entity>() && c.gameObject.GetComponentInParent<Entity>() != _srcEntity)
        {
            _hitEntity = c.gameObject.GetComponentInParent<Entity>();
            // An enemy shot leaving an Environment-subclass enemy is deactivated directly, not
            // unspawned.
            if (_srcEntity.IsEnemy() && _hitEntity.IsEnemy() && _hitEntity.GetComponent<EnemyEntity>()._subClass == EnemyEntity.SubClass.Environment)
            {
                gameObject.SetActive(false);
            }
        }

    }

    private void OnTriggerStay(Collider c)
    {
        // Only localised spawns act here, so they deal damage on each step of overlap and are
        // never unspawned by Hit.
        if (_localisedSpawn)
        {

            if (c.gameObject.GetComponentInParent<Entity>() == _srcEntity || c.gameObject.GetComponentInChildren<Collectable>() == true)
            {
                return;
            }

            if (c.gameObject.GetComponentInParent<Entity>() && c.gameObject.GetComponentInParent<Entity>() != _srcEntity)
            {
                _hitEntity = c.gameObject.GetComponentInParent<Entity>();
                Hit();
            }

        }
    }

    public void Hit()
    {
        // Each Hit scales the set damage into the hit range, so repeated hits do not scale it
        // again. At level 5 the factor is 0.5, so a max of 5 becomes 2.5.
        _hitMinDamage = _shootMinDamage;
        _hitMaxDamage = _shootMaxDamage;
        if (GameControl._instance._gameType == GameControl.GameType.Invaders && _srcEntity.IsEnemy() == true)
        {
            _hitMaxDamage = _shootMaxDamage * (GameControl._instance.gameLevel * _shootModifier);
            _hitMinDamage = _shootMinDamage * (GameControl._instance.gameLevel * _shootModifier);
        }
        else if(GameControl._instance._gameType == GameControl.GameType.Invaders && _srcEntity.IsFriendly() == true)
        {
            // Each perk bonus is computed from the set value and added to it.
            _hitMaxDamage +=  PerkManager.instance.GetPerkValue(_shootMaxDamage);
            _hitMinDamage += PerkManager.instance.GetPerkValue(_shootMinDamage);
        }

        // Random.Range picks a float between both bounds. At level 10 the factor is 1.0, so the
        // range stays 2 to 5.
        _hitEntity.ApplyDamage(Random.Range(_hitMinDamage, _hitMaxDamage));


        // The hit audio plays only when a hit effect is set. The effect appears at the struck
        // entity's position with the prefab's rotation.
        if (_hitEffect)
        {
            float _scaleDefault = 1;

            GameObject effect = ObjectPoolManager.Spawn(_hitEffect, _hitEntity.transform.position, _hitEffect.transform.rotation);
            if (GameControl._instance._gameType == GameControl.GameType.Invaders)
            {
                _scaleDefault = GameControl._instance._gameInvadersEnemyScale;
                effect.transform.localScale = new Vector3(_scaleDefault, _scaleDefault, _scaleDefault);
            }

            PlayHitAudio();
        }

        // The splash uses the same scaled range and spares the primary target, which was just hit.
        AttackRadius();

        // Localised spawns remain after a hit. Moving shots either bounce or return to the pool.
        if (!_localisedSpawn)
        {
            if (_bounceAttack && _timesBounced < _timesToBounce)
            {
                if (_searchDistance > 0)
                {
                    Collider[] colliders = Physics.OverlapSphere(transform.position, _searchDistance);
                    if (colliders.Length > 0)
                    {

                        // The first qualifying enemy in collider order wins, and break ends the
                        // search.
                        for (int i = 0; i < colliders.Length; i++)
                        {
                            // The enemy just hit is passed over, so the shot turns to the next one.
                            if (colliders[i].gameObject.GetComponent<EnemyEntity>() && colliders[i].gameObject.GetComponent<EnemyEntity>() != _hitEntity)
                            {
                                // If that first other enemy is Environment, the loop still stops:
                                // the shot keeps its heading but the bounce is counted.
                                if (colliders[i].gameObject.GetComponent<EnemyEntity>()._subClass != EnemyEntity.SubClass.Environment)
                                {
                                    transform.LookAt(colliders[i].transform.position);
                                }
                                break;
                            }
                        }
                    }
                    _timesBounced++;
                }
            }
            else
            {
                // Mirrors the exit path in FixedUpdate.
                _srcEntity._shooting = false;
                ObjectPoolManager.Unspawn(gameObject);
            }
        }

    }

    void PlayHitAudio()
    {
        if (_hitAudio)
        {
            AudioManager.PlayClip(_hitAudio);
        }
    }


    void AttackRadius()
    {
        // A radius of zero or below disables the splash.
        if (_aoeRadius > 0)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, _aoeRadius);
            for (int i = 0; i < colliders.Length; i++)
            {
                // GetComponent looks only on the collider's own object, so enemies whose colliders
                // sit on child objects take no splash. Each splashed enemy rolls its own damage.
                EnemyEntity splashEnemy = colliders[i].gameObject.GetComponent<EnemyEntity>();
                // Enemy shots pass through ordinary Enemy ships here too, as in HitCheck.
                if (splashEnemy && splashEnemy._subClass != EnemyEntity.SubClass.Environment && splashEnemy != _hitEntity && !(_srcEntity.IsEnemy() && splashEnemy._subClass == EnemyEntity.SubClass.Enemy))
                {
                    splashEnemy.ApplyDamage(Random.Range(_hitMinDamage, _hitMaxDamage));
                }
            }
        }
    }

}
