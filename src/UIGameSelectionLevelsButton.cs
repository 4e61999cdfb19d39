/*
 * Shows one level entry in the selection list. The list sets its game type, level and score right
 * after instantiating it, so they are filled before Start shows them with the matching icon. A
 * click passes the entry back to the list's start-game handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameSelectionLevelsButton : MonoBehaviour
{
    public GameControl.GameType gameType;
    public int level;
    public float score;
    public Text levelText;
    public Text scoreText;
    public Image icon;
    public Sprite highwaysImage;
    public Sprite invadersImage;

    private void Awake()
    {
        // The lambda captures this, so the handler reads the level at click time.
        GetComponent<Button>().onClick.AddListener(() =>
            {
                UIGameSelectionLevels.instance.OnButtonClickStartGame(gameType, this);
            }
        );
    }

    void Start ()
    {
        levelText.text = level.ToString();
        scoreText.text = score.ToString();
        // Any other game type keeps the prefab's icon.
        if (gameType == GameControl.GameType.Highway)
        {
            icon.sprite = highwaysImage;
        }
        else if (gameType == GameControl.GameType.Invaders)
        {
            icon.sprite = invadersImage;
        }
    }
}
