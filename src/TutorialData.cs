/*
 * Remembers which tutorials are finished as a list of keys stored in a binary file, with the first
 * instance kept across scenes as control. Awake runs Start so the file is saved or loaded right
 * away, and each completion is written to disk at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Tutorial
{
	public string key;
}

public class TutorialData : IPersistantData
{
	public static TutorialData control;

	public List<Tutorial> _tutorialObjects;

	string _filename = "qs-tutorial.dat";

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

		Start();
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
		bf.Serialize(file, _tutorialObjects);
		file.Close();
	}

	// LOAD
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder(typeof(List<Tutorial>), typeof(Tutorial));
			using FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
			_tutorialObjects = (List<Tutorial>)bf.Deserialize(file);
			file.Close();
		}
	}

	/////////////////////////////////////////////////////////////

	#endregion

	// COMPLETE TUTORIAL
	public void CompleteTutorial(string key)
	{
		Tutorial tut = new Tutorial();
		tut.key = key;
		// A key that is already present is added again; GetTutorialCompleted returns at the first
		// match, so repeats do not change its answer.
		_tutorialObjects.Add(tut);
		Save();
	}

	// GET TUTORIAL COMPLETED
	public bool GetTutorialCompleted(string key)
	{
		// Reads only the in-memory list; no reload is attempted when it is empty.
		foreach (Tutorial tut in _tutorialObjects)
		{
			if (tut.key == key)
				return true;
		}
		return false;
	}
}
