/*
 * Shield asset whose ownership, equip state and unlock level live in the saved player data. Each
 * setter saves the player data right away.
 */
using UnityEngine;

/// <summary>
/// Shield definition asset. Ownership and equip state live in the player data, not in this asset.
/// </summary>
[CreateAssetMenu(fileName = "New Shield")]
public class ShieldData : ScriptableObject
{
    public string strName;
    public TheEnumManager.SHIELD eShield;
    public Sprite sprIcon;
    public Sprite sprShield;

    [Space(20)]
    public int iConfig_BaseDefense;
    public int iConfig_HpArmorExtral;

    public bool ACTIVED
    {
        get
        {
            return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eShield);
        }
        set
        {
            // Saves at once so the change persists.
            TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eShield, value);
            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool IS_CURRENT
    {
        get
        {
            return eShield == TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE;
        }
        set
        {
            // Passing false empties the shield slot by setting it to none.
            if (value) TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE = eShield;
            else TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE = TheEnumManager.SHIELD.none;

            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool UNLOCK
    {
        get
        {
            // Uses the previous campaign level: a shield with enum value 2 unlocks at (2-1)*4 = 4,
            // so campaign level 5 or more is needed.
            return TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM - 1 >= LEVEL_UNLOCK;
        }
    }
    public int LEVEL_UNLOCK
    {
        get
        {
            return GameMath.GetLevelToUnlockShield((int)eShield);
        }
    }
    public int PRICE
    {
        get
        {
            // For example iConfig_BaseDefense 5 gives 20*5 = 100 coins.
            return GameMath.UNIT_PRICE_SHIELD_DEFENSE * iConfig_BaseDefense;
        }
    }
}
