/*
 * Registers a click listener on its Button that passes the Inspector-set game type to the
 * game-selection panel's select handler.
 */
using UnityEngine;


public class UIGameSelectionButton : MonoBehaviour {

    public GameControl.GameType _gameType;

    private void Awake ()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => 
            { 
                UIGameSelection.instance.OnButtonClickSelectGame (_gameType);
            });
    }
}
