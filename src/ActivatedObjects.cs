/*
 * Tracks which primary, secondary and shield unlockables are fitted to the currently selected
 * ship, and keeps the ship and the saved loadout in step with them. LoadActivationObjects clears
 * the three slots. It then refits each slot from the keys LoadoutData holds for the ship's name.
 * ActivateObject empties the matching slot on the ship, fits the new item and writes it back to
 * the loadout. GetActivationStatus lets callers ask whether a given item is the one fitted, and
 * PreGameStartCheck copies the ship's own fitted items into the slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivatedObjects : MonoBehaviour
{
    public Unlockable _primaryWeapon;
    public Unlockable _secondaryWeapon;
    public Unlockable _defence;
    public List<ShipLoadout> _shipLoadout;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one every static caller reaches.
    /// </summary>
    public static ActivatedObjects instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only slots the ship reports as active are overwritten; a slot whose status is false keeps
    /// whatever value it held before.
    /// </summary>
    public void PreGameStartCheck()
    {
        FriendlyEntity obj = GameControl._instance._selectedShip;

        if (obj.GetShieldStatus())
        {
            _defence = obj.GetShieldUnlockable();
        }

        if (obj.GetPrimaryWeaponStatus())
        {
            _primaryWeapon = obj.GetPrimaryWeaponUnlockable();
        }

        if (obj.GetSecondaryWeaponStatus())
        {
            _secondaryWeapon = obj.GetSecondaryWeaponUnlockable();
        }
    }

    /// <summary>
    /// True only when all three conditions hold: the item's type matches a slot, the ship reports
    /// that slot active, and the item is the one stored there. Shield and primary compare the
    /// Unlockable reference, while secondary compares _unlockKey, so another instance with the same
    /// key also counts.
    /// </summary>
    public bool GetActivationStatus(GameObject obj)
    {
        FriendlyEntity repObj = GameControl._instance._selectedShip;

        if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Shield && repObj.GetShieldStatus() && obj.GetComponent<Unlockable>() == _defence)
        {
            return true;
        }
        else if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Primary && repObj.GetPrimaryWeaponStatus() && obj.GetComponent<Unlockable>() == _primaryWeapon)
        {
            return true;
        }
        else if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Secondary && repObj.GetSecondaryWeaponStatus() && obj.GetComponent<Unlockable>()._unlockKey == _secondaryWeapon._unlockKey)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Clearing first matters when no key is saved for a slot: GetUnlockableObj then gives null,
    /// ActivateObject returns early, and the slot ends up empty instead of holding the previous
    /// ship's item.
    /// </summary>
    public void LoadActivationObjects()
    {
        _primaryWeapon = null;
        _secondaryWeapon = null;
        _defence = null;

        ActivateObject(UnlockManager.instance.GetUnlockableObj(LoadoutData.control.GetPrimaryUnlockKey(GameControl._instance._selectedShip._entityName)));
        ActivateObject(UnlockManager.instance.GetUnlockableObj(LoadoutData.control.GetSecondaryUnlockKey(GameControl._instance._selectedShip._entityName)));
        ActivateObject(UnlockManager.instance.GetUnlockableObj(LoadoutData.control.GetDefenceUnlockKey(GameControl._instance._selectedShip._entityName)));

    }

    public void ActivateObject(GameObject obj)
    {
        if (obj == null)
            return;

        // The ship's slot is emptied before the new item is fitted, so switching items never
        // leaves the old one running alongside it.
        DeactivateObject(obj);

        if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Primary)
        {
            _primaryWeapon = obj.GetComponent<Unlockable>();
            GameControl._instance._selectedShip.ActivatePrimaryWeapon(obj.GetComponent<Unlockable>());
        }
        else if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Secondary)
        {
            _secondaryWeapon = obj.GetComponent<Unlockable>();

            GameControl._instance._selectedShip.ActivateSecondaryWeapon(obj.GetComponent<Unlockable>());

        }
        else if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Shield)
        {
            _defence = obj.GetComponent<Unlockable>();
            GameControl._instance._selectedShip.ActivateShield(obj.GetComponent<Unlockable>());
        }

        // Runs for every non-null object, whatever its type, so the choice is saved as well as
        // applied.
        LoadoutData.control.AddToLoadout(GameControl._instance._selectedShip, obj.GetComponent<Unlockable>());
    }

    /// <summary>
    /// Expects a non-null object with an Unlockable; types other than the three slot types change
    /// nothing.
    /// </summary>
    public void DeactivateObject(GameObject obj)
    {
        if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Primary)
        {

            GameControl._instance._selectedShip.DeactivatePrimaryWeapon();

        }
        else if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Secondary)
        {

            GameControl._instance._selectedShip.DeactivateSecondaryWeapon();

        }
        else if (obj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Shield)
        {

            GameControl._instance._selectedShip.DeactivateShield();

        }
    }
}
