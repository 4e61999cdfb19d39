using TwitterKit.Unity;
using UnityEngine;

/// <summary>
/// Shares the best Highway distance on Twitter, signing in first when there is no session.
/// </summary>
public class SocialManager : MonoBehaviour
{
    public static SocialManager instance;

    public string _consumerKey;
    public string _consumerSecret;
    public string _shareMessage = "I flew {0}m down the Highway!";
    public string[] _hashtags;

    void Awake()
    {
        instance = this;
    }

    public void ShareToTwitter()
    {
        Twitter.Init(_consumerKey, _consumerSecret);

        if (Twitter.Session == null)
        {
            Twitter.LogIn();
        }

        string message = string.Format(_shareMessage, ScoreManager.GetHighScoreLanes());
        Twitter.Compose(Twitter.Session, null, message, _hashtags);
    }
}
