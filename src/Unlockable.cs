/*
 * Holds the data for one item that can be bought or equipped: display name, unlock key, cost,
 * icon, slot type, compatible ships and the detail-panel text. UnlockManager overwrites _unlocked
 * from the saved data when it starts and after each unlock.
 */
using System.Collections.Generic;
using UnityEngine;

public class Unlockable : MonoBehaviour
{
    public string _displayName;
    /// <summary>
    /// This key links the item to the saved unlock data and to name lookups in UnlockManager.
    /// </summary>
    public string _unlockKey;
    public Sprite _icon;
    public int _cost;

    public UnlockType _unlockType;

    public GameObject _lockedVisuals;
    public GameObject _lockedVisualsDeactivate;

    public bool _unlocked;
    public List<FriendlyEntity> _compatibleShips;

    public Weapon _linkedWeaponObj;

    public string _description;

    public string _stats1;
    public string _stats1head;
    public string _stats2;
    public string _stats2head;
    public string _stats3;
    public string _stats3head;

    public enum UnlockType
    {
        Primary,
        Secondary,
        Shield,
        Ship,
        /// <summary>
        /// IAPShip is the only type that UnlockManager lets through when resources are below the
        /// cost.
        /// </summary>
        IAPShip
    }
}
