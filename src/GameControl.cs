/*
 * Keeps one game controller alive across scene loads and ties a run together. It loads the menu,
 * tutorial and game scenes, spawns and equips the chosen ship, decides when a Highway run is won,
 * and handles pausing. Choosing a ship takes three steps: SetSelectedShip marks a ship in the
 * hangar, SetChosenGameShip records its name, and FindGameShip instantiates the matching unlocked
 * ship and copies the fitted weapons and shield onto it. Static entry points forward to _instance,
 * and changes are broadcast through static events, chiefly onGameStateE after
 * GameStateManager.GameState is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameControl to wake; any later copy destroys itself, so static calls reach
    /// the one that survived.
    /// </summary>
    public static GameControl _instance;

    public bool fpsEnabled;

    public int gameLevel;

    public string _lastSceneName;

    [SerializeField]
    private string _menuSceneName = "Hangar";

    [SerializeField]
    private string _gameLanesSceneName = "Game-Lanes";

    [SerializeField]
    private string _gameInvadersSceneName = "Game-Invaders";

    [SerializeField]
    private string _lanesTutorialSceneName = "Tutorial-Lanes";

    /// <summary>
    /// Score needed for a Highway win. It stays 0 until SetDistance runs; e.g. gameLevel 3 with
    /// multiplier 125 gives 375.
    /// </summary>
    private float distance;

    public float distanceMultiplier = 125;

    public GameType _gameType;

    public float _gameInvadersPlayerScale = 0.5f;
    public float _gameInvadersEnemyScale = 0.3f;
    /// <summary>
    /// Half-width of Invaders sideways travel; FriendlyEntity stops moving outward once x reaches
    /// it on either side.
    /// </summary>
    public float _gameInvadersMovementConstraints = 0.5f;

    public enum GameType
    {
        Highway,
        Invaders,
        Menu,
        Tutorial
    }

    public bool _spaceInvadersPersistance = true;

    public delegate void GameStateHandler();
    public static event GameStateHandler onGameStateE;


    private AsyncOperation asyncLoadLevel;

    public FriendlyEntity _selectedShip;
    public string _chosenGameShip;
    public List<FriendlyEntity> _unlockedShips;
    public FriendlyEntity _inGameShip;

    public delegate void ShipSelectionHandler(FriendlyEntity entity);
    public static event ShipSelectionHandler onShipSelectionE;

    public delegate void ShipChosenHandler();
    public static event ShipChosenHandler onShipChosenE;

    public delegate void GameLoadingHandler(float progress);
    public static event GameLoadingHandler onGameLoadingE;

    public delegate void GamePausedHandler();
    public static event GamePausedHandler onGamePaused;

    public delegate void ShipSpawned(FriendlyEntity entity);
    public static event ShipSpawned onShipSpawned;

    public delegate void GameWon();
    public static event GameWon onGameWonE;

    public Camera fpsCamera;

    private void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        Application.targetFrameRate = 60;
        ConfigureRating();
    }

    private void ConfigureRating()
    {
        // Only a stored -1 is rewritten to 0; a missing key or any other value is left as it is.
        if (PlayerPrefs.HasKey("QuantumShiftRatingEnabled") && PlayerPrefs.GetInt("QuantumShiftRatingEnabled") == -1)
        {
            PlayerPrefs.SetInt("QuantumShiftRatingEnabled", 0);
        }
    }

    public string GetTutorialSceneName()
    {
        return _lanesTutorialSceneName;
    }

    public static void RestartGame()
    {
        _instance._RestartGame();
    }

    private void _RestartGame()
    {
        // Score is kept as _previousScore before score and coins are zeroed for the new run.
        ScoreManager._previousScore = ScoreManager._score;
        ScoreManager._score = 0;
        ScoreManager._coins = 0;
        // LoadScene finishes on the next frame, so the reloaded scene's objects already see Intro
        // when they start.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        GameStateManager.GameState = GameState.Intro;
        GameStatusChanged();
    }

    void OnEnable()
    {
        // Every score change rechecks the Highway win condition.
        ScoreManager._ScoreChanged += CheckDistanceTravelled;
    }

    private void OnDisable()
    {
        ScoreManager._ScoreChanged -= CheckDistanceTravelled;
    }

    public float GetDistance()
    {
        return distance;
    }

    public void SetDistance()
    {
        distance = gameLevel * distanceMultiplier;
    }

    private void CheckDistanceTravelled()
    {
        if (GameStateManager.GameState == GameState.Playing)
        {
            if (_gameType == GameType.Highway)
            {
                // A win needs the Playing state, Highway mode, score at or above distance, and no
                // enemy out from Spawner. While an enemy is out, the check waits for the next
                // score change.
                if (ScoreManager._score >= distance)
                {
                    if (!Spawner.instance._enemySpawned)
                    {
                        Won();
                    }
                }
            }
        }
    }

    private void Won()
    {
        // The state turns Won first, so later score changes cannot trigger a second win; then the
        // ship warps out and is hidden.
        GameStateManager.GameState = GameState.Won;
        _inGameShip.Warp();
        _inGameShip.gameObject.SetActive(false);

        // The level result is score times coins; e.g. 400 score and 5 coins record 2000.
        HighwayLevelData.control.AddToLevels(gameLevel, ScoreManager._score * ScoreManager._coins);
        StartCoroutine(WonDelay());

    }

    private IEnumerator WonDelay()
    {
        // WaitForSeconds uses scaled time, so the win is announced one game second later, and the
        // wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(1.0f);

        if (onGameWonE != null)
        {
            onGameWonE();
        }
    }

    private void SetCurrentSceneName()
    {
        _lastSceneName = SceneManager.GetActiveScene().name;
    }

    public bool ConfirmSceneMatchDetails()
    {
        // True only when a different, non-empty scene name was recorded before the last load,
        // meaning the current scene was reached from another one.
        if(_lastSceneName != SceneManager.GetActiveScene().name && _lastSceneName != string.Empty)
        {
            return true;
        }

        return false;
    }

    public static void ReturnToMenu()
    {
        _instance._ReturnToMenu();
    }

    
    private void _ReturnToMenu()
    {
        _gameType = GameType.Menu;

        SetCurrentSceneName();
        ScoreManager._previousScore = ScoreManager._score;
        ScoreManager._score = 0;
        ScoreManager._coins = 0;
        SceneManager.LoadScene(_menuSceneName);
        GameStateManager.GameState = GameState.Menu;
        GameStatusChanged();
    }

    public void LoadTutorialScene()
    {
        // The tutorial uses Highway movement, but with the state set to Tutorial the Playing-only
        // win check stays off.
        _gameType = GameType.Highway;

        SceneManager.LoadScene(_lanesTutorialSceneName);
        GameStateManager.GameState = GameState.Tutorial;
        GameStatusChanged();
    }

    public static void GameStatusChanged()
    {
        _instance._GameStatusChanged();
    }

    private void _GameStatusChanged()
    {
        if(onGameStateE != null)
        {
            onGameStateE();
        }
    }

    void Update()
    {
        // Both conditions must hold: menu input is read only in the Menu state and while a
        // CameraMenu exists.
        if(GameStateManager.GameState == GameState.Menu)
        if (CameraMenu.instance != null)
        {
            ControlManager.instance.CheckInput();
        }
    }

    public static void PlayGame(GameType _type)
    {
        // GameType.Menu matches no branch and loads nothing.
        if (_type == GameType.Highway)
        {
            _instance._PlayGame(_instance._gameLanesSceneName);
        }
        else if (_type == GameType.Invaders)
        {
            _instance._PlayGame(_instance._gameInvadersSceneName);
        }
        else if(_type == GameType.Tutorial)
        {
            _instance._PlayGame(_instance._lanesTutorialSceneName);
        }
    }

    public static void PlayGame(string _game)
    {
        _instance._PlayGame(_game);
    }

    private void _PlayGame(string _game)
    {
        StartCoroutine(LoadGame(_game));
    }

    private IEnumerator LoadGame(string _game)
    {
        SetCurrentSceneName();

        // The tutorial scene starts in Tutorial state; every other scene starts in Intro.
        if(_game == _lanesTutorialSceneName)
        {
            GameStateManager.GameState = GameState.Tutorial;
        }
        else
        {
            GameStateManager.GameState = GameState.Intro;
        }

        asyncLoadLevel = SceneManager.LoadSceneAsync(_game, LoadSceneMode.Single);
        // With activation held back, Unity stops load progress at 0.9. Dividing by 0.9 rescales
        // it, so 0.45 reports as 0.5 and 0.9 as 1.
        asyncLoadLevel.allowSceneActivation = false;

        while (!asyncLoadLevel.isDone)
        {
            float progress = Mathf.Clamp01(asyncLoadLevel.progress / 0.9f);

            if (onGameLoadingE != null)
            {
                onGameLoadingE(progress);
            }

            if (asyncLoadLevel.progress == 0.9f)
            {
                // Once activation is allowed the scene switches, isDone turns true and the loop
                // ends.
                asyncLoadLevel.allowSceneActivation = true;
            }
            
            yield return null;
        }
    }

    public void SetSelectedShip(FriendlyEntity entity)
    {
        Debug.Log("SetSelectedShip: " + entity._entityName);
        _selectedShip = entity;

        // Activation objects are reloaded before listeners hear of the new selection.
        ActivatedObjects.instance.LoadActivationObjects();

        if (onShipSelectionE != null)
        {
            onShipSelectionE(_selectedShip);
        }
    }

    public GameObject GetSelectedShip()
    {
        // Matching is by _entityName, so the unlocked ship of that name is returned, or null if
        // none matches.
        foreach(FriendlyEntity f in _unlockedShips)
        {
            if (f._entityName == _selectedShip._entityName)
            {
                return f.gameObject;
            }
        }

        return null;
    }

    public void SetChosenGameShip()
    {
        _chosenGameShip = _selectedShip._entityName;

        if(onShipChosenE != null)
        {
            onShipChosenE();
        }
    }
    
    public void FindGameShip()
    {
        // The loop does not stop at a match, so each unlocked ship with the chosen name is
        // instantiated, and _inGameShip ends up as the last one.
        foreach (FriendlyEntity f in _unlockedShips)
        {
            if (f._entityName == _chosenGameShip)
            {
                GameObject _insObj = Instantiate(f.gameObject, f.transform.position, f.transform.rotation) as GameObject;

                if(onShipSpawned != null)
                {
                    // Fires before ConfigureShip and ConfigureShield, so listeners get the ship
                    // before its weapon and shield fields are set.
                    onShipSpawned(_insObj.GetComponent<FriendlyEntity>());
                }

                ConfigureShip(f, _insObj);

                ConfigureShield(_insObj);

                _inGameShip = _insObj.GetComponent<FriendlyEntity>();

                if (fpsEnabled)
                {
                    EnableFPS();
                }
            }
        }
    }

    private void EnableFPS()
    {
        // The main camera is turned off and the FPS camera is created as a child of the ship, so
        // it travels with it.
        Camera.main.gameObject.SetActive(false);

        Instantiate(fpsCamera, _inGameShip.transform);
    }

    private void ConfigureShip(FriendlyEntity entity, GameObject obj)
    {
        if (ActivatedObjects.instance._defence)
        {
            obj.GetComponent<FriendlyEntity>()._shieldObj = ActivatedObjects.instance._defence.gameObject;
        }

        if (ActivatedObjects.instance._primaryWeapon)
        {
            obj.GetComponent<FriendlyEntity>()._weaponMesh = ActivatedObjects.instance._primaryWeapon.gameObject;
            // A fitted primary weapon needs a _linkedWeaponObj, since it is read without a check;
            // the same holds for the secondary weapon below.
            obj.GetComponent<FriendlyEntity>()._weaponObj = ActivatedObjects.instance._primaryWeapon._linkedWeaponObj.gameObject;
        }  

        if (ActivatedObjects.instance._secondaryWeapon)
        {
            obj.GetComponent<FriendlyEntity>()._specialWeaponMesh = ActivatedObjects.instance._secondaryWeapon.gameObject;
            obj.GetComponent<FriendlyEntity>()._specialWeaponObj = ActivatedObjects.instance._secondaryWeapon._linkedWeaponObj.gameObject;
        }
    }

    private void ConfigureShield(GameObject obj)
    {
        FriendlyEntity _plRef = obj.GetComponent<FriendlyEntity>();
        if (_plRef._shieldObj)
        {
            // The shield starts full at its default value. Only Regenerative and Quantum shields
            // copy regeneration rate and interval; other types get 0.
            _plRef._defaultShield = _plRef._shieldObj.GetComponent<Shield>()._defaultShield;
            _plRef._currentShield = _plRef._shieldObj.GetComponent<Shield>()._defaultShield;

            if (_plRef._currentShield > _plRef._defaultShield)
            {
                _plRef._currentShield = _plRef._defaultShield;
            }

            if (_plRef._shieldObj.GetComponent<Shield>()._shieldType == Shield.ShieldType.Regenerative || _plRef._shieldObj.GetComponent<Shield>()._shieldType == Shield.ShieldType.Quantum)
            {
                _plRef._shieldRegenRate = _plRef._shieldObj.GetComponent<Shield>()._shieldRegenRate;
                _plRef._shieldInterval = _plRef._shieldObj.GetComponent<Shield>()._shieldRegenInterval;
            }
            else
            {
                _plRef._shieldRegenRate = 0;
                _plRef._shieldInterval = 0;
            }
        }
    }

    private void OnApplicationPause(bool _bool)
    {
        // Only Playing and Intro react. Pausing sets Time.timeScale to 0, and resuming leaves it
        // there until UnPause restores 1.
        if (GameStateManager.GameState == GameState.Playing || GameStateManager.GameState == GameState.Intro)
        {
            if (_bool)
            {
                print("paused");
                Time.timeScale = 0;

                if (onGamePaused != null)
                {
                    onGamePaused();
                }
            }
            else
            {
                print("resumed");
            }
        }
    }

    public void UnPause()
    {
        Time.timeScale = 1f;
    }
}
