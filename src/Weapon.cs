using UnityEngine;

/// <summary>
/// A mounted weapon: each shot spends one ammo and spawns the shot prefab at a barrel. A friendly
/// ship's weapon reports its ammo as a fraction of the maximum to the HUD.
/// </summary>
public class Weapon : MonoBehaviour
{
    public delegate void AmmoChanged(float value);
    public static event AmmoChanged _AmmoChanged;

    public delegate void SpecialAmmoChanged(float value);
    public static event SpecialAmmoChanged _SpecialAmmoChanged;

    public GameObject _shootObj;
    public AudioClip _shootClip;
    public bool _specialWeapon;

    public int _ammo = 30;
    public int _maxAmmo = 30;

    public void Shoot(Transform barrel, bool playSound)
    {
        if (_ammo <= 0)
            return;

        Entity owner = GetComponentInParent<Entity>();

        GameObject shot = ObjectPoolManager.Spawn(_shootObj, barrel.position, barrel.rotation);
        shot.GetComponent<ShootObject>().ShootBullet(owner);
        owner._shooting = true;

        _ammo--;
        AmmoUpdated(owner);

        if (playSound)
        {
            AudioManager.PlayClip(_shootClip);
        }
    }

    public void _IncreaseAmmo(int value)
    {
        _ammo = Mathf.Clamp(_ammo + value, 0, _maxAmmo);
        AmmoUpdated(GetComponentInParent<Entity>());
    }

    void AmmoUpdated(Entity owner)
    {
        if (!owner || !owner.IsFriendly())
            return;

        if (_specialWeapon)
        {
            if (_SpecialAmmoChanged != null)
                _SpecialAmmoChanged((float)_ammo / _maxAmmo);
        }
        else if (_AmmoChanged != null)
        {
            _AmmoChanged((float)_ammo / _maxAmmo);
        }
    }
}
