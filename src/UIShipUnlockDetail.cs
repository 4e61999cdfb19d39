/*
 * Shows one unlockable's details and drives the single button that either buys it or activates it.
 * PopulateDetails must run first: it stores the source button in uiBtn, which CheckActivation, the
 * click handlers and the return path all read. The button's mode is read from its own label: if
 * the text equals _activateText it activates the item, otherwise it tries to buy it. After either
 * action, the loadout entry buttons are refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShipUnlockDetail : MonoBehaviour
{
    public static UIShipUnlockDetail instance;

    public Text _name;
    public Image _icon;
    public Text _stats;
    public Text _description;

    public Text _stats1;
    public Text _stats1head;
    public Text _stats2;
    public Text _stats2head;
    public Text _stats3;
    public Text _stats3head;

    public Text _unlockButtonText;
    public GameObject _unlockableObj;
    public int _cost;

    /// <summary>
    /// These serialized strings are the button labels. The click handler compares the label with
    /// _activateText to choose between buying and activating.
    /// </summary>
    [SerializeField] private string _unlockText = "Unlock";
    [SerializeField] private string _activateText = "Activate";
    [SerializeField] private string _deactivateText = "Deactivate";
    private UIShipUnlockButton uiBtn;

    public GameObject _unlockButtonObj;

    /// <summary>
    /// Holds at most one button per unlock type, the most recently activated one.
    /// </summary>
    private List<UIShipUnlockButton> _shipUnlockButtons = new List<UIShipUnlockButton>();

    private void OnEnable()
    {
        
    }

    private void OnDisabled()
    {
        
    }

    private void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _unlockButtonObj.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: a locked item costing 500 gets the label "Unlock: 500". An unlocked item gets its
    /// label and visibility from CheckActivation.
    /// </summary>
    public void PopulateDetails(UIShipUnlockButton _uiBtn)
    {
        uiBtn = _uiBtn;
        _name.text = _uiBtn._objName;
        _icon.sprite = _uiBtn._icon;

        if (!_uiBtn._unlocked)
        {
            _unlockButtonText.text = string.Format("{0}: {1}", _unlockText, _uiBtn._cost);
        }
        else
        {
            CheckActivation();
        }

        // Shows the unlock type's enum name, for example "Attributes: Primary".
        _stats.text = string.Format("Attributes: {0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._unlockType.ToString());

        _description.text = string.Format("Description: {0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._description);

        _stats1.text = string.Format("{0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._stats1);
        _stats1head.text = string.Format("{0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._stats1head);

        _stats2.text = string.Format("{0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._stats2);
        _stats2head.text = string.Format("{0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._stats2head);

        _stats3.text = string.Format("{0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._stats3);
        _stats3head.text = string.Format("{0}", _uiBtn._unlockableObj.GetComponent<Unlockable>()._stats3head);

        // This is the object that is bought and activated. It is set at the end, and
        // CheckActivation reads uiBtn directly rather than this field.
        _unlockableObj = _uiBtn._unlockableObj;
        _cost = _uiBtn._cost;
    }

    private void ToggleUnlockButtonText()
    {
        if (_unlockButtonText.IsActive() && _unlockButtonText.text != _activateText)
        {
            _unlockButtonText.text = _activateText;
        }
    }


    /// <summary>
    /// Rebuilds the loadout list for the same type as the button that was viewed, so uiBtn must be
    /// set.
    /// </summary>
    public void OnReturnButtonClick()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);

        UIShipLoadoutSelection.instance.Show();
        UIShipLoadoutSelection.instance.LoadButtons(uiBtn._unlockType);
        Hide();
    }

    public void OnUnlockButtonClick()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        // Text equal to the activate label means the item is already owned.
        if (_unlockButtonText.text == _activateText)
        {
            // Replaces any earlier entry of the same unlock type, so each slot tracks one
            // activated item.
            ShipUnlockButtonListAdd(uiBtn);
            ActivateObject();
            // Once activation succeeds, this hides the button, because the item now reports as
            // active.
            CheckActivation();
            
            // The first activation in each slot starts that slot's tutorial until it is completed.
            if (GameStateManager.GameState == GameState.Menu)
            {
                if (uiBtn._unlockableObj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Primary)
                {
                    if (!TutorialManager.instance.GetTutorialCompletedStatus(TutorialManager.TutorialKey.PrimaryWeapon))
                    {
                        TutorialManager.instance.ActivateTutorial(TutorialManager.TutorialKey.PrimaryWeapon);
                    }
                }
                else if (uiBtn._unlockableObj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Secondary)
                {
                    if (!TutorialManager.instance.GetTutorialCompletedStatus(TutorialManager.TutorialKey.SecondaryWeapon))
                    {
                        TutorialManager.instance.ActivateTutorial(TutorialManager.TutorialKey.SecondaryWeapon);
                    }
                }
                else if (uiBtn._unlockableObj.GetComponent<Unlockable>()._unlockType == Unlockable.UnlockType.Shield)
                {
                    if (!TutorialManager.instance.GetTutorialCompletedStatus(TutorialManager.TutorialKey.Shield))
                    {
                        TutorialManager.instance.ActivateTutorial(TutorialManager.TutorialKey.Shield);
                    }
                }
            }
        }
        else
        {
            // UnlockManager returns false when resources are too low or the save did not accept
            // the item. In that case uiBtn stays locked and CheckActivation leaves the "Unlock:
            // cost" label in place.
            if (UnlockManager.instance.UnlockObject(_unlockableObj))
            {
                uiBtn._unlocked = true;
            }
            CheckActivation();
        }

        // Runs after both branches, whether or not the purchase succeeded.
        UILoadoutEntryButtons.instance.ConfigureButtons();
    }

    private void ShipUnlockButtonListAdd(UIShipUnlockButton _uiBtn)
    {
        // RemoveAll clears every entry with the same type, so the loop below finds none to remove
        // before the new button is added.
        ShipUnlockButtonListRemove(_uiBtn);

        foreach (UIShipUnlockButton btn in _shipUnlockButtons)
        {
            if (btn._unlockType == _uiBtn._unlockType)
            {
                _shipUnlockButtons.Remove(btn);
            }
        }

        _shipUnlockButtons.Add(_uiBtn);
    }

    private void ShipUnlockButtonListRemove(UIShipUnlockButton _uiBtn)
    {
        _shipUnlockButtons.RemoveAll(item => item._unlockType == _uiBtn._unlockType);
    }

    /// <summary>
    /// Three outcomes: locked shows the button with its current label; unlocked and active hides
    /// the button; unlocked and inactive shows it labelled as activate.
    /// </summary>
    private void CheckActivation()
    {
        if (!uiBtn._unlocked)
        {
            _unlockButtonObj.SetActive(true);
            return;
        }
        if (ActivatedObjects.instance.GetActivationStatus(uiBtn._unlockableObj))
        {
            _unlockButtonObj.SetActive(false);
        }
        else
        {
            _unlockButtonObj.SetActive(true);
            _unlockButtonText.text = _activateText;
        }
    }

    private void ActivateObject()
    {
        ActivatedObjects.instance.ActivateObject(_unlockableObj);
    }

    private void DeactiveObject()
    {
        ActivatedObjects.instance.DeactivateObject(_unlockableObj);
    }
}
