/*
 * Shows one product's details and follows its purchase through IAPManager's events. A purchase
 * start disables the buy button and hides the previous result. Completion shows the result text
 * and enables the button again. The product id is taken from the shop button in PopulateDetails
 * and used when buying.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopDetail : MonoBehaviour
{
    public static UIShopDetail instance;

    public Text _localisedTitle;
    public Text _localisedDescription;
    public Text _localisedPrice;
    public Image _productImage;
    public GameObject _resultObj;
    public Text _resultText;
    private string _productId;
    public Button _purchaseButton;

    /// <summary>
    /// The handlers are attached only while the panel is enabled, so purchase events raised while
    /// it is hidden do not reach it.
    /// </summary>
    private void OnEnable()
    {
        IAPManager._ePurchaseStarted += DisablePurchaseButton;
        IAPManager._ePurchaseComplete += PurchaseComplete;
    }

    private void OnDisable()
    {
        IAPManager._ePurchaseStarted -= DisablePurchaseButton;
        IAPManager._ePurchaseComplete -= PurchaseComplete;
    }

    private void Awake()
    {
        instance = this;
        _resultObj.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The result string from IAPManager is shown as it arrives, whether the purchase succeeded or
    /// failed.
    /// </summary>
    private void PurchaseComplete(string result)
    {
        _resultObj.SetActive(true);

        _resultText.text = result;

        EnablePurchaseButton();
    }

    private void EnablePurchaseButton()
    {
        _purchaseButton.interactable = true;
    }

    private void DisablePurchaseButton()
    {
        _purchaseButton.interactable = false;
        _resultObj.SetActive(false);
    }

    public void PopulateDetails(UIShopButton _button)
    {
        _productId = _button._productId;
        _localisedTitle.text = _button._localisedTitle;
        _localisedDescription.text = _button._localisedDescription;
        // The price and currency code are joined with a space, for example "0.99 USD".
        _localisedPrice.text = string.Format("{0} {1}", _button._localisedPrice, _button._localisedCurrencyCode);
        _productImage.sprite = _button._productIcon;
    }

    public void OnButtonClickBuyProduct()
    {
        IAPManager.instance.BeginPurchase(_productId);
    }

    public void OnButtonClickCancel()
    {
        Hide();
        UIShop.instance.Show();
    }
}
