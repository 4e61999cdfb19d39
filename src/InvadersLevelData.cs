using System.Collections.Generic;
using UnityEngine;
using System.IO;

[System.Serializable]
public class InvadersLevels
{
    public List<InvadersLevel> levels;
}

[System.Serializable]
public class InvadersLevel
{
    public int level;
    public float score;
}

/// <summary>
/// Keeps per-level best scores for the invaders mode as JSON in persistentDataPath. It works like
/// HighwayLevelData, but uses its own file and its own event.
/// </summary>
public class InvadersLevelData : IPersistantData
{
    public delegate void LevelUpdated();
    public static event LevelUpdated _LevelUpdated;

    public static InvadersLevelData control;

    public List<InvadersLevel> levelInfo;

    string _filename = "qs-sinlevel.dat";

    // Called before start
    private void Awake()
    {
        if (control == null)
        {
            // keeps the gameobject across scene loads
            DontDestroyOnLoad(gameObject);
            // setting up the instance
            control = this;

        }
        // this checks if this instance is different from current instance
        else if (control != this)
        {
            // If it is destroy the game object
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Create save file if it does not already exist
        if (!File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)) || _clearData)
        {
            // A missing file, or _clearData being set, makes the in-memory levelInfo overwrite the
            // stored data.
            Save();
        }
        // If save file exists, load data
        else
        {
            Load();
        }
    }

    // saves the data to file
    public void Save()
    {
        // Create file stream and serializable levels class
        FileStream file = File.Create(Application.persistentDataPath + string.Format("/{0}", _filename));
        InvadersLevels data = new InvadersLevels();
        data.levels = levelInfo;
        // Save the levels then close filestream
        StreamWriter writer = new StreamWriter(file);
        writer.Write(JsonUtility.ToJson(data));
        writer.Close();
        // Raised after every save, the one from Start included.
        if (_LevelUpdated != null)
        {
            _LevelUpdated();
        }
    }

    // reads the file and stores its levels
    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + string.Format("/{0}", _filename)))
        {
            // open the file read it then close the filestream
            FileStream file = File.Open(Application.persistentDataPath + string.Format("/{0}", _filename), FileMode.Open);
            StreamReader reader = new StreamReader(file);
            string json = reader.ReadToEnd();
            reader.Close();
            InvadersLevels data = null;
            try
            {
                // If parsing throws ArgumentException, data stays null and the loaded list is left
                // unchanged.
                data = JsonUtility.FromJson<InvadersLevels>(json);
            }
            catch (System.ArgumentException)
            {
            }
            if (data != null)
            {
                levelInfo = data.levels;
            }
        }
    }

    public List<InvadersLevel> RetrieveLevels()
    {
        return levelInfo;
    }

    public void AddToLevels(int level, float score)
    {
        InvadersLevel newLevel = new InvadersLevel();
        newLevel.level = level;
        newLevel.score = score;

        bool levelExist = false;

        // Each matching entry is raised to the new score when that score is not lower. Duplicate
        // entries are all updated.
        foreach (InvadersLevel l in levelInfo)
        {
            if (l.level == newLevel.level)
            {
                if (l.score > newLevel.score)
                {
                    levelExist = true;
                }
                else
                {
                    levelExist = true;
                    l.score = newLevel.score;
                }
            }
        }

        // Only a level not yet listed gets a new entry.
        if (!levelExist)
        {
            levelInfo.Add(newLevel);
        }

        // Writes the file even if nothing changed.
        Save();
    }
}
