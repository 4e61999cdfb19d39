/*
 * Shows tutorial overlays when TutorialManager raises its activation event. Each key enables the
 * shared blackout object and then shows the matching tutorial panel.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour
{
    public static UITutorial instance;


    public GameObject _blackoutObj;

    private void OnEnable()
    {
        TutorialManager._TutorialModeActivated += DisplayTutorial;
    }

    private void OnDisable()
    {
        TutorialManager._TutorialModeActivated -= DisplayTutorial;
    }

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start hides the blackout, so no overlay shows until a tutorial is activated.
        DisableBlackoutObject();
    }

    public void DisableBlackoutObject()
    {
        // Acts on the static instance's blackout, so calls through any component reach the
        // registered one.
        instance._blackoutObj.SetActive(false);
    }

    public void EnableBlackoutObject()
    {
        instance._blackoutObj.SetActive(true);
    }

    /// <summary>
    /// Called with the key passed by TutorialManager's event. Keys not listed here are ignored.
    /// </summary>
    private void DisplayTutorial(TutorialManager.TutorialKey key)
    {
        switch (key)
        {
            case TutorialManager.TutorialKey.PrimaryWeapon:
                ShowTutorialPrimaryWeapon();
                break;
            case TutorialManager.TutorialKey.SecondaryWeapon:
                ShowTutorialSecondaryWeapon();
                break;
            case TutorialManager.TutorialKey.Shield:
                ShowTutorialShield();
                break;
            case TutorialManager.TutorialKey.Swipe:
                ShowTutorialSwipe();
                break;
            case TutorialManager.TutorialKey.Tutorial:
                ShowTutorialLanes();
                break;
        }
    }

    public void ShowTutorialShield()
    {
        EnableBlackoutObject();
        UITutorialFirstShield.instance.Show();
    }

    public void ShowTutorialPrimaryWeapon()
    {
        EnableBlackoutObject();
        UITutorialFirstPrimaryWeapon.instance.Show();
    }

    public void ShowTutorialSecondaryWeapon()
    {
        EnableBlackoutObject();
        UITutorialFirstSecondaryWeapon.instance.Show();
    }

    public void ShowTutorialSwipe()
    {
        EnableBlackoutObject();
        UITutorialSwipe.instance.Show();
    }

    public void ShowTutorialLanes()
    {
        EnableBlackoutObject();
        UIGameSelectionTutorial.instance.Show();
    }
}
