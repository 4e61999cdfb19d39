/*
 * Wires this button's click to UILoadoutEntryButtons, passing the unlock type set on this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShipLoadoutButton : MonoBehaviour {

    public Unlockable.UnlockType _unlockType;

	// Use this for initialization
	void Awake () {
        GetComponent<Button>().onClick.AddListener(delegate{ UILoadoutEntryButtons.instance.OnButtonClick(_unlockType); } );
	}
	
}
