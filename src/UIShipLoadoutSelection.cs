using UnityEngine;

public class UIShipLoadoutSelection : MonoBehaviour {

    public static UIShipLoadoutSelection instance; // Singleton

    public Transform _spacer;
    public GameObject _button; // The button that should be instantiated

	// Use this for initialization
	void Awake () {
        instance = this; // Singleton
	}
	
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void ClearButtons()
    {
        // Destroy runs at the end of the frame, so the old buttons are still children while the
        // new ones are added.
        foreach (Transform child in _spacer)
        {
            Destroy(child.gameObject);
        }
    }

    public void LoadButtons(Unlockable.UnlockType _entryUnlockType)
    {
        // Clear all the buttons in the _spacer
        ClearButtons();

        // Create all the buttons
        foreach (Unlockable _unl in UnlockManager.instance._unlockables)
        {
            // Check if the unlock type is the desired type
            if (_unl._unlockType == _entryUnlockType)
            {
                // We now check if the currently selected ship is within the _compatibleships of this unlockable
                foreach (FriendlyEntity _ship in _unl._compatibleShips)
                {
                    // Check if the ship is the currently selected ship
                    if (_ship._entityName == GameControl._instance._selectedShip._entityName)
                    {
                        // It is the right ship, and the desire object to be shown - Create the button!
                        UIShipUnlockButton _uiBtn = CreateButton(_unl);
                        _uiBtn.ConfigureButton(_unl);
                    }
                }
            }
        }
    }

    // Create the ship unlock button
    private UIShipUnlockButton CreateButton(Unlockable unlockable)
    {
        // Parented to _spacer so the next ClearButtons removes it.
        GameObject _button = Instantiate(this._button, Vector3.zero, Quaternion.identity, _spacer);
        UIShipUnlockButton uiBtn = _button.GetComponent<UIShipUnlockButton>();
        return uiBtn;
    }

    public void OnButtonClickEnterDetails (UIShipUnlockButton _uiBtn)
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIShipUnlockDetail.instance.Show();
        UIShipUnlockDetail.instance.PopulateDetails(_uiBtn);
    }

    // The return button got pressed
    public void OnButtonClickReturn()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIShipDetail.instance.Show();
    }
}
