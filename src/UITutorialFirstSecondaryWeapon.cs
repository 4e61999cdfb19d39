/*
 * Shows the first-secondary-weapon tutorial popup, which is hidden at Start. Its OK button marks
 * the SecondaryWeapon key complete, clears the inherited blackout and hides the popup.
 */
using UnityEngine;

public class UITutorialFirstSecondaryWeapon : UITutorial
{
    public static UITutorialFirstSecondaryWeapon instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Hide();
    }

    public void Show ()
    {
        gameObject.SetActive (true);
    }

    public void Hide ()
    {
        gameObject.SetActive (false);
    }

    public void OnButtonClickOK()
    {
        TutorialManager.instance.CompleteTutorial (TutorialManager.TutorialKey.SecondaryWeapon);
        DisableBlackoutObject ();
        Hide ();
    }
}
