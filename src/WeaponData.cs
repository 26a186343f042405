using UnityEngine;

/// <summary>
/// Weapon definition asset. Ownership and equip state live in the player data, not in this asset.
/// </summary>
[CreateAssetMenu(fileName = "New Weapon")]
public class WeaponData : ScriptableObject
{
    public string strName;
    public TheEnumManager.WEAPON eWeapon;
    public TheEnumManager.SPEED eSpeed;
    public Sprite sprWeapon;
    public GameObject objPrefab;

    [Space(20)]
    public float DAMAGE_FOR_CHARACTER;

    /// <summary>
    /// Rate of the bezier parameter (0..1 per flight) so the arrow covers the distance at the speed of eSpeed.
    /// </summary>
    public float GetSpeed(float distance)
    {
        return GameMath.GetArrowSpeed(eSpeed) / Mathf.Max(distance, 0.1f);
    }

    public bool ACTIVED
    {
        get
        {
            return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eWeapon);
        }
        set
        {
            TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eWeapon, value);
            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool IS_CURRENT
    {
        get
        {
            return eWeapon == TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE;
        }
        set
        {
            // A weapon cannot be taken off, so false leaves the current weapon.
            if (!value) return;
            TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE = eWeapon;
            TheDataManager.Instance.SaveDataPlayer();
        }
    }
    public bool UNLOCK
    {
        get
        {
            return TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM - 1 >= LEVEL_UNLOCK;
        }
    }
    public int LEVEL_UNLOCK
    {
        get
        {
            return GameMath.GetLevelToUnlockWeapon((int)eWeapon);
        }
    }
    public int PRICE
    {
        get
        {
            return (int)(GameMath.UNIT_PRICE_WEAPON_DAMAGE * DAMAGE_FOR_CHARACTER);
        }
    }
}
