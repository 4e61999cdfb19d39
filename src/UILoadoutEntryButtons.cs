using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the selected ship's primary, secondary and defence slots. Each slot shows its equipped
/// icon from ActivatedObjects, or the shared empty sprite if nothing is equipped. Clicking a slot
/// swaps the ship detail panels for the loadout selection, filled for that slot's unlock type.
/// </summary>
public class UILoadoutEntryButtons : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake so other code can reach this panel.
    /// </summary>
    public static UILoadoutEntryButtons instance;
    public Image _primaryImage;
    public Image _secondaryImage;
    public Image _defenceImage;
    public Sprite _emptyImage;

    void OnEnable()
    {

    }

    void OnDisabled()
    {
    }

    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        // A locked ship leaves the panel's active state and its icons as they were.
        if (UnlockManager.instance.GetSelectedShipUnlockStatus() == true)
        {
            gameObject.SetActive(true);
            ConfigureButtons();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnButtonClick(Unlockable.UnlockType _btnUnlockType)
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        //hide others
        UIShipUnlockDetail.instance.Hide();
        UIShipDetail.instance.Hide();
        //show loadout selection
        UIShipLoadoutSelection.instance.Show();
        //load up the buttons the player can select from
        UIShipLoadoutSelection.instance.LoadButtons(_btnUnlockType);
    }

    public void ConfigureButtons()
    {
        // Reloads the activation objects so the three checks below read the stored loadout.
        ActivatedObjects.instance.LoadActivationObjects();
        // primary weapon
        if (ActivatedObjects.instance._primaryWeapon)
        {
            _primaryImage.sprite = ActivatedObjects.instance._primaryWeapon._icon;
        }
        else
        {
            _primaryImage.sprite = _emptyImage;
        }
        //secondary weapon
        if (ActivatedObjects.instance._secondaryWeapon)
        {
            _secondaryImage.sprite = ActivatedObjects.instance._secondaryWeapon._icon;
        }
        else
        {
            _secondaryImage.sprite = _emptyImage;
        }
        //defence
        if (ActivatedObjects.instance._defence)
        {
            _defenceImage.sprite = ActivatedObjects.instance._defence._icon;
        }
        else
        {
            _defenceImage.sprite = _emptyImage;
        }
    }
}
