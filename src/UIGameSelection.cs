/*
 * Manages the game-mode picker. Selecting a mode opens the level list. Starting a mode locks the
 * buttons, shows a load slider fed by GameControl's loading event and calls GameControl.PlayGame.
 * Invaders is refused unless a primary or secondary weapon flag is set; when refused, a warning
 * text fades in and out instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UIGameSelection : MonoBehaviour
{
    public static UIGameSelection instance;
    public GameObject _weaponRequiredTextObj;
    
    public RectTransform panelRectTransform;
    
    public Slider _loadSlider;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        GameControl.onGameLoadingE += SetSlider;
    }

    private void OnDisable()
    {
        GameControl.onGameLoadingE -= SetSlider;
    }

    public void Show ()
    {
        gameObject.SetActive (true);
        _weaponRequiredTextObj.SetActive (false);
    }

    public void Hide ()
    {
        gameObject.SetActive(false);
    }
    
    public void OnButtonClickSelectGame(GameControl.GameType _gameType)
    {
        // Invaders is blocked only when both weapon flags are false. Any other mode passes.
        if (_gameType == GameControl.GameType.Invaders && ActivatedObjects.instance._primaryWeapon == false && ActivatedObjects.instance._secondaryWeapon == false)
        {
            AudioManager.PlayOneShotClip (UIMenu.instance._buttonClipFail);
            StartCoroutine (DisplayWeaponText ());
        }
        else
        {
            AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
            UIGameSelectionLevels.instance.Show ();

            UIGameSelectionLevels.instance.Init (_gameType);

            Hide ();
        }
    }
    
    public void OnButtonClickStartGame(GameControl.GameType _gameType)
    {
        if (_gameType == GameControl.GameType.Invaders && ActivatedObjects.instance._primaryWeapon == false && ActivatedObjects.instance._secondaryWeapon == false)
        {
            // Unlike the select path, this refusal plays no failure sound.
            StartCoroutine (DisplayWeaponText ());
        }
        else
        {
            AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
            // Buttons are made non-interactable before loading, so the player cannot tap them
            // while the game loads.
            DisableButtons ();
            _loadSlider.gameObject.SetActive (true);

            ActivatedObjects.instance.PreGameStartCheck ();
            
            GameControl._instance._gameType = _gameType;

            GameControl.PlayGame (_gameType);
        }
    }

    private IEnumerator DisplayWeaponText()
    {
        _weaponRequiredTextObj.SetActive (true);
        StartCoroutine (FadeTo (1.0f, 0.5f,_weaponRequiredTextObj.GetComponent<Text>()));

        // Timeline: a 0.5 s fade-in, the text held until 2 s, a 0.5 s fade-out, then hidden at 3
        // s.
        yield return new WaitForSeconds (2);

        StartCoroutine (FadeTo (0.0f, 0.5f,_weaponRequiredTextObj.GetComponent<Text>()));
        
        yield return new WaitForSeconds (1);

        _weaponRequiredTextObj.SetActive (false);
    }

    private IEnumerator FadeTo(float aValue, float aTime, Text tr)
    {
        var alpha = tr.color.a;
        // t grows by deltaTime/aTime each frame. At 60 fps with aTime 0.5 that is about 1/30, so
        // the fade takes about 30 frames. The colour is forced to white and only alpha is
        // interpolated, starting from its value at the beginning of the fade.
        for (var t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1f,1f,1f,Mathf.Lerp(alpha, aValue, t));
            tr.color = newColor;
            yield return null;
        }
    }
    
    void DisableButtons()
    {
        Button[] buttons = GetComponentsInChildren<Button>();

        foreach (Button btn in buttons)
        {
            btn.interactable = false;
        }
    }

    public void OnButtonReturn()
    {
        AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
        Hide ();
        ControlManager.instance.enabled = true;
        UIHangar.instance.Show ();
        UILoadoutEntryButtons.instance.Show ();
    }
    
    void SetScrollbarValue()
    {
        GetComponentInChildren<Scrollbar> ().value = 1.0f;
    }

    private void Start()
    {
        // Stretches the panel over its whole parent, with a centred pivot.
        panelRectTransform.anchorMin = new Vector2(0, 0);
        panelRectTransform.anchorMax = new Vector2(1, 1);
        panelRectTransform.pivot = new Vector2(0.5f,0.5f);

        // The slider starts hidden at zero and appears only once a game is started.
        _loadSlider.value = 0;
        _loadSlider.gameObject.SetActive (false);
        _weaponRequiredTextObj.SetActive (false);
    }

    void SetSlider(float progress)
    {
        _loadSlider.value = progress;
    }
}
