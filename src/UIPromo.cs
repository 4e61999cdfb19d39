/*
 * Runs the promo code panel. Submit passes the typed text to PromotionalManager, and the result
 * comes back through the _CodeUsed event into the output panel. The output panel is hidden on both
 * show and hide, so an old result never shows on reopen. Close clears the field and returns to the
 * menu dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPromo : MonoBehaviour {

    public static UIPromo instance; // to make a Singleton

    public InputField _inputField;

    public GameObject _outputObj;
    public Text _outputText;

    private void OnEnable()
    {
        // Results are received only while the panel is enabled.
        PromotionalManager._CodeUsed += OutputResults;
    }

    private void OnDisable()
    {
        PromotionalManager._CodeUsed -= OutputResults;
    }

    private void Awake()
    {
        instance = this; // turn this into a Singleton
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _outputObj.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        _outputObj.SetActive(false);
    }

	public void OnButtonSubmit()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        // Nothing is returned here; any message arrives later through OutputResults.
        PromotionalManager.instance.EnterPromoCode(_inputField.text);
    }

    public void OnButtonClose()
    {
		AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        // The field is emptied before closing, so the next visit starts blank.
        OnEndEdit();
        Hide();
        UIMenuDialog.instance.Show();
    }

    private void OutputResults(string value)
    {
        Debug.Log(value);

        _outputObj.SetActive(true);
        _outputText.text = value;
    }

    public void OnEndEdit()
    {
        _inputField.text = string.Empty;
    }
}
