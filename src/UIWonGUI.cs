/*
 * Shows the end-of-run results and handles the optional rewarded ad. Show resets the ad controls,
 * fills in the score text, sets the persistence flag and finalises the coin total. The ad outcome
 * arrives through AdManager's events, which are handled only while this panel is enabled. A
 * completed ad hides the ad button. A skipped or failed ad only shows a message, so the ad button
 * stays available.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWonGUI : MonoBehaviour
{
    public static UIWonGUI instance;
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
        // The panel starts hidden until Show is called.
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _watchAdsButton.SetActive(true);
        _watchVideoTextObj.SetActive(true);
        // Clears the outcome from any earlier ad, so each results screen starts with the ad offer
        // visible.
        _watchAdsOutcomeObj.SetActive(false);

        PopulateText();
        GameControl._instance._spaceInvadersPersistance = true;

        ScoreManager.SetFinalCoinTotal();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void PopulateText()
    {
        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            // The score shown is score times coins. For example, a score of 120 with 5 coins shows
            // 600.
            _distanceScore.text = string.Format("{0}", ScoreManager._score * ScoreManager._coins);
            // The two branches differ only in the bonus label: Score Bonus for Invaders and
            // Distance Bonus otherwise.
            _darkMatterCollected.text = string.Format("{0} \n(Score Bonus: {1})", ScoreManager.instance.GetCoinsCollected(), ScoreManager.instance.GetBonusCoins());
        }
        else
        {
            _distanceScore.text = string.Format("{0}", ScoreManager._score * ScoreManager._coins);
            _darkMatterCollected.text = string.Format("{0} \n(Distance Bonus: {1})", ScoreManager.instance.GetCoinsCollected(), ScoreManager.instance.GetBonusCoins());
        }
    }

    public void OnButtonRestart()
    {
        // Coins are reset and the level is raised before the restart, so the next run starts at
        // the next level.
        ScoreManager._coins = 0;
        GameControl._instance.gameLevel++;
        GameControl._instance.SetDistance();

        GameControl.RestartGame();
        AudioManager.instance.SetGlobalVolume(1f);
    }

    public void OnButtonMainMenu()
    {
        GameControl.ReturnToMenu();
        AudioManager.instance.SetGlobalVolume(1f);
    }

    public void OnButtonWatchAd()
    {
        AdManager.instance.ShowAd();
    }

    private void CompletedAdvertisement()
    {
        _watchAdsButton.SetActive(false);
        _watchAdsOutcomeObj.SetActive(true);
        _watchVideoTextObj.SetActive(false);
        // Moves the outcome message to a y position of -39 and keeps its x and z.
        _watchAdsOutcomeObj.transform.localPosition = new Vector3(_watchAdsOutcomeObj.transform.localPosition.x, -39f, _watchAdsOutcomeObj.transform.localPosition.z);

        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            PerkManager.instance.ActivatePerks();
            // In Invaders mode, watching the ad activates perks, and the message shows the perk
            // percentage.
            _watchAdsOutcomeText.text = string.Format("{0}: Stats increased by {1}%", _outcomeCompletedText, PerkManager.instance.GetPerkPecentage());
        }
        else
        {
            // Otherwise the message shows double the total. For example, 30 collected plus a 10
            // bonus shows "80 dm earned". This line only builds the text.
            _watchAdsOutcomeText.text = string.Format("{0}: {1} dm earned", _outcomeCompletedText, (ScoreManager.instance.GetCoinsCollected() + ScoreManager.instance.GetBonusCoins()) * 2);
        }
    }

    private void SkippedAdvertisement()
    {
        _watchAdsOutcomeObj.SetActive(true);
        _watchAdsOutcomeText.text = _outcomeSkippedText;
    }

    private void FailedAdvertisement()
    {
        _watchAdsOutcomeObj.SetActive(true);
        _watchAdsOutcomeText.text = _outcomeFailedText;
    }
}
