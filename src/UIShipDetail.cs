using UnityEngine;
using UnityEngine.UI;

public class UIShipDetail : MonoBehaviour {

    public static UIShipDetail instance;

    // Button Type emum
    public enum ButtonType
    {
        Select, // This allows for the player to select the ship
        Selected, // Just to show that the ship has been selected, doesn't do anything when pressed
        Unlock, // To allow the player to spend the coins to unlock the ship... duh!
        Buy // To take the user to the shop
    }

    /// <summary>
    /// Set by SetSelectButtonText, and OnButtonSelectShip acts on it; both must agree on the four
    /// cases.
    /// </summary>
    public ButtonType _buttonType; // to store the button type so that it performs the required tasks when pressed

    public Image _shipIcon; // To store the ship's icon
    public Text _shipName, // To store and show the ship's name
                _shipHealth, // To store and show the ship's health
                _shipShield, // To store and show the ship's shield
                _shipClass, // To store and show the ship's class
                _shipSpeed, // To store and show the ship's max speed
                _selectButtonText; // To store the text of the Select Button
    public GameObject _playButton; // To store the play/launch button
    public GameObject _loadoutButton; // To store the loadout button

    // UI stuff
    public Slider _loadSlider;


    // Use this for initialization
    void Awake () {
        instance = this;
	}

    private void Start()
    {
        SetSelectButtonText();
        _loadSlider.value = 0f;
        _loadSlider.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        GameControl.onShipSelectionE += SetDetails;
        GameControl.onShipChosenE += SetSelectButtonText;
        UnlockManager._ItemUnlocked += SetSelectButtonText;
    }

    private void OnDisable()
    {
        GameControl.onShipSelectionE -= SetDetails;
        GameControl.onShipChosenE -= SetSelectButtonText;
        UnlockManager._ItemUnlocked -= SetSelectButtonText;
    }

    public void SetDetails(FriendlyEntity entity)
    {
        SetIcon(entity._entityIcon);
        SetShipName(entity._entityName);
        SetShipHealth(entity._defaultHealth);
        SetShipShield(entity._defaultShield);
        SetShipClass(entity._entityClass);
        // Assumes _entityStats has at least one entry; the speed shown is from the first.
        SetShipSpeed(entity._entityStats[0]._defaultMovementSpeed);
        SetSelectButtonText();
    }

    private void SetIcon(Sprite icon)
    {
        if (icon == null)
        {
            return;
        }

        _shipIcon.sprite = icon;
    }

    private void SetShipName(string name)
    {
        _shipName.text = name + "";
    }

    private void SetShipHealth(float name)
    {
        _shipHealth.text = name + "";
    }

    private void SetShipShield(float name)
    {
        _shipShield.text = name + "";
    }

    private void SetShipClass(string name)
    {
        _shipClass.text = name + "";
    }

    private void SetShipSpeed(float name)
    {
        _shipSpeed.text = name + "";
    }

    public void OnButtonSelectShip()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);

		switch (_buttonType)
        {
            case UIShipDetail.ButtonType.Selected:
                return;

            case UIShipDetail.ButtonType.Buy:
                Hide();
                UIShop.instance.Show();
                break;

            case UIShipDetail.ButtonType.Unlock:
                UnlockManager.instance.UnlockObject(GameControl._instance.GetSelectedShip());
                break;

            // Covers Select: makes the viewed ship the one used in play.
            default:
                GameControl._instance.SetChosenGameShip();
                break;
        }
    }

    public void OnButtonLoadout()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIShipLoadout.instance.Show();
        UIShipLoadout.instance.ConfigureButtons();
    }

    // This will determine the text to show for the select button
    public void SetSelectButtonText()
    {
        // Nothing is changed until a ship is selected, so the button keeps its earlier state.
        if (GameControl._instance._selectedShip == null)
            return;

		// Unlocked ships get Select or Selected and show the loadout buttons; locked ones get
		// Unlock with a coin cost if they are ship unlocks, otherwise Buy.
		if (ObjectData.control.GetUnlockedObject (GameControl._instance._selectedShip.GetComponent<Unlockable>()._unlockKey)) {
			if (GameControl._instance._chosenGameShip == GameControl._instance._selectedShip._entityName) {
				_buttonType = UIShipDetail.ButtonType.Selected;
				_selectButtonText.text = "Selected";
				_playButton.SetActive (true);
                // A selected ship shows the play button in place of the select text.
                _selectButtonText.gameObject.SetActive(false);
                UILoadoutEntryButtons.instance.Show();
            }
			else
            {
				_buttonType = ButtonType.Select;
                _selectButtonText.gameObject.SetActive(true);
                _selectButtonText.text = "Select";
				_playButton.SetActive (false);
                UILoadoutEntryButtons.instance.Show();
            }
        }
        else
        {
			if (GameControl._instance._selectedShip.GetComponent<Unlockable> ()._unlockType == Unlockable.UnlockType.Ship) {
				_buttonType = ButtonType.Unlock;
                _selectButtonText.gameObject.SetActive(true);
                _selectButtonText.text = "Unlock: " + GameControl._instance._selectedShip.GetComponent<Unlockable>()._cost;
				_playButton.SetActive (false);
                UILoadoutEntryButtons.instance.Hide();
            }
			else {
				_buttonType = ButtonType.Buy;
                _selectButtonText.gameObject.SetActive(true);
                _selectButtonText.text = "Buy";
				_playButton.SetActive (false);
                UILoadoutEntryButtons.instance.Hide();
            }
        }
    }

    public void OnButtonClickLaunch()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
		UIGameSelection.instance.Show();
        ControlManager.instance.enabled = false;
        Hide();
        UILoadoutEntryButtons.instance.Hide();
    }

    public void OnButtonPlayGame()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        // Disabled at once so a second tap cannot start the pre-game check again.
        _playButton.GetComponent<Button>().interactable = false;
        _loadSlider.gameObject.SetActive(true);
        ActivatedObjects.instance.PreGameStartCheck();
    }

    // UI Stuff starts here
    private void SetSlider(float progress)
    {
        _loadSlider.value = progress;
    }

    // Hides the ship detail GUI
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // Shows the ship detail GUI
    public void Show()
    {
        gameObject.SetActive(true);
        SetSelectButtonText();
    }
}
