/*
 * Remembers whether the player has rated the game, plus a rate counter, across scenes and
 * launches. The first RatingData to wake becomes control and survives scene loads. Start writes a
 * fresh file when none exists or _clearData is set, and otherwise reads the file. Both setters
 * save at once, copying the two fields into a Rating that BinaryFormatter writes under the
 * persistent data path.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Rating
{
	public bool _rated;
	public int _rateCount;
}

public class RatingData : IPersistantData
{
	public static RatingData control;

	bool _rated;
	int _rateCount;

	string _filename = "qs-rating.dat";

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
			// A second copy, such as one in a reloaded scene, destroys its whole object so that
			// control keeps a single set of values.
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

	// SAVE
	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + string.Format("/{0}", _filename));
		Rating rating = new Rating();
		rating._rated = _rated;
		rating._rateCount = _rateCount;
		bf.Serialize(file, rating);
		file.Close();
	}

	// LOAD
	public void Load()
	{
		if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// A file that names any other type makes Deserialize throw SerializationException, and
			// Load lets that exception propagate.
			bf.Binder = new SaveDataBinder(typeof(Rating));
			using FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
			Rating rating = (Rating)bf.Deserialize(file);
			file.Close();
			_rated = rating._rated;
			_rateCount = rating._rateCount;
		}
	}

	#endregion

	// GET RATING: true once the player rated or declined, so no more requests
	public bool GetRating()
	{
		return _rated;
	}

	// SET RATING
	public void SetRating(bool value)
	{
		_rated = value;
		Save();
	}

	// GET RATE COUNT
	public int GetRateCount()
	{
		return _rateCount;
	}

	// SET RATE COUNT
	public void SetRateCount(int value)
	{
		_rateCount = value;
		Save();
	}
}
