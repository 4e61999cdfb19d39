/*
 * Stores the promo codes that have been redeemed, wrapped in a Codes object and written to a
 * binary file, with the first instance kept across scenes as control. Redeeming a code adds its
 * reward to the ResourceData balance, appends the code to the used list and saves. Every save
 * raises the static _CodeUsed event, including the save Start makes when no file exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Codes
{
	public List<CodeReward> _codes;
}

public class PromotionalData : IPersistantData
{
	public delegate void CodeUsed();
	public static event CodeUsed _CodeUsed;

	public static PromotionalData control;
	string _filename = "qs-promo.dat";

	public List<CodeReward> _usedCodes;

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
		Codes codes = new Codes();
		codes._codes = _usedCodes;
		bf.Serialize(file, codes);
		file.Close();
		if (_CodeUsed != null)
		{
			_CodeUsed();
		}
	}

	// LOAD
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder receives the wrapper, list and element types that make up the saved
			// graph.
			bf.Binder = new SaveDataBinder(typeof(Codes), typeof(List<CodeReward>), typeof(CodeReward));
			using FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
			Codes codes = (Codes)bf.Deserialize(file);
			file.Close();
			_usedCodes = codes._codes;
		}
	}

	// RETRIEVE CODES
	public List<CodeReward> RetrieveCodes()
	{
		// Reloading first means the result matches the file and replaces any unsaved changes to
		// _usedCodes.
		Load();
		return _usedCodes;
	}

	/////////////////////////////////////////////////////////////

	#endregion

	// Use Code
	public void UseCode(CodeReward value)
	{
		// Grant Dark Matter
		ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + value._reward);

		// Save Code
		_usedCodes.Add(value);

		Save();
	}
}
