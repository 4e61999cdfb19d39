/*
 * Shows the ship loadout panel. Its three slot images take their icons from ActivatedObjects'
 * primary weapon, secondary weapon and defence. UIShipDetail calls ConfigureButtons after Show.
 * Return reopens ship detail and refills it from GameControl's selected ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShipLoadout : MonoBehaviour {

    public static UIShipLoadout instance; // Singleton

    public Image _primaryImage,
                 _secondaryImage,
                 _defenceImage;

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

    public void OnButtonClickReturn()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIShipDetail.instance.Show();
        // SetDetails runs after Show to reload the selected ship's stats, and it also refreshes
        // the select button.
        UIShipDetail.instance.SetDetails(GameControl._instance._selectedShip);
    }

    public void ConfigureButtons()
    {
        // An empty slot leaves that image's current sprite in place.
        if (ActivatedObjects.instance._primaryWeapon)
        {
            _primaryImage.sprite = ActivatedObjects.instance._primaryWeapon._icon;
        }

        if (ActivatedObjects.instance._secondaryWeapon)
        {
            _secondaryImage.sprite = ActivatedObjects.instance._secondaryWeapon._icon;
        }

        if (ActivatedObjects.instance._defence)
        {
            _defenceImage.sprite = ActivatedObjects.instance._defence._icon;
        }
    }
}
