/*
 * Fills a shop panel with one card per item of its kind, instantiating the card prefab under the
 * content transform and handing the item to the card's matching ShopTrack component. The card
 * prefab must carry that component for the panel's kind, or GetComponent returns null.
 */
using System;
using UnityEngine;

/// <summary>
/// Shop panel of one kind of item: fills its content with one card per item the shop sells.
/// </summary>
public class ItemPanel : MonoBehaviour
{
    public TheEnumManager.KIND_OF_ITEM eKindOfItem;
    [SerializeField] GameObject objCardPrefab;
    [SerializeField] Transform tranContent;

    public void Init()
    {
        switch (eKindOfItem)
        {
            case TheEnumManager.KIND_OF_ITEM.weapon:
                // Weapons are walked by numeric range, weapon_defaul through weapon_14 inclusive,
                // so the default weapon gets a card too.
                for (TheEnumManager.WEAPON w = TheEnumManager.WEAPON.weapon_defaul; w <= TheEnumManager.WEAPON.weapon_14; w++)
                    CreateCard(w).GetComponent<ShopTrackWeapon>().Setup(w);
                break;
            case TheEnumManager.KIND_OF_ITEM.shield:
                // Enum.GetValues yields values in ascending order, so cards appear in enum order;
                // none is skipped.
                foreach (TheEnumManager.SHIELD s in Enum.GetValues(typeof(TheEnumManager.SHIELD)))
                    if (s != TheEnumManager.SHIELD.none) CreateCard(s).GetComponent<ShopTrackShield>().Setup(s);
                break;
            case TheEnumManager.KIND_OF_ITEM.hat:
                foreach (TheEnumManager.HAT h in Enum.GetValues(typeof(TheEnumManager.HAT)))
                    if (h != TheEnumManager.HAT.none) CreateCard(h).GetComponent<ShopTrackHat>().Setup(h);
                break;
            case TheEnumManager.KIND_OF_ITEM.outfit:
                foreach (TheEnumManager.ARMOR a in Enum.GetValues(typeof(TheEnumManager.ARMOR)))
                    if (a != TheEnumManager.ARMOR.none) CreateCard(a).GetComponent<ShopTrackArmor>().Setup(a);
                break;
        }
    }

    GameObject CreateCard(object _item)
    {
        GameObject card = Instantiate(objCardPrefab, tranContent);
        // Names the card after the enum value, such as a hat name, which helps find it in the
        // hierarchy.
        card.name = _item.ToString();
        return card;
    }
}
