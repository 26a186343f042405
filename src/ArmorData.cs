/*
 * Armor asset that holds icons, sprites and HP and damage settings, and reads and writes this
 * armor's owned and equipped state in the shared player data. Every property setter saves the
 * player data right away.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Armor")]
public class ArmorData : ScriptableObject
{
    public string strName;
    public TheEnumManager.ARMOR eArmor;
    public TheEnumManager.KIND_OF_ITEM_STRONG eStrong;
    public Sprite sprIcon;
    public Sprite sprArmor;
    public Sprite sprCloak;

    [Space(20)]
    public int iConfig_HP;
    public int iConfig_DamageExtral;

    /// <summary>
    /// Ownership is stored per eArmor value, so two assets with the same eArmor share one owned
    /// flag.
    /// </summary>
    public bool ACTIVED
    {
        get
        {
            return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eArmor);
        }
        set
        {
            TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eArmor, value);
            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool IS_CURRENT
    {
        get
        {
            return eArmor == TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR;
        }

        set
        {
            // Passing false sets the equipped armor to none, even when a different armor is the
            // one equipped.
            if (value) TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR = eArmor;
            else TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR = TheEnumManager.ARMOR.none;

            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool UNLOCK
    {
        get
        {
            // Needs a player level strictly above LEVEL_UNLOCK. With LEVEL_UNLOCK 3, level 3 gives
            // false and level 4 gives true.
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM - 1 >= LEVEL_UNLOCK)
            {
                return true;
            };
            return false;
        }
    }
    public int LEVEL_UNLOCK
    {
        get
        {
            return GameMath.GetLevelToUnlockArmor((int)eArmor);
        }
    }
    public int PRICE
    {
        get
        {
            // Price grows linearly with HP. With iConfig_HP 5, the price is five times
            // UNIT_PRICE_ARMOR_HP.
            return GameMath.UNIT_PRICE_ARMOR_HP * iConfig_HP;
        }
    }
}
