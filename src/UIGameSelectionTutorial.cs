/*
 * Shows the tutorial offer panel, which is hidden at Start until Show is called. Either choice
 * marks the Tutorial key complete. Playing locks the buttons and starts a tutorial game, with a
 * load slider fed by GameControl's loading event. Closing clears the tutorial blackout and hides
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIGameSelectionTutorial : MonoBehaviour
{
    public static UIGameSelectionTutorial instance;

    public Slider _loadSlider;

    private void OnEnable()
    {
        GameControl.onGameLoadingE += SetSlider;
    }

    private void OnDisable()
    {
        GameControl.onGameLoadingE -= SetSlider;
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        _loadSlider.value = 0;
        _loadSlider.gameObject.SetActive (false);

        Hide ();
    }

    public void Show ()
    {
        gameObject.SetActive (true);
    }

    public void Hide ()
    {
        gameObject.SetActive (false);
    }

    public void OnButtonTutorialClick()
    {
        AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        // The key is marked complete before play starts, so UIIntroMenu will not offer the
        // tutorial again even if this run is abandoned.
        TutorialManager.instance.CompleteTutorial (TutorialManager.TutorialKey.Tutorial);
        DisableButtons ();
        _loadSlider.gameObject.SetActive (true);
        GameControl.PlayGame (GameControl.GameType.Tutorial);
    }

    public void OnButtonCloseClick()
    {
        AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        // Declining also counts as completion, so the offer is made only once.
        TutorialManager.instance.CompleteTutorial (TutorialManager.TutorialKey.Tutorial);
        UITutorial.instance.DisableBlackoutObject ();
        Hide ();
    }
    
    void SetSlider(float progress)
    {
        _loadSlider.value = progress;
    }
    
    void DisableButtons()
    {
        Button[] buttons = GetComponentsInChildren<Button>();

        foreach (Button btn in buttons)
        {
            btn.interactable = false;
        }
    }
}
