using System;

/// <summary>
/// One coin pack: its store id, its text, its price and the coins it grants.
/// </summary>
[Serializable]
public class IAPdata
{
    public TheEnumManager.IAP_PACKAGE ePackage;
    public string strIdKeyStore;
    public string strContent;
    public int iSellOff;
    public float fDollarPrice;
    public int iCoinToAdd;

    public void Get()
    {
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin += iCoinToAdd;
        TheDataManager.Instance.SaveDataPlayer();
        TheEventManager.PostGameEvent_OnUpdateInfo();
    }
}
