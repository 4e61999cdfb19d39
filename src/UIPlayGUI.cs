using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayGUI : MonoBehaviour {

    public static UIPlayGUI instance;

    /// <summary>
    /// Slider values are fractions; health and shield are fed current over default, e.g. 30 of 120
    /// health gives 0.25.
    /// </summary>
    public Slider _standardAmmoSlider,
                  _specialAmmoSlider,
                  _healthSlider,
                  _shieldSlider; // to display the amount of ammo that's left in the chamber

    public Text _distance, // to show the meters travelled
                _consumable, // Shows the coins and things that the user has grabbed
                _gameMessageText; // To display various game messages

    public GameObject _levelTextObj;   // To display the level
    public Text _levelText;            // For the actual text of the UI

    /// <summary>
    /// Never assigned here, so it stays null unless set elsewhere.
    /// </summary>
    Entity _overlayedEntity;   // For messaging purposes, to tell the currently overlayed entity

    public Text warpPercentage; // to show the current warp percentage

    Coroutine _gameMessageRoutine; // The coroutine that hides the game message being shown

    private void OnEnable()
    {
        Weapon._AmmoChanged += SetStandardSlider;
        Weapon._SpecialAmmoChanged += SetSpecialSlider;
        ScoreManager._ScoreChanged += SetScore;
        ScoreManager._CoinChanged += SetCoin;
        Spawner.onEnemySpawningE += SetGameMessageText;
        Entity.onDamagedE += OnDamaged;
        Entity.onShieldActivationE += ConfirmShieldStatus;
        FriendlyEntity._AmmoEmpty += SetStandardSlider;
        FriendlyEntity._SpecialAmmoEmpty += SetSpecialSlider;
    }

    private void OnDisable()
    {
        Weapon._AmmoChanged -= SetStandardSlider;
        Weapon._SpecialAmmoChanged -= SetSpecialSlider;
        ScoreManager._ScoreChanged -= SetScore;
        ScoreManager._CoinChanged -= SetCoin;
        Spawner.onEnemySpawningE -= SetGameMessageText;
        Entity.onDamagedE -= OnDamaged;
        Entity.onShieldActivationE -= ConfirmShieldStatus;
        FriendlyEntity._AmmoEmpty -= SetStandardSlider;
        FriendlyEntity._SpecialAmmoEmpty -= SetSpecialSlider;
    }

    void Awake () {
        instance = this;
        // Fills the score and coin text at once so the fields never show their scene defaults
        // before the first change event.
        SetScore();
        SetCoin();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        SettingsInitialisation();
    }

    private void SettingsInitialisation()
    {
        // Ammo and shield bars start empty on every Show and fill as the weapon and shield events
        // arrive.
        SetStandardSlider(0f);
        SetSpecialSlider(0f);
        SetShieldSlider(0f);

        if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            ShowLevelText();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void SetGameMessageText(string value)
    {
        // Set the game message as the value and use a coroutine to disable it; a newer message
        // stops the older one's coroutine so it is not hidden early.
        if (_gameMessageRoutine != null)
            StopCoroutine(_gameMessageRoutine);
        _gameMessageRoutine = StartCoroutine(DisplayGameMessageText(value));
    }

    private void ConfirmShieldStatus(Entity entity)
    {
        if (entity._shieldActivated)
        {
            _shieldSlider.gameObject.SetActive(true);
            // With float shield fields this is a true fraction; if they were integers it would
            // drop to 0 or 1.
            SetShieldSlider(entity._currentShield / entity._defaultShield);
        }
        else
        {
            _shieldSlider.gameObject.SetActive(false);
        }
    }

    // Provides 2 seconds for the game message to be shown
    private IEnumerator DisplayGameMessageText (string value)
    {
        _gameMessageText.text = value;
        _gameMessageText.gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);

        _gameMessageText.gameObject.SetActive(false);
    }
    

    private void ShowLevelText()
    {
        StartCoroutine(DisplayLevelText());
    }

    private IEnumerator DisplayLevelText()
    {
        _levelTextObj.SetActive(true);
        _levelText.text = "LEVEL " + GameControl._instance.gameLevel;

        // The fade-in and the wait run side by side, so the text stays fully shown for about 1.5 s
        // before a 0.5 s fade-out and a final 0.5 s wait.
        StartCoroutine(FadeTo(1.0f, 0.5f, _levelText));
        yield return new WaitForSeconds(2f);
        StartCoroutine(FadeTo(0.0f, 0.5f, _levelText));
        yield return new WaitForSeconds(1f);

        _levelTextObj.SetActive(false);
    }

    private IEnumerator FadeTo(float aValue, float aTime, Text tr)
    {
        float alpha = tr.color.a;
        // t steps by deltaTime over aTime, so with aTime 0.5 it reaches 1 after about 0.5 s; the
        // last step may stop short of the exact target alpha.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            // The colour is forced to white; only the alpha comes from the text.
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            tr.color = newColor;
            yield return null;
        }
    }

    private void SetStandardSlider(float value) // Sets the value of the standard slider
    {
        _standardAmmoSlider.value = value;
    }

    private void SetSpecialSlider(float value) // Sets the value of the special slider
    {
        _specialAmmoSlider.value = value;
    }

    private void SetHealthSlider(float value) // Sets the value of the health slider
    {
        _healthSlider.value = value;
    }

    private void SetShieldSlider(float value)
    {
        _shieldSlider.value = value;
    }

    private void OnDamaged(Entity entity)
    {
        // If the entity is the user, then update the UI
        if (entity.IsFriendly())
        {
            StartCoroutine(IOnDamaged(entity));
        }
    }

    private IEnumerator IOnDamaged(Entity entity)
    {
        // Ignore if the currently overlayed entity has been set, or if this is from the entity itself
        if (_overlayedEntity || entity == _overlayedEntity)
            yield break;

        // The cast makes this a float division, e.g. 45/60 gives 0.75 rather than 0.
        SetHealthSlider((float)entity._currentHealth / entity._defaultHealth);
        if (entity._defaultShield > 0)
        {
            // This is when the shield takes damage
            if (entity._shieldActivated)
            {
                SetShieldSlider(entity._currentShield / entity._defaultShield);
            }
        }

        yield return null;
    }

    private void SetScore() // Sets the score text - changes based on the game type
    {
        if (GameControl._instance._gameType == GameControl.GameType.Highway)
        {
            // The distance is capped at the warp's length, and the percentage is clamped to 0–100
            // and rounded, e.g. 1250 of 5000 gives "25%".
            _distance.text = Mathf.Clamp(ScoreManager._score, 0f, GameControl._instance.GetDistance()) + " m";

            // Calculate % of warp
            warpPercentage.text = Mathf.Clamp(ScoreManager._score / GameControl._instance.GetDistance() * 100f, 0f, 100f).ToString("F0") + "%";
        }
        else if (GameControl._instance._gameType == GameControl.GameType.Invaders)
        {
            _distance.text = ScoreManager._score.ToString("F0");
        }
    }

    private void SetCoin() // Sets the coin text
    {
        _consumable.text = ScoreManager._coins.ToString("F0") + " dm";
    }
}
