/*
 * Leaves the tutorial game for the menu and sets global volume back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialGame : MonoBehaviour
{
    public void OnButtonExitTutorial()
    {
        GameControl.ReturnToMenu();
        AudioManager.instance.SetGlobalVolume(1f);
    }
}
