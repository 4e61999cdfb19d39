/*
 * Controls the intro menu, which leads to the hangar or the shop. At Start it sets the PreMenu
 * state. When GameControl confirms the scene details, it goes straight into the hangar without the
 * fade and offers the tutorial if it is not yet completed. The button path instead plays a click
 * and leaves the transition to UIMenu's fade coroutine.
 */
using UnityEngine;


public class UIIntroMenu : MonoBehaviour
{
    public GameObject _environmentObj;
    public static UIIntroMenu instance;

    // Use this for initialization
    void Awake ()
    {
        instance = this;
    }

    private void Start()
    {
        GameStateManager.GameState = GameState.PreMenu;

        if (GameControl._instance.ConfirmSceneMatchDetails () == true)
        {
            OnButtonEnterHangarSkipFade ();
        }
    }

    public void OnButtonClickEnterHangar()
    {
        OnButtonEnterHangar ();
    }

    public void OnButtonEnterHangar()
    {
        AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);

        GameControl._instance._gameType = GameControl.GameType.Menu;
        StartCoroutine (UIMenu.instance.IntroMenuFade ());
    }

    private void OnButtonEnterHangarSkipFade()
    {
        GameControl._instance._gameType = GameControl.GameType.Menu;
        Hide ();
        EnterHanger ();
        
        // The tutorial offer is raised only on this skip path; the button path raises none here.
        if (TutorialManager.instance.GetTutorialCompletedStatus (TutorialManager.TutorialKey.Tutorial) == false)
        {
            TutorialManager.instance.ActivateTutorial (TutorialManager.TutorialKey.Tutorial);
        }
    }

    public void EnterHanger()
    {
        _environmentObj.SetActive (false);
        UIHangar.instance.Show ();

        RatingManager.instance.RequestRating ();
    }

    public void OnButtonEnterStore()
    {
        // The shop state is set before the intro menu is hidden and the shop is shown.
        GameStateManager.GameState = GameState.Shop;

        Hide ();
        UIShop.instance.Show ();
    }

    public void Show()
    {
        gameObject.SetActive (true);
        _environmentObj.SetActive (true);
    }

    public void Hide()
    {
        gameObject.SetActive (false);
    }
}
