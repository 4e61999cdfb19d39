/*
 * Runs the rating prompt. Each of the three answers plays the click clip, passes the choice to
 * RatingManager, and returns to the ship detail panel.
 */
using UnityEngine;

public class UIRate : MonoBehaviour {

    public static UIRate instance; // Singleton

    private void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnButtonClickYes()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        // The Yes answer calls RatingManager's AndroidSubmitRating.
        RatingManager.instance.AndroidSubmitRating();
        UIShipDetail.instance.Show();
        Hide();
    }

    public void OnButtonClickMaybe()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        RatingManager.instance.SetRatingRequestMaybeStatus();
        UIShipDetail.instance.Show();
        Hide();
    }

    public void OnButtonClickNo()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        Hide();
        UIShipDetail.instance.Show();
        // The No answer hides the prompt and shows ship detail before telling RatingManager to
        // disable rating requests.
        RatingManager.instance.DisableRatingRequestStatus();
    }
}
