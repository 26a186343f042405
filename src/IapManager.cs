using System;
using System.Collections.Generic;

/// <summary>
/// The coin packs of the shop, filled by the scene.
/// </summary>
[Serializable]
public class IapManager
{
    public List<IAPdata> LIST_IAP;

    public IAPdata GetIapPack(TheEnumManager.IAP_PACKAGE _pack)
    {
        foreach (IAPdata item in LIST_IAP)
        {
            if (item.ePackage == _pack) return item;
        }
        return null;
    }
}
