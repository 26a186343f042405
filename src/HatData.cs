/*
 * Hat asset whose ownership, equip state and unlock level are read from and written to the saved
 * player data. Each setter saves the whole player data at once, so a change persists without any
 * further call.
 */
using UnityEngine;

/// <summary>
/// Hat definition asset. Ownership and equip state live in the player data, not in this asset.
/// </summary>
[CreateAssetMenu(fileName = "New Hat")]
public class HatData : ScriptableObject
{
    public string strName;
    public TheEnumManager.HAT eHat;
    public Sprite sprIcon;
    public Sprite sprHat;

    [Space(20)]
    public int iConfig_Headshot;
    public int iConfig_HpExtral;

    public bool ACTIVED
    {
        get
        {
            return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eHat);
        }
        set
        {
            // Saves right after the change so ownership persists.
            TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eHat, value);
            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool IS_CURRENT
    {
        get
        {
            return eHat == TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE;
        }
        set
        {
            // Passing false empties the hat slot by setting it to none.
            if (value) TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE = eHat;
            else TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE = TheEnumManager.HAT.none;

            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool UNLOCK
    {
        get
        {
            // Needs the previous campaign level at or above the unlock level: a hat with enum
            // value 3 unlocks at (3-1)*4 = 8, so the current level must be at least 9.
            return TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM - 1 >= LEVEL_UNLOCK;
        }
    }
    public int LEVEL_UNLOCK
    {
        get
        {
            return GameMath.GetLevelToUnlockHat((int)eHat);
        }
    }
    public int PRICE
    {
        get
        {
            // For example iConfig_Headshot 2 gives 150*2 = 300 coins.
            return GameMath.UNIT_PRICE_HAT_HEADSHOT * iConfig_Headshot;
        }
    }
}
