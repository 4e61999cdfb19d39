/*
 * Tracks tutorials by key. Activation is broadcast through a static event to whoever subscribes,
 * while completion and status are stored in TutorialData under the enum member's name, for example
 * "Shield". The static instance is assigned in Awake, so callers must not use it before then.
 */
using UnityEngine;


public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;

    private TutorialKey _tutorialKey = new TutorialKey ();

    public enum TutorialKey
    {
        Swipe,
        Shield,
        PrimaryWeapon,
        SecondaryWeapon,
        Tutorial
    }

    public delegate void TutorialModeActivated (TutorialKey key);
    public static event TutorialModeActivated _TutorialModeActivated;

    private void Awake()
    {
        instance = this;
    }

    public void ActivateTutorial(TutorialKey key)
    {
        // With no subscribers the event is null, so the call is skipped.
        if (_TutorialModeActivated != null)
            _TutorialModeActivated (key);
    }

    public void CompleteTutorial(TutorialKey key)
    {
        // The completion is written only when the stored status is still false.
        if (GetTutorialCompletedStatus (key) == false)
        {
            TutorialData.control.CompleteTutorial (key.ToString ());
        }
    }
    
    public bool GetTutorialCompletedStatus(TutorialKey key)
    {
        return TutorialData.control.GetTutorialCompleted (key.ToString ());
    }
}
