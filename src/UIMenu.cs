/*
 * Drives the main menu's panels through other panels' static instances. Start hides a fixed set of
 * panels. A review request shows the rating panel, and a ship selection shows that ship's details,
 * each first hiding other ship panels. IntroMenuFade fades a black overlay in, swaps the intro
 * menu for the hangar behind it, then fades the overlay out and deactivates it. Event handlers are
 * added in OnEnable and removed in OnDisable, so a disabled menu stops reacting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMenu : MonoBehaviour
{
    public static UIMenu instance = null;

    public AudioClip _buttonClip;

    public AudioClip _buttonClipFail;

    public Image _blackout;

    public GameObject _blackoutObj;

    private void OnEnable()
    {
        RatingManager._RequestAndroidReview += AndroidReview;
        GameControl.onShipSelectionE += ResetOnSwipe;
    }

    private void OnDisable()
    {
        RatingManager._RequestAndroidReview -= AndroidReview;
        GameControl.onShipSelectionE -= ResetOnSwipe;
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        InitialiseUI();
    }

    private void InitialiseUI()
    {
        UIRate.instance.Hide();
        UIShop.instance.Hide();
        UIMenuOverlay.instance.Hide();
        UIHangar.instance.Hide();
        // The dialog gets Initialise before Hide, unlike the other panels.
        UIMenuDialog.instance.Initialise();
        UIMenuDialog.instance.Hide();
        UIPromo.instance.Hide();
        UIShopDetail.instance.Hide();
        UIGameSelection.instance.Hide();
        UIGameSelectionLevels.instance.Hide();
        UIShipUnlock.instance.Hide();
    }

    private void AndroidReview()
    {
        UIShipDetail.instance.Hide();
        UIShipLoadout.instance.Hide();
        UIShipLoadoutSelection.instance.Hide();
        UIShipUnlockDetail.instance.Hide();
        UIRate.instance.Show();
    }

    private void ResetOnSwipe(FriendlyEntity entity)
    {
        UIShipLoadout.instance.Hide();
        UIShipLoadoutSelection.instance.Hide();
        UIShipUnlockDetail.instance.Hide();
        UIShipDetail.instance.Show();
        // Shows the panel before filling it with the selected entity.
        UIShipDetail.instance.SetDetails(entity);
    }

    public IEnumerator IntroMenuFade()
    {
        _blackoutObj.SetActive(true);
        // The fade is not awaited; the 0.5 s wait matches its duration, so the swap happens while
        // the screen is nearly black.
        StartCoroutine(FadeTo(1.0f, 0.5f, _blackout, false));
        yield return new WaitForSeconds(0.5f);
        UIIntroMenu.instance.Hide();
        UIIntroMenu.instance.EnterHanger();
        // Passing true makes FadeTo deactivate the overlay once it is transparent.
        StartCoroutine(FadeTo(0.0f, 0.5f, _blackout, true));

        if (TutorialManager.instance.GetTutorialCompletedStatus(TutorialManager.TutorialKey.Tutorial) == false)
        {
            TutorialManager.instance.ActivateTutorial(TutorialManager.TutorialKey.Tutorial);
        }

        yield return null;
    }

    // Animates the alpha property of the BG/image alpha for the loading screen.
    private IEnumerator FadeTo(float aValue, float aTime, Image tr, bool disable)
    {
        // Starts from the current alpha. For example, with aTime 0.5 at 60 fps, t grows by about
        // 0.033 per frame, giving about 30 steps. The loop stops before t reaches 1, so the last
        // alpha can fall just short of aValue.
        float alpha = tr.color.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            // The color's RGB is always set to black, and only alpha is interpolated.
            Color newColor = new Color(0, 0, 0, Mathf.Lerp(alpha, aValue, t));
            tr.color = newColor;
            yield return null;
        }

        if (disable)
        {
            tr.gameObject.SetActive(false);
        }
    }
}
