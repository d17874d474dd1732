/*
 * Refreshes the store window each time its window controller reports it opened. The special offer
 * block decides where the title sits, each package button reloads its labels, and the balance
 * counter gets the profile's star count. PurchasePackage is a plain price and result pair.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Обрабатывает нажатия на кнопки в magaze.
/// </summary>
internal class BuyStarsController : MonoBehaviour
{
    #region Serialized fields

    public CounterLabel balanseText;
    public List<BuyStarsButton> buttons;
    public tk2dTextMesh timer;
    public SpecialOfferBlock specialOfferBlock;
    public Transform title;
    public WindowPanelController windowController;

    #endregion

    #region Private fields

    private Vector3 titlePos = new Vector3(0, 210, -0.01f);
    private Vector3 titlePosWithOffer = new Vector3(225, 210, -0.01f);

    #endregion

    #region Lifecycle

    public void Awake()
    {
        // Subscribing in Awake lets Init run on every later open, not just the first.
        windowController.onChangeState += OnChangeStateHandler;
    }

    private void OnChangeStateHandler(bool _isOpened, bool _isShown)
    {
        if (_isOpened)
        {
            Init();
        }
    }

    #endregion

    #region Public methods

    public void Init()
    {
        // The offer block's Init both shows or hides the block and reports whether an offer
        // exists; with an offer, the title moves 225 units right.
        if (specialOfferBlock.Init())
        {
            title.localPosition = titlePosWithOffer;
        }
        else
        {
            title.localPosition = titlePos;
        }


        foreach (var button in buttons)
        {
            button.Init();
        }

        balanseText.Count(ProfileService.instance.commonData.stars);
    }


    #endregion
}

internal class PurchasePackage
{
    public float price, result;
    public PurchasePackage(float _price, float _result)
    {
        price = _price;
        result = _result;
    }
}
