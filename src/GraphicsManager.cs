/*
 * Keeps a single persistent object that sets the target frame rate and cycles through the
 * project's quality levels. Start copies each quality level name into _qualitySettings with its
 * index and reads the active level into value. IncrementValue then steps value, wrapping to zero
 * after the last entry, and applies it. GetQualitySettings finds the active level's name in that
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GraphicsManager : MonoBehaviour
{
    public static GraphicsManager instance; // The instance of the graphics manager
    public enum ApplicationFrameRate { Thirty = 30, Sixty = 60 };

    public List<ApplicationQualitySettings> _qualitySettings;
    public int value;

    // Used to destroy a duplicate graphics manager if it was created
    private void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys itself.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Populate quality settings
    void Start()
    {
        PopulateQualitySettings();
        value = QualitySettings.GetQualityLevel();
    }

    public void SetTargetFrameRate(ApplicationFrameRate frameRate)
    {
        Application.targetFrameRate = (int)frameRate;
    }

    public void SetQualitySettings(int quality)
    {
        // Passing false means Unity skips expensive changes such as anti-aliasing when it switches
        // level.
        QualitySettings.SetQualityLevel(quality, false);
    }

    public void IncrementValue()
    {
        // With three entries, value 2 wraps to 0 and value 1 becomes 2.
        if (value == _qualitySettings.Count - 1)
        {
            value = 0;
        }

        else
        {
            value++;
        }
        SetQualitySettings(value);
    }

    public String GetQualitySettings()
    {
        foreach (ApplicationQualitySettings jargon in _qualitySettings)
        {
            if (jargon.qualityInt == QualitySettings.GetQualityLevel())
            {
                return jargon.qualityString;
            }
        }
        // Returned when no entry matches the active level, for example before Start has filled the
        // list.
        return "DEFAULT GRAPHICS";
    }

    // Populates the level of quality
    private void PopulateQualitySettings()
    {
        string[] qualitySettings = QualitySettings.names;
        for (int i = 0; i < qualitySettings.Length; i++)
        {
            ApplicationQualitySettings existingQuality = new ApplicationQualitySettings();
            existingQuality.qualityInt = i;
            existingQuality.qualityString = qualitySettings[i];
            _qualitySettings.Add(existingQuality);
        }
    }
}
