/*
 * Shows a rewarded video ad and turns its outcome into one of three static events, completed,
 * skipped or failed, which other code subscribes to. Start initialises the ads service, ShowAd
 * requests the "rewardedVideo" placement, and HandleAdResult dispatches the result. RevertRotation
 * resets the screen orientation for the current game mode.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public delegate void AdCompleted();
    public static event AdCompleted _AdCompleted;

    public delegate void AdSkipped();
    public static event AdSkipped _AdSkipped;

    public delegate void AdFailed();
    public static event AdFailed _AdFailed;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID", false);
    }

    public void ShowAd()
    {
        // When the placement is not ready the method only logs and returns, so none of the three
        // events fire and listeners hear nothing.
        if(!Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            return;
        }

        var options = new ShowOptions { resultCallback = HandleAdResult };
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                
                CompletedAdvertisement();
                break;
            case ShowResult.Skipped:
                
                SkippedAdvertisement();
                break;
            case ShowResult.Failed:
                
                FailedAdvertisement();
                break;
        }
    }

    void CompletedAdvertisement()
    {
        // Each raiser checks for null because an event with no subscribers is null, and invoking
        // it would throw.
        if(_AdCompleted != null)
        {
            _AdCompleted();
        }
    }

    void SkippedAdvertisement()
    {
        if (_AdSkipped != null)
        {
            _AdSkipped();
        }
    }

    void FailedAdvertisement()
    {
        if (_AdFailed != null)
        {
            _AdFailed();
        }
    }

    /// <summary>
    /// Highway is set to portrait and Invaders to landscape; any other game type leaves the
    /// orientation unchanged.
    /// </summary>
    public void RevertRotation()
    {
        if(GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }
}
