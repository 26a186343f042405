using UnityEngine;

/// <summary>
/// Character definition asset: its kind and base HP. Its items are the ones the player has in use.
/// </summary>
[CreateAssetMenu(fileName = "New Character")]
public class CharacterData : ScriptableObject
{
    public TheEnumManager.KIND_OF_CHARACTER eKindOfCharacter;
    public int BASE_HP;

    public WeaponData GetWeapon()
    {
        return TheWeaponManager.Instance.GetWeapon(TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE);
    }

    public HatData GetHat()
    {
        return TheWeaponManager.Instance.GetHat(TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE);
    }

    public ShieldData GetShield()
    {
        return TheWeaponManager.Instance.GetShield(TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE);
    }

    public ArmorData GetArrmor()
    {
        return TheWeaponManager.Instance.GetArmor(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR);
    }
}
