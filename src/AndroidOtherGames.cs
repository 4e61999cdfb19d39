using UnityEngine;

// *******************************************************************
//
// AndroidOtherGames.cs - Opens the developer's page on the Android store.
//
// *******************************************************************
public class AndroidOtherGames : MonoBehaviour
{
    // *******************************************************************
    // OpenURLOtherGamesAndroid - When called this method then opens the link in Android
    // in this case the link is "https://play.google.com/store/apps/developer?id=DALTALIN"
    // *******************************************************************
    public void OpenURLOtherGamesAndroid()
    {
        // The operating system chooses what opens the link, such as the store app or a browser.
        Application.OpenURL( "https://play.google.com/store/apps/developer?id=DALTALIN" );
    }
}
