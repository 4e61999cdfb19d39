/*
 * Runs the menu's top overlay, showing the coin count and the lanes high score. The text is
 * refreshed at Start and whenever ResourceData raises _ResourceUpdated. It also shows or hides the
 * left and right camera arrows when CameraMenu raises _CameraMoved. The Home and Shop buttons
 * first close every menu panel through HideAll, then show their target, so only one panel stays
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenuOverlay : MonoBehaviour {

    /// <summary>
    /// Either field may be left unassigned; PrepareText null-checks both before writing.
    /// </summary>
    public Text _txtUICoins,
        _txtUIHighScore;

    public static UIMenuOverlay instance;   // The instance of this class

    // Arrows
    public GameObject rightArrowObj;
    public GameObject leftArrowObj;

    private void OnEnable()
    {
        // Handlers are removed in OnDisable, so repeated show and hide never stacks them. While
        // the overlay is hidden, updates are not received.
        ResourceData._ResourceUpdated += PrepareText;
        CameraMenu._CameraMoved += CheckArrows;
    }

    private void OnDisable()
    {
        ResourceData._ResourceUpdated -= PrepareText;
        CameraMenu._CameraMoved -= CheckArrows;
    }

    void Start () {

        // Fills the text once, because no resource event may fire before the first frame.
        PrepareText();
    }

    private void PrepareText()
    {
        if (_txtUIHighScore)
        {
            _txtUIHighScore.text = ScoreManager.GetHighScoreLanes().ToString();
        }
        
        if (_txtUICoins)
        {
            _txtUICoins.text = ResourceData.control.GetResourceValue().ToString();
        }
    }

    private void Awake()
    {
        // The instance of this class
        instance = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
	public void OnButtonHome()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
		// Closing everything first means Home works from whichever panel was open.
		HideAll();
        UIMenuDialog.instance.Show();
    }

    public void OnButtonShop()
    {
		AudioManager.PlayOneShotClip (UIMenu.instance._buttonClip);
		HideAll();
        UIShop.instance.Show();
    }

    private void HideAll()
    {
        // Each listed singleton's instance must already be set, or the call throws a
        // NullReferenceException.
        UIMenuDialog.instance.Hide();
        UIShop.instance.Hide();
        UIShipDetail.instance.Hide();
        UIShipUnlockDetail.instance.Hide();
        UIShipLoadout.instance.Hide();
        UIShipLoadoutSelection.instance.Hide();
        UILoadoutEntryButtons.instance.Hide();
    }

    public void OnButtonAddCoins()
    {
        // Adding coins reuses the shop path, including its click sound.
        OnButtonShop();
    }

    public void OnButtonClickLeftArrow()
    {
        CameraMenu.instance.MoveCamera(Direction.Left);
    }

    public void OnButtonClickRightArrow()
    {
        CameraMenu.instance.MoveCamera(Direction.Right);
    }

    private void CheckArrows()
    {
        // Each arrow is checked on its own. At the left end only the left arrow hides; if both
        // checks are true, both arrows hide.
        if (CameraMenu.instance.CameraIsLeft())
        {
            if (leftArrowObj)
            {
                leftArrowObj.SetActive(false);
            }
        }
        else
        {
            if (leftArrowObj)
            {
                leftArrowObj.SetActive(true);
            }
        }

        if (CameraMenu.instance.CameraIsRight())
        {
            if (rightArrowObj)
            {
                rightArrowObj.SetActive(false);
            }
        }
        else
        {
            if (rightArrowObj)
            {
                rightArrowObj.SetActive(true);
            }
        }
    }
}
