/*
 * Runs the main menu's settings dialog. In Awake it restores the saved mute state from the
 * PlayerPrefs key "SpaceVolume", where 0 means muted and any other value means unmuted. Its
 * buttons hide this dialog and open another singleton panel, cycle the graphics quality, or flip
 * the mute state. Most buttons first play UIMenu's click clip. The mute state is kept in two
 * places, the audio button's label and the saved key, and both are rewritten on every toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenuDialog : MonoBehaviour {

    /// <summary>
    /// Set in Awake; other panels such as UIMenuOverlay and UIPromo reach this dialog through it to
    /// show it again.
    /// </summary>
    public static UIMenuDialog instance; // to make a Singleton

	public Text graphicsButtonText;
    
	public Image _audioButtonImage;
	public Text _audioButtonText;
	public Color _muteColor;
	public Color _unmuteColor;
    public AudioManager _audioManager;

	/// <summary>
	/// This is the label shown while sound is on. OnMuteButtonClick compares the current label to
	/// this string to choose the direction, so the label must always equal one of these two
	/// strings.
	/// </summary>
	public string _muteText = "MUTE";
	public string _unmuteText = "UNMUTE";

    private void Awake()
    {
        instance = this; // Make this a Singleton
        Initialise();
    }

    public void Initialise()
    {
		// With no saved key the button and audio keep their scene settings. A saved 0 mutes, and
		// any other value, such as 1, unmutes.
		if (PlayerPrefs.HasKey("SpaceVolume")) {
			if (PlayerPrefs.GetInt("SpaceVolume") == 0) {
				MuteVolume ();
			} else {
				UnMuteVolume ();
			}
		}
	}
    
    public void Show()
    {
        gameObject.SetActive(true);
        // The label is reread from GraphicsManager on each show, so it matches the current quality
        // level.
        SetGraphicsText();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	public void OnCloseButtonClick()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIShipDetail.instance.Show();
	}

	public void OnGraphicsButtonClick()
	{
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
		// The label is refreshed right after the quality level advances, so the button names the
		// new level.
		GraphicsManager.instance.IncrementValue();
		SetGraphicsText();
	}

	private void SetGraphicsText()
	{
        // The setting name is uppercased to match the other button labels.
        graphicsButtonText.text = GraphicsManager.instance.GetQualitySettings().ToUpper();
	}

    public void OnShopButtonClick()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        Hide();
        UIShop.instance.Show();
    }

    public void OnRestorePurchasesButtonClick()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        IAPManager.instance.RestorePurchases();
    }

    public void OnOtherGamesButtonClick()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        // Take the user to the company page here
        URLLoader.OpenCompanyPageURL();
    }

    public void OnRateButtonClick()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIRate.instance.Show();
    }

    public void OnButtonPromoClick()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIPromo.instance.Show();
    }

    public void OnButtonTutorialClick()
    {
		// Unlike the other buttons, this one plays no click and leaves the dialog open.
		UIGameSelectionTutorial.instance.Show ();
    }

	public void OnMuteButtonClick()
	{
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);

		// if the text is MUTE, mute; otherwise unmute
		if (_audioButtonText.text == _muteText) {
			MuteVolume ();
		} else {
			UnMuteVolume ();
		}
	}

	/// <summary>
	/// Runs from Awake too, so like UnMuteVolume it falls back to _audioManager when
	/// AudioManager.instance is not set yet.
	/// </summary>
	private void MuteVolume()
	{
		// The label now shows the unmute text, so the next click goes to UnMuteVolume.
		_audioButtonText.text = _unmuteText;
		_audioButtonImage.color = _unmuteColor;

		if (AudioManager.instance)
		{
			AudioManager.instance.SetGlobalVolume (0f);
			AudioManager.instance.ToggleMute (true);
		}
		else
		{
			_audioManager.SetGlobalVolume (0f);
			_audioManager.ToggleMute (true);
		}

        // Saving 0 lets Initialise here or in UIPause restore the muted state later.
        PlayerPrefs.SetInt("SpaceVolume", 0);
	}

	private void UnMuteVolume()
	{
		_audioButtonText.text = _muteText;
		_audioButtonImage.color = _muteColor;

        if (AudioManager.instance)
        {
            AudioManager.instance.ToggleMute(false);
            AudioManager.instance.SetGlobalVolume(1f);
        }
        else
        {
            _audioManager.ToggleMute(false);
            _audioManager.SetGlobalVolume(1f);
        }

		// Saving 1 marks the unmuted state; Initialise treats any non-zero value the same way.
		PlayerPrefs.SetInt("SpaceVolume", 1);
	}
}
