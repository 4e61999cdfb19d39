/*
 * Forwards a share-to-Twitter button click to SocialManager's singleton.
 */
using UnityEngine;

public class UISocial : MonoBehaviour {

    public void OnButtonClickShareToTwitter()
    {
        SocialManager.instance.ShareToTwitter();
    }
}
