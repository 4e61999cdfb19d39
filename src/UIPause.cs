/*
 * Runs the in-game pause dialog. It hides itself in Awake, and each Show syncs the mute button
 * from the PlayerPrefs key "SpaceVolume". The resume button hides the dialog and calls
 * GameControl's UnPause. Muting works like UIMenuDialog and writes the same key, so both dialogs
 * show the same state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour {

    public static UIPause instance; // Makes this game object a Singleton

	public Image _audioButtonImage;
	public Text _audioButtonText;
	public Color _muteColor;
	public Color _unmuteColor;
    public AudioManager _audioManager;

	public string _muteText = "MUTE";
	public string _unmuteText = "UNMUTE";

    private void Awake()
    {
        instance = this; // Makes this game object a Singleton

        // Starting hidden means the dialog appears only when Show is called.
        Hide(); // Hides this dialog box on awake
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // This reruns on every show, so a mute change made in the menu dialog appears here.
        Initialise();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The dialog closes before play resumes through GameControl.
    /// </summary>
    public void OnButtonClickPause()
    {
        Hide();
        GameControl._instance.UnPause();
    }

    public void Initialise()
    {
		if (PlayerPrefs.HasKey("SpaceVolume")) {
			if (PlayerPrefs.GetInt("SpaceVolume") == 0) {
				MuteVolume ();
			} else {
				UnMuteVolume ();
			}
		}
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

	private void MuteVolume()
	{
		// The label flips to the unmute text, so the next click unmutes.
		_audioButtonText.text = _unmuteText;
		_audioButtonImage.color = _unmuteColor;

		AudioManager.instance.SetGlobalVolume (0f);
		AudioManager.instance.ToggleMute (true);

		// This writes the same key as UIMenuDialog, so the menu's mute state matches on return.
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
		
		PlayerPrefs.SetInt("SpaceVolume", 1);
	}
}
