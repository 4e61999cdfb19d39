/*
 * Keeps one loadout record per ship name, holding the unlock key chosen for its primary, secondary
 * and defence slots, and stores the whole list in a binary file under
 * Application.persistentDataPath. The first instance survives scene loads and is reached through
 * the static control field, while later copies destroy their GameObject. The file is saved or
 * loaded during Awake, each AddToLoadout change is written to disk at once, and the getters reload
 * the file when the list is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class ShipLoadout
{
	public string _shipName;
	public string _primary;
	public string _secondary;
	public string _defence;
}

public class LoadoutData : IPersistantData
{
	public static LoadoutData control;

	public List<ShipLoadout> _shipLoadoutObjects;

	string _filename = "qs-loadout.dat";

	// AWAKE
	void Awake()
	{
		if (control == null)
		{
			DontDestroyOnLoad(gameObject);
			control = this;
		}
		else if (control != this)
		{
			Destroy(gameObject);
		}

		// Calling Start here makes the list get read or written already during Awake.
		Start();
	}

	// START
	void Start()
	{
		// If the file is missing or the base class's _clearData flag is set, the current list
		// overwrites the file; otherwise the file replaces the list.
		if (!File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)) || _clearData)
		{
			Save();
		}
		else
		{
			Load();
		}
	}

	#region SAVING LOADING

	/////////////////////////////////////////////////////////////

	// SAVE
	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + string.Format("/{0}", _filename));
		bf.Serialize(file, _shipLoadoutObjects);
		file.Close();
	}

	// LOAD
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder is given the list type and its element type, the two types this file
			// holds.
			bf.Binder = new SaveDataBinder(typeof(List<ShipLoadout>), typeof(ShipLoadout));
			using FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
			_shipLoadoutObjects = (List<ShipLoadout>)bf.Deserialize(file);
			file.Close();
		}
	}

	/////////////////////////////////////////////////////////////

	#endregion

	// ADD TO LOADOUT
	public void AddToLoadout(FriendlyEntity entity, Unlockable unlockable)
	{
		if (GetShipExistsStatus(entity))
		{
			// The loop does not stop at the first match, so every entry with this ship name gets
			// the new key.
			foreach (ShipLoadout load in _shipLoadoutObjects)
			{
				if (load._shipName == entity._entityName)
				{
					// Only the slot matching the unlock type changes; any other unlock type leaves
					// the entry as it was.
					if (unlockable._unlockType == Unlockable.UnlockType.Primary)
						load._primary = unlockable._unlockKey;
					if (unlockable._unlockType == Unlockable.UnlockType.Secondary)
						load._secondary = unlockable._unlockKey;
					if (unlockable._unlockType == Unlockable.UnlockType.Shield)
						load._defence = unlockable._unlockKey;
				}
			}
		}
		else
		{
			// A new entry keeps null in the slots not set here, and the getters return that null
			// rather than string.Empty.
			ShipLoadout load = new ShipLoadout();
			load._shipName = entity._entityName;
			if (unlockable._unlockType == Unlockable.UnlockType.Primary)
				load._primary = unlockable._unlockKey;
			if (unlockable._unlockType == Unlockable.UnlockType.Secondary)
				load._secondary = unlockable._unlockKey;
			if (unlockable._unlockType == Unlockable.UnlockType.Shield)
				load._defence = unlockable._unlockKey;
			_shipLoadoutObjects.Add(load);
		}
		Save();
	}

	// GET SHIP EXISTS STATUS
	public bool GetShipExistsStatus(FriendlyEntity entity)
	{
		foreach (ShipLoadout load in _shipLoadoutObjects)
		{
			if (load._shipName == entity._entityName)
				return true;
		}
		return false;
	}

	// GET PRIMARY
	public string GetPrimaryUnlockKey(string _shipName)
	{
		// An empty list triggers a reload from the file; if the ship is still not found the result
		// is string.Empty.
		if (_shipLoadoutObjects.Count == 0)
			Load();
		foreach (ShipLoadout load in _shipLoadoutObjects)
		{
			if (load._shipName == _shipName)
			{
				return load._primary;
			}
		}
		return string.Empty;
	}

	// GET SECONDARY
	public string GetSecondaryUnlockKey(string _shipName)
	{
		if (_shipLoadoutObjects.Count == 0)
			Load();
		foreach (ShipLoadout load in _shipLoadoutObjects)
		{
			if (load._shipName == _shipName)
			{
				return load._secondary;
			}
		}
		return string.Empty;
	}

	// GET DEFENCE
	public string GetDefenceUnlockKey(string _shipName)
	{
		if (_shipLoadoutObjects.Count == 0)
			Load();
		foreach (ShipLoadout load in _shipLoadoutObjects)
		{
			if (load._shipName == _shipName)
			{
				return load._defence;
			}
		}
		return string.Empty;
	}
}
