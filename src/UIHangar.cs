/*
 * Shows or hides the hangar view and its ship and hangar objects, and toggles the related ship
 * panels and overlay through their static instances. Show sets the game state to Menu a quarter
 * second later, and Hide returns to the intro menu. While enabled, it listens for unlock-screen
 * taps. A true tap swaps the ship detail for the unlock screen, and a false tap restores the
 * detail for the selected ship.
 */
using System.Collections;
using UnityEngine;


public class UIHangar : MonoBehaviour
{
    public GameObject _shipObj;
    public GameObject _hangarObj;
    public GameObject _environmentObj;
    public static UIHangar instance;
    
    // Use this for initialization
    void Awake ()
    {
        instance = this;
    }

    public void Show()
    {
        gameObject.SetActive (true);
        _shipObj.SetActive (true);
        _hangarObj.SetActive (true);

        UIShipDetail.instance.Show ();
        UIShipUnlockDetail.instance.Hide ();
        UIShipLoadoutSelection.instance.Hide ();
        UIShipLoadout.instance.Hide ();
        UIMenuOverlay.instance.Show ();

        // The coroutine runs on this object. If the hangar is hidden within 0.25 s, Unity stops
        // the coroutine and the Menu state is never set.
        StartCoroutine (PhasedStart ());
    }

    IEnumerator PhasedStart()
    {
        yield return new WaitForSeconds (0.25f);
        GameStateManager.GameState = GameState.Menu;
    }

    public void Hide()
    {
        gameObject.SetActive (false);
        _shipObj.SetActive (false);
        _hangarObj.SetActive (false);

        UIShipDetail.instance.Hide ();
        UIShipUnlockDetail.instance.Hide ();
        UIMenuOverlay.instance.Hide ();
        UIIntroMenu.instance.Show ();
    }

    private void OnEnable()
    {
        ControlManager._UnlockScreenTapped += SetUnlockDisplay;
    }

    private void OnDisable()
    {
        ControlManager._UnlockScreenTapped -= SetUnlockDisplay;
    }

    private void SetUnlockDisplay (bool display)
    {
        if (display == true)
        {
            HideObj ();
        }
        else
        {
            ShowObj ();
        }
    }

    private void HideObj()
    {
        UIShipDetail.instance.Hide ();
        UIShipUnlockDetail.instance.Hide ();
        UIShipUnlock.instance.Show ();
        // Buttons are initiated after the unlock panel is shown, so it is active when they are set
        // up.
        UIShipUnlock.instance.InitiateButtons ();
    }

    private void ShowObj()
    {
        UIShipUnlock.instance.Hide ();
        UIShipUnlockDetail.instance.Hide ();
        UIShipDetail.instance.Show ();
        UIShipDetail.instance.SetDetails (GameControl._instance._selectedShip);
    }
}
