/*
 * Builds the ship-unlock panel's buttons, one per unlockable that lists the currently selected
 * ship, under one of three spacers chosen by unlock type. Show must activate the object before
 * InitiateButtons runs, because that method does nothing while the panel is inactive in the
 * hierarchy. SelectButton turns on the selection marker of the button whose name matches within
 * one type's spacer and turns it off on the others. Hide and ClearButtons destroy the generated
 * buttons, so every Show rebuilds them from UnlockManager's current list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShipUnlock : MonoBehaviour
{
    public static UIShipUnlock instance;

    public GameObject _uiShipUnlockButton;
    public Transform _primarySpacer;
    public Transform _secondarySpacer;
    public Transform _defenceSpacer;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Destroys every direct child of the three spacers. Unity destroys objects at the end of the
    /// frame, so the old children are still present during the rest of the current frame.
    /// </summary>
    private void ClearButtons()
    {
        foreach (Transform tr in _primarySpacer)
        {
            Destroy(tr.gameObject);
        }

        foreach (Transform tr in _secondarySpacer)
        {
            Destroy(tr.gameObject);
        }

        foreach (Transform tr in _defenceSpacer)
        {
            Destroy(tr.gameObject);
        }
    }

    public void InitiateButtons()
    {
        // The object counts as inactive here if it or any parent is inactive, and then no buttons
        // are built.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        ClearButtons();

        // A button is created for each matching entry in _compatibleShips, so an unlockable that
        // lists the selected ship twice gets two buttons.
        foreach (Unlockable unlockable in UnlockManager.instance._unlockables)
        {
            foreach (FriendlyEntity ship in unlockable._compatibleShips)
            {
                if (ship._entityName == GameControl._instance._selectedShip._entityName)
                {
                    CreateButton(unlockable);
                }
            }
        }
    }

    /// <summary>
    /// Only the spacer that matches the button's unlock type is searched, so a selection in one
    /// slot leaves the other slots' markers unchanged.
    /// </summary>
    public void SelectButton(UIShipUnlockButton _uiBtn)
    {
        if (_uiBtn._unlockType == Unlockable.UnlockType.Primary)
        {
            IterateSelectButton(_uiBtn, _primarySpacer);
        }

        if (_uiBtn._unlockType == Unlockable.UnlockType.Secondary)
        {
            IterateSelectButton(_uiBtn, _secondarySpacer);
        }

        if (_uiBtn._unlockType == Unlockable.UnlockType.Shield)
        {
            IterateSelectButton(_uiBtn, _defenceSpacer);
        }
    }

    private void IterateSelectButton(UIShipUnlockButton _uiBtn, Transform tr)
    {
        // GetComponentsInChildren also returns the spacer itself and every deeper descendant,
        // skipping inactive ones; the component check below skips any transform without a button.
        foreach (Transform t in tr.GetComponentsInChildren<Transform>())
        {
            if (t.GetComponent<UIShipUnlockButton>())
            {
                // Matching is by display name, so two buttons with the same name in one spacer
                // would both show as selected.
                if (t.GetComponent<UIShipUnlockButton>()._objName == _uiBtn._objName)
                {
                    t.GetComponent<UIShipUnlockButton>()._selectedObj.SetActive(true);
                }
                else
                {
                    t.GetComponent<UIShipUnlockButton>()._selectedObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The new button's fields are copied from the unlockable by ConfigureButton below.
    /// </summary>
    private void CreateButton(Unlockable unlockable)
    {
        Transform tr = GetButtonParent(unlockable);

        GameObject btn = Instantiate(_uiShipUnlockButton, Vector3.zero, Quaternion.identity, tr);
        UIShipUnlockButton _uiBtn = btn.GetComponent<UIShipUnlockButton>();

        ConfigureButton(_uiBtn, unlockable);
    }

    /// <summary>
    /// Copies data fields only: it adds no click listener and does not set the image, lock or
    /// selection marker.
    /// </summary>
    private void ConfigureButton(UIShipUnlockButton _uiBtn, Unlockable unlockable)
    {
        _uiBtn._cost = unlockable._cost;
        _uiBtn._icon = unlockable._icon;
        _uiBtn._objName = unlockable._displayName;
        _uiBtn._unlockType = unlockable._unlockType;
        _uiBtn._unlocked = unlockable._unlocked;
        _uiBtn._unlockableObj = unlockable.gameObject;
    }

    /// <summary>
    /// Leaves the unlock view and restores the ship detail screen for the ship that is still
    /// selected.
    /// </summary>
    public void OnButtonClickReturn()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        ControlManager.instance.RevertUnlockView();
        UIShipDetail.instance.Show();
        UIShipDetail.instance.SetDetails(GameControl._instance._selectedShip);
    }

    private Transform GetButtonParent(Unlockable unlockable)
    {
        if (unlockable._unlockType == Unlockable.UnlockType.Primary)
        {
            return _primarySpacer;
        }
        if (unlockable._unlockType == Unlockable.UnlockType.Secondary)
        {
            return _secondarySpacer;
        }
        if (unlockable._unlockType == Unlockable.UnlockType.Shield)
        {
            return _defenceSpacer;
        }
        // Ship and IAPShip unlockables get null, so Instantiate places their button at the scene
        // root instead of under a spacer.
        return null;
    }

    public void Show()
    {
        // Activation must come first, because InitiateButtons returns early while the object is
        // inactive.
        gameObject.SetActive(true);
        InitiateButtons();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        ClearButtons();
    }
}
