/*
 * Gives static access to opening the Android store page through the most recently awakened
 * instance.
 */
using UnityEngine;

public class URLLoader : MonoBehaviour
{
    public static URLLoader instance;

    public string _androidAppStoreURL = "https://play.google.com/store/apps/developer?id=DALTALIN";
    public string _iosAppStoreURL = "http://appstore.com/daltalin";

    void Awake()
    {
        instance = this;
    }

    public static void OpenCompanyPageURL()
    {
        // Needs an instance whose Awake has already run.
        Application.OpenURL(instance._androidAppStoreURL);
    }
}
