using UnityEngine;

public class RatingManager : MonoBehaviour
{
	public delegate void RequestAndroidReview();
	public static event RequestAndroidReview _RequestAndroidReview;

	public static RatingManager instance;

	public string _androidAppStoreURL;

	public bool _deletePlayerPrefs;

	public int _ratingRequestInterval = 3;

	public int _ratingReward = 50;

	// AWAKE
	void Awake()
	{
		instance = this;

		if (_deletePlayerPrefs)
		{
			// DeleteAll runs only in the editor, so the flag does nothing in builds.
			if (Application.isEditor)
			{
				PlayerPrefs.DeleteAll();
			}
		}
	}

	// REQUEST RATING
	public void RequestRating()
	{
		// Check for review
		RequestReview();
	}

	// REQUEST REVIEW
	void RequestReview()
	{
		// Once the rated flag is set, requests stop counting and never prompt.
		if (!RatingData.control.GetRating())
		{
			// Increment Rate Count
			RatingData.control.SetRateCount(RatingData.control.GetRateCount() + 1);

			// Check Rate Count
			if (RatingData.control.GetRateCount() >= _ratingRequestInterval)
			{
				// The count is not reset here. With an interval of 3, every request from the third
				// onward prompts again until the player rates or the count is set back to 0.
				StartAndroidReview();
			}
		}
	}

	// START ANDROID REVIEW
	void StartAndroidReview()
	{
		if (_RequestAndroidReview != null)
		{
			_RequestAndroidReview();
		}
	}

	// ANDROID SUBMIT RATING
	public void AndroidSubmitRating()
	{
		// Disable Request Status
		RatingData.control.SetRating(true);

		// Reward Player
		ResourceData.control.SetResourceValue(ResourceData.control.GetResourceValue() + _ratingReward);

		// Open Android App Store
		Application.OpenURL(_androidAppStoreURL);
	}

	/* IOS ONLY */

	// IOS REVIEW
	void IOSReview()
	{
		NativeReviewRequest.RequestReview();
	}

	// Disable Rating Request Status
	public void DisableRatingRequestStatus()
	{
		RatingData.control.SetRating(true);
	}

	// Set Rating Request Maybe Status
	public void SetRatingRequestMaybeStatus()
	{
		// Resetting to 0 restarts the interval, so with 3 there are three more requests before the
		// next prompt.
		RatingData.control.SetRateCount(0);
	}
}
