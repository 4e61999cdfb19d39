/*
 * Keeps the list of unlockables and keeps their _unlocked flags in line with the saved data in
 * ObjectData. On Start, and after each successful unlock, every unlockable is checked. Owned ones
 * have their locked visuals at ship positions turned off and raise _ItemUnlocked. Others have
 * those visuals turned on. Unlocking checks the player's resources, records the key, syncs the
 * flags again and then deducts the cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockManager : MonoBehaviour
{
    public delegate void ItemUnlocked();
    /// <summary>
    /// Raised once for each unlocked item on every sync, not once for each new unlock.
    /// </summary>
    public static event ItemUnlocked _ItemUnlocked;

    public List<Unlockable> _unlockables;

    public static UnlockManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        IterateAndSetUnlockedObjects();
    }
    
    /// <summary>
    /// Returns the first unlockable that has the key and lists the selected ship, or null when none
    /// matches.
    /// </summary>
    public GameObject GetUnlockableObj(string name)
    {
        foreach (Unlockable obj in _unlockables)
        {
            if (obj._unlockKey == name)
            {
                foreach (FriendlyEntity ship in obj._compatibleShips)
                {
                    if (ship._entityName == GameControl._instance._selectedShip._entityName)
                    {
                        return obj.gameObject;
                    }
                }
            }
        }

        return null;
    }
    
    /// <summary>
    /// Compares the saved unlocked names with the selected ship's unlock key. The selected ship
    /// must have an Unlockable component.
    /// </summary>
    public bool GetSelectedShipUnlockStatus()
    {
        foreach (UnlockableObject unlockable in ObjectData.control._unlockedObjects)
        {
            if (unlockable._name == GameControl._instance._selectedShip.GetComponent<Unlockable>()._unlockKey)
            {
                return true;
            }
        }

        return false;
    }

    private void IterateAndSetUnlockedObjects()
    {
        foreach (Unlockable obj in _unlockables)
        {
            if(ObjectData.control.GetUnlockedObject(obj._unlockKey))
            {
                obj._unlocked = true;
                CameraMenu.instance.DeactivateVisualsAtShipPositions(obj);

                // The event is raised only when at least one handler is attached.
                if (_ItemUnlocked != null)
                {
                    _ItemUnlocked.Invoke();
                }
            }
            else
            {
                obj._unlocked = false;
                CameraMenu.instance.ActivateVisualsAtShipPositions(obj);
            }
        }
    }

    public bool UnlockObject(GameObject _obj)
    {
        Unlockable unlockable = _obj.GetComponent<Unlockable>();

        // IAPShip items skip the resource check. For example, a balance of 200 fails for an item
        // costing 300 of any other type.
        if (ResourceData.control.GetResourceValue() < unlockable._cost && unlockable.GetComponent<Unlockable>()._unlockType != Unlockable.UnlockType.IAPShip)
        {
            return false;
        }
        
        // The cost is deducted only when ObjectData accepts the key; otherwise this returns false
        // and nothing is charged.
        if (ObjectData.control.AddToObject(unlockable._unlockKey))
        {
            IterateAndSetUnlockedObjects();
            // The deduction happens after the sync and uses the current balance. For example, 1000
            // minus 300 leaves 700.
            ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() - unlockable._cost);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tries every unlockable with a matching key and ignores the results.
    /// </summary>
    public void UnlockObject(string _obj)
    {
        foreach (Unlockable unlockable in _unlockables)
        {
            if (unlockable._unlockKey == _obj)
            {
                UnlockObject(unlockable.gameObject);
            }
        }
    }
}
