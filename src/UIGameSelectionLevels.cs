using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level picker for one game mode. Only the latest enabled copy is reachable through instance,
/// which level buttons use to start a game.
/// </summary>
public class UIGameSelectionLevels : MonoBehaviour
{

    //////////
    //UNITY //
    //////////

    public static UIGameSelectionLevels instance;
    //button references
    public GameObject uiGameSelectionLevelsButtonObj;
    public Text titleText;
    public Transform contentTransform;

    //fps references
    public Image fpsButtonColor;
    public Text fpsTextObj;
    public Color fpsOnColor;
    public Color fpsOffColor;

    //////////
    //LOCAL //
    //////////
    //game variables
    private GameControl.GameType gameType;
    private string fpsOn = "FPS ON";
    private string fpsOff = "FPS OFF";
    public RectTransform rectTransform;
    public Slider loadingBar;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        loadingBar.value = 0f;
        loadingBar.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a hidden screen never receives loading progress;
        // OnDisable must remove the same handler.
        GameControl.onGameLoadingE += SetSlider;
    }

    void OnDisable()
    {
        GameControl.onGameLoadingE -= SetSlider;
    }

    /////////////
    //UI STATE //
    /////////////

    //show     
    public void Show()
    {
        gameObject.SetActive(true);
    }

    //hide
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Invaders refuses to start with neither a primary nor a secondary weapon equipped, returning
    /// silently with no click sound and buttons still enabled.
    /// </summary>
    public void OnButtonClickStartGame(GameControl.GameType gameType, UIGameSelectionLevelsButton button)
    {
        //check loadout
        if (gameType == GameControl.GameType.Invaders)
        {
            //if no selection, make sure player equips one. Return
            if (ActivatedObjects.instance._primaryWeapon == false && ActivatedObjects.instance._secondaryWeapon == false)
            {
                return;
            }
        }
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        // Buttons are locked before loading starts so a second tap cannot launch the game twice;
        // nothing here turns them back on.
        DisableButtons();
        //show loading text
        loadingBar.gameObject.SetActive(true);
        //match up realtime decals to match the past upgrades
        ActivatedObjects.instance.PreGameStartCheck();
        //Set gametype
        GameControl._instance._gameType = gameType;
        // Level and distance are set before PlayGame so the loaded game sees them.
        GameControl._instance.gameLevel = button.level;
        GameControl._instance.SetDistance();
        GameControl.PlayGame(gameType);
    }
    public void OnButtonClickReturn()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        UIGameSelection.instance.Show();
        Hide();
    }
    /// <summary>
    /// The label shows the action the button will take, not the current state: "FPS ON" means
    /// enabling is next, so the flag is set true and the label flips to "FPS OFF".
    /// </summary>
    public void OnButtonClickFPSMode()
    {
        if (fpsTextObj.text == fpsOn)
        {
            GameControl._instance.fpsEnabled = true;
            fpsTextObj.text = fpsOff;
            fpsButtonColor.color = fpsOffColor;
        }
        else
        {
            GameControl._instance.fpsEnabled = false;
            fpsTextObj.text = fpsOn;
            fpsButtonColor.color = fpsOnColor;
        }
    }

    private void DisableButtons()
    {
        Button[] buttons = GetComponentsInChildren<Button>();
        foreach (Button button in buttons)
        {
            button.interactable = false;
        }
    }

    //set what we are loading.
    public void Init(GameControl.GameType _gameType)
    {
        // Old buttons are cleared first, or reopening the screen for another mode would stack both
        // lists.
        ClearButtons();
        gameType = _gameType;
        titleText.text = gameType.ToString();
        SpawnButtons();
        ResetScrollViewPosition();
    }

    private void ClearButtons()
    {
        foreach (Transform g in contentTransform)
        {
            // Destroy is deferred to the end of the frame, so the old children still exist while
            // the new ones spawn.
            Destroy(g.gameObject);
        }
    }

    //level buttons
    public void SpawnButtons()
    {
        // One button per saved level plus a next-level button. With no saved levels it stays 0 and
        // only level 1 is offered; with saved levels 1, 2 and 5 the extra button is level 6.
        int latestLevelComplete = 0;
        //instantiate button from level 0
        if (gameType == GameControl.GameType.Highway)
        {
            //show all the levels i have completed
            foreach (HighwayLevel data in HighwayLevelData.control.RetrieveLevels())
            {
                if (data.level > latestLevelComplete)
                {
                    latestLevelComplete = data.level;
                }
                InstantiateButton(data.level, data.score);
            }
            //instantiate next level button
            InstantiateButton(latestLevelComplete + 1, 0);
        }
        else if (gameType == GameControl.GameType.Invaders)
        {
            //show all the levels i have completed
            foreach (InvadersLevel data in InvadersLevelData.control.RetrieveLevels())
            {
                if (data.level > latestLevelComplete)
                {
                    latestLevelComplete = data.level;
                }
                InstantiateButton(data.level, data.score);
            }
            //instantiate next level button
            InstantiateButton(latestLevelComplete + 1, 0);
        }
    }


    //always set scroll to start when it comes on
    private void ResetScrollViewPosition()
    {
        // Stretching to the parent with a left-middle pivot and no offset puts the scroll content
        // back at its start.
        rectTransform.anchorMin = new Vector2(0.0f, 0.0f);
        rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
        rectTransform.pivot = new Vector2(0.0f, 0.5f);
        rectTransform.anchoredPosition = Vector2.zero;
    }

    //instantiates a button with a particular level and score
    private void InstantiateButton(int level, float score)
    {
        // Values are set before the button's Start runs, which reads them to fill its labels.
        GameObject button = Instantiate(uiGameSelectionLevelsButtonObj, contentTransform);
        button.GetComponent<UIGameSelectionLevelsButton>().level = level;
        button.GetComponent<UIGameSelectionLevelsButton>().score = score;
        button.GetComponent<UIGameSelectionLevelsButton>().gameType = gameType;
    }

    //slider called from gamecontrol delegate.
    private void SetSlider(float progress)
    {
        // Progress is written straight into the slider, so it must fall within the slider's min
        // and max.
        loadingBar.value = progress;
    }
}
