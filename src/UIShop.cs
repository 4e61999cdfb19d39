/*
 * Gates the in-app shop behind IAP initialisation. Show opens the panel only when IAPManager
 * reports it is ready; it then announces availability and resets the scrollbar. Return goes back
 * to the ship detail and loadout screens.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIShop : MonoBehaviour
{
    public static UIShop instance;
    public GameObject _restoreTransactionsButton;
    public RectTransform panelRectTransform;

    private void Awake()
    {
        instance = this;
        // The restore-transactions button starts hidden; nothing here turns it back on.
        _restoreTransactionsButton.SetActive(false);
    }

    public void Show()
    {
        // If IAP is not initialised, Show does nothing and the panel stays hidden.
        if(IAPManager.instance.IsInitialized())
        {
            gameObject.SetActive(true);

            IAPManager.DeclareAvailability();

            SetScrollbarValue();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnButtonReturn()
    {
        AudioManager.PlayOneShotClip(UIMenu.instance._buttonClip);
        Hide();
        UIShipDetail.instance.Show();
        UILoadoutEntryButtons.instance.Show();
    }

    private void SetScrollbarValue()
    {
        // Takes the first active Scrollbar under this panel and sets it to 1, the end of its
        // range, so each opening starts from the same scroll position.
        GetComponentInChildren<Scrollbar>().value = 1f;
    }

    void Start()
    {
        // Set the panel RectTransform properties
        panelRectTransform.anchorMin = new Vector2(0, 0);
        // Anchors (0,0) to (1,1) stretch the panel across its parent; the offsets are left
        // unchanged.
        panelRectTransform.anchorMax = new Vector2(1, 1);
        panelRectTransform.pivot = new Vector2(0.5f, 0.5f);
    }
}
