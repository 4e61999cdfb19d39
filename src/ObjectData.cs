/*
 * Records which unlockables the player has, as a list of names saved to a binary file, with the
 * first instance kept across scenes as the static control. Awake does not load here; Start either
 * writes the current list or reads the file, and GetUnlockedObject runs Start again when the list
 * is empty. AddToObject writes to disk only when it adds a new name.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class UnlockableObject
{
	public string _name;
}

public class ObjectData : IPersistantData
{
	public static ObjectData control;

	public List<UnlockableObject> _unlockedObjects;

	bool _added;

	string _filename = "qs-unlocked.dat";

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
	}

	// START
	void Start()
	{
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
		bf.Serialize(file, _unlockedObjects);
		file.Close();
	}

	// LOAD
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder(typeof(List<UnlockableObject>), typeof(UnlockableObject));
			using FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
			_unlockedObjects = (List<UnlockableObject>)bf.Deserialize(file);
			file.Close();
		}
	}

	/////////////////////////////////////////////////////////////

	#endregion

	// ADD TO OBJECT
	public bool AddToObject(string _strObject)
	{
		_added = false;
		UnlockableObject obj = new UnlockableObject();
		obj._name = _strObject;
		bool _exists = false;
		foreach (UnlockableObject objects in _unlockedObjects)
		{
			if (objects._name == obj._name)
			{
				_exists = true;
			}
		}
		// Contains compares by reference because UnlockableObject defines no Equals, so the fresh
		// obj never matches and only the name check catches duplicates.
		if (!_unlockedObjects.Contains(obj) && !_exists)
		{
			_unlockedObjects.Add(obj);
			_added = true;
		}
		if (_added)
		{
			Save();
		}
		return _added;
	}

	// GET UNLOCKED OBJECT
	public bool GetUnlockedObject(string _strObject)
	{
		if (_unlockedObjects.Count == 0)
		{
			// Start either saves the empty list, when the file is missing or _clearData is set, or
			// replaces it with the file's contents.
			Start();
		}
		foreach (UnlockableObject objects in _unlockedObjects)
		{
			if (objects._name == _strObject)
			{
				return true;
			}
		}
		return false;
	}
}
