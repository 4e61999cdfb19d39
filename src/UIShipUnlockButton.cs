/*
 * Turns one unlockable into a loadout button: copies its cost, icon, name, type and unlock state,
 * sets the image, and shows a lock overlay and a selection marker. Clicking the button hands it to
 * the loadout selection screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShipUnlockButton : MonoBehaviour
{
    public string _objName;
    public Sprite _icon;
    public bool _unlocked;
    public GameObject _unlockableObj;
    public int _cost;
    public Sprite _lockIcon;
    public GameObject _lock;
    public GameObject _selectedObj;

    private Image _btnImage;
    private Text _btnText;

    public Unlockable.UnlockType _unlockType;

    /// <summary>
    /// The Image is cached here, so ConfigureButton must run after Awake has run.
    /// </summary>
    private void Awake()
    {
        _btnImage = GetComponent<Image>();
    }

    public void ConfigureButton(Unlockable unlockable)
    {
        SetCost(unlockable._cost);
        _icon = unlockable._icon;
        _objName = unlockable._displayName;
        _unlockType = unlockable._unlockType;
        _unlocked =  unlockable._unlocked;
        _unlockableObj = unlockable.gameObject;
        // Listeners accumulate, so calling ConfigureButton twice on one button makes a single
        // click call the handler twice.
        GetComponent<Button>().onClick.AddListener(() => { UIShipLoadoutSelection.instance.OnButtonClickEnterDetails(this); } );

        _btnImage.sprite = _icon;

        // The lock stays visible when there is no icon, even for an unlocked item.
        if(_icon != null && _unlocked)
        {
            _lock.SetActive(false);
        }
        else
        {
            _lock.SetActive(true);
        }

        // The selection marker follows the activation status stored in ActivatedObjects.
        if (ActivatedObjects.instance.GetActivationStatus(_unlockableObj))
        {
            _selectedObj.SetActive(true);
        }
        else
        {
            _selectedObj.SetActive(false);
        }
    }

    private void SetCost(int value)
    {
        _cost = value;
    }
}
