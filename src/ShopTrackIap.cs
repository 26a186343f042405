/*
 * Shows one in-app purchase pack and handles a click on it. Start reads the pack's data through
 * TheDataManager's IAP manager and fills the content and sell-off texts. It shows either a fixed
 * label for the free-coin pack or a dollar price, which a coroutine later replaces with the
 * store's localized price. Clicking the button on the same GameObject starts the video reward flow
 * through UIData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackIap : MonoBehaviour
{
    public TheEnumManager.IAP_PACKAGE eIapPack;
    IAPdata m_IapData;

    [SerializeField]
    Text txtPackName;
    [SerializeField]
    Text txtContent;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Text txtSellOff;
    Button buBuy;
    private void Start()
    {
        m_IapData = TheDataManager.Instance.m_IapMananger.GetIapPack(eIapPack);
        buBuy = GetComponent<Button>();
        txtContent.text = m_IapData.strContent;

        buBuy.onClick.AddListener(delegate { Buy(); });

        // A sell-off of 0 hides the text; 25 shows as "+25%".
        if (m_IapData.iSellOff == 0) txtSellOff.text = "";
        else txtSellOff.text = "+" +m_IapData.iSellOff+"%";

        if (eIapPack == TheEnumManager.IAP_PACKAGE.pack_FreeCoin)
        {
            txtPrice.text = "观看视频";
        }
        else
        {
            // For example, 1.99 shows as "1.99 $" until IeSetup sets the store's string.
            txtPrice.text = m_IapData.fDollarPrice + " $";
            StartCoroutine(IeSetup());
        }
    }

    IEnumerator IeSetup()
    {
        // The price is looked up in the store controller by the pack's strIdKeyStore.
        string _localPrice = InAppPurchaseManager.m_StoreController.products.WithID(m_IapData.strIdKeyStore).metadata.localizedPriceString;
        yield return new WaitUntil(() => _localPrice != "");
        txtPrice.text = _localPrice;
    }

    void Buy()
    {// xem video

        // Every pack's click runs the same two calls, with 1 as the view state and argument.
        UIData._Instance.viewstate = 1;
        UIData._Instance.IeVideoAdsSeccefull(1);
    }

}
