/*
 * Holds the dark matter balance, saved as a Resource object in a binary file, with the first
 * instance kept across scenes as control. The file is the source of truth: GetResourceValue
 * reloads it on every call and SetResourceValue writes it at once, so callers that add to the
 * balance read and write through disk. Each save raises the static _ResourceUpdated event.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Resource
{
	public int _darkMatter;
}

public class ResourceData : IPersistantData
{
	public delegate void ResourceUpdated();
	public static event ResourceUpdated _ResourceUpdated;

	public static ResourceData control;

	public int _darkMatter;
	private string _filename = "qs-resource.dat";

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
			Debug.Log("Saving...");
			Save();
		}
		else
		{
			Load();
		}
	}

	#region SAVING LOADING

	// TRANSFER COINS FROM PLAYER PREFS
	void TransferCoinsFromPlayerPrefs()
	{
		if (PlayerPrefs.HasKey("coins"))
		{
			// Copies the stored coin count into the balance without saving it.
			_darkMatter = PlayerPrefs.GetInt("coins");
		}
	}

	// SAVE
	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + string.Format("/{0}", _filename));
		Resource res = new Resource();
		res._darkMatter = _darkMatter;
		bf.Serialize(file, res);
		file.Close();
		if (_ResourceUpdated != null)
		{
			_ResourceUpdated();
		}
	}

	// LOAD
	public void Load()
	{
		Debug.Log("Loading...");
		// When _clearData is set the file is ignored and the in-memory value is kept, even if a
		// file exists.
		if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)) && !_clearData)
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder(typeof(Resource));
			using FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
			Resource res = (Resource)bf.Deserialize(file);
			file.Close();
			_darkMatter = res._darkMatter;
		}
	}

	#endregion

	// GET RESOURCE VALUE
	public int GetResourceValue()
	{
		Load();
		return _darkMatter;
	}

	// SET RESOURCE VALUE
	public void SetResourceValue(int value)
	{
		Debug.Log("SetResourceValue: " + value);
		_darkMatter = value;
		Debug.Log("SetResourceValue: " + _darkMatter);
		Save();
	}
}
