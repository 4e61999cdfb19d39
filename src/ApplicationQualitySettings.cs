/*
 * Holds one quality level's index and display name as a serializable pair.
 */
using UnityEngine;

[System.Serializable]
public class ApplicationQualitySettings
{
    public int qualityInt;
    public string qualityString;
}
