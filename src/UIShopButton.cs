/*
 * Fills one shop entry with localised store data when IAPManager raises its initialised event. The
 * entry opens the detail panel with its own data, or asks IAPManager to restore purchases.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopButton : MonoBehaviour
{
    public Image _productImage;
    public Text _productTitleText;
    public Text _productPriceText;
    public string _localisedTitle;
    public string _localisedDescription;
    public string _localisedPrice;
    public string _localisedCurrencyCode;

    public Sprite _productIcon;

    public string _productId;

    public bool _restorePurchases;

    /// <summary>
    /// Subscribes only while enabled, so the details are filled only if the event fires while this
    /// button is enabled.
    /// </summary>
    private void OnEnable()
    {
        IAPManager._eIAPInitialised += PopulateDetails;
    }

    private void OnDisable()
    {
        IAPManager._eIAPInitialised -= PopulateDetails;
    }

    private void PopulateDetails()
    {
        // A restore-purchases button has no product, so it keeps the title and price set in the
        // inspector.
        if(!_restorePurchases)
        {
            _localisedTitle = IAPManager.instance.GetProductLocalisedTitle(_productId);
            _localisedDescription = IAPManager.instance.GetProductLocalisedDescription(_productId);
            _localisedPrice = IAPManager.instance.GetProductLocalisedPrice(_productId);
            _localisedCurrencyCode = IAPManager.instance.GetProductLocalisedCurrencyCode(_productId);
        }

        _productImage.sprite = _productIcon;
        _productTitleText.text = _localisedTitle;
        _productPriceText.text = _localisedPrice;
    }

    /// <summary>
    /// The detail panel is shown before it is filled, and the shop list is hidden last.
    /// </summary>
    public void OnButtonClickShowDetail()
    {
        UIShopDetail.instance.Show();
        UIShopDetail.instance.PopulateDetails(this);
        UIShop.instance.Hide();
    }

    public void OnButtonRestoreTransactions()
    {
        IAPManager.instance.RestorePurchases();
    }
}
