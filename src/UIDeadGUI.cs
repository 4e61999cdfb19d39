/*
 * Runs the end-of-run panel. Show resets the ad controls and fills in the score and coin text, and
 * the restart, menu and watch-ad buttons hand off to GameControl and AdManager. Ad results arrive
 * as AdManager events only while this object is enabled, because it subscribes in OnEnable. Each
 * result shows an outcome message. A completed ad also grants a coin or perk reward, depending on
 * the game type.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIDeadGUI : MonoBehaviour
{
    public static UIDeadGUI instance;
    public Text _distanceScore;
    public Text _darkMatterCollected;

    public GameObject _watchVideoTextObj;
    public GameObject _watchAdsButton;
    public GameObject _watchAdsOutcomeObj;

    public Text _watchAdsOutcomeText;
    public string _outcomeCompletedText;
    public string _outcomeSkippedText;
    public string _outcomeFailedText;


    private void OnEnable()
    {
        AdManager._AdCompleted += CompletedAdvertisement;
        AdManager._AdSkipped += SkippedAdvertisement;
        AdManager._AdFailed += FailedAdvertisement;
    }

    private void OnDisable()
    {
        AdManager._AdCompleted -= CompletedAdvertisement;
        AdManager._AdSkipped -= SkippedAdvertisement;
        AdManager._AdFailed -= FailedAdvertisement;
    }


    private void Awake()
    {
        instance = this;
        // Hidden on wake, so it appears only when Show is called.
        Hide ();
    }

    public void Show ()
    {
        gameObject.SetActive (true);
        _watchAdsButton.SetActive (true);
        _watchVideoTextObj.SetActive (true);
        _watchAdsOutcomeObj.SetActive (false);
        PopulateText ();
    }

    public void Hide ()
    {
        gameObject.SetActive (false);
    }

    private void PopulateText()
    {
        // Invaders prints a bare score with a score-bonus label, and other modes append metres
        // with a distance-bonus label. F0 rounds to a whole number, so 1234.6 shows as 1235m.
        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            _distanceScore.text = string.Format ("{0}",ScoreManager._score.ToString ("F0"));
            _darkMatterCollected.text = string.Format ("{0} \n(Score Bonus: {1})",ScoreManager.instance.GetCoinsCollected(), ScoreManager.instance.GetBonusCoins());
        }
        else
        {
            _distanceScore.text = string.Format ("{0}m",ScoreManager._score.ToString ("F0"));
            _darkMatterCollected.text = string.Format ("{0} \n(Distance Bonus: {1})",ScoreManager.instance.GetCoinsCollected(), ScoreManager.instance.GetBonusCoins());
        }
    }

    public void OnButtonRestart()
    {
        ScoreManager._coins = 0;
        GameControl.RestartGame ();
        AudioManager.instance.SetGlobalVolume (1.0f);
    }
    
    public void OnButtonMainMenu()
    {
        GameControl.ReturnToMenu ();
        AudioManager.instance.SetGlobalVolume (1.0f);
    }

    public void OnButtonWatchAd()
    {
        AdManager.instance.ShowAd ();
    }

    private void CompletedAdvertisement()
    {
        _watchAdsButton.SetActive (false);
        _watchAdsOutcomeObj.SetActive (true);
        _watchVideoTextObj.SetActive (false);
        // Moves the outcome text to local y = -39 and keeps its x and z.
        _watchAdsOutcomeObj.transform.localPosition = new Vector3(_watchAdsOutcomeObj.transform.localPosition.x, -39, _watchAdsOutcomeObj.transform.localPosition.z);

        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            // This message reads the coin total before SetFinalCoinTotal below runs.
            _watchAdsOutcomeText.text = string.Format ("{0}: {1} additional rewarded", _outcomeCompletedText,ScoreManager.GetFinalCoinTotal());
        }
        else
        {
            PerkManager.instance.ActivatePerks ();
            _watchAdsOutcomeText.text = string.Format ("{0}: Stats increased by {1}%", _outcomeCompletedText, PerkManager.instance.GetPerkPecentage());
        }
         
        // This runs for both branches, after the message has been built.
        ScoreManager.SetFinalCoinTotal ();
    }

    /// <summary>
    /// Skipped and failed results leave the watch button and its prompt showing, so the player can
    /// tap again.
    /// </summary>
    private void SkippedAdvertisement()
    {
        _watchAdsOutcomeObj.SetActive (true);
        _watchAdsOutcomeText.text = _outcomeSkippedText;
    }

    private void FailedAdvertisement()
    {
        _watchAdsOutcomeObj.SetActive (true);
        _watchAdsOutcomeText.text = _outcomeFailedText;
    }
}
