/*
 * Persistent singleton holding the item, support and character assets assigned in the inspector;
 * every lookup scans its list linearly and returns the first asset whose enum matches, or null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the item, support and character assets across scenes and finds them by their enum.
/// </summary>
public class TheWeaponManager : MonoBehaviour
{
    public static TheWeaponManager Instance;

    [System.Serializable]
    public class UnitSupport
    {
        public TheEnumManager.SUPPORT eSupport;
        public SupportData _supportData;
    }

    public List<WeaponData> LIST_WEAPON;
    public List<ShieldData> LIST_SHIELD;
    public List<HatData> LIST_HAT;
    public List<ArmorData> LIST_ARMOR;
    public List<UnitSupport> LIST_SUPPORT;
    public List<CharacterData> LIST_CHARACTER;

    private void Awake()
    {
        // The first copy stays for the whole run; later copies from reloaded scenes destroy
        // themselves.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public WeaponData GetWeapon(TheEnumManager.WEAPON _weapon)
    {
        // With duplicate enums in a list, only the first match is ever found.
        foreach (WeaponData item in LIST_WEAPON)
            if (item.eWeapon == _weapon) return item;
        // Null is returned for ids with no asset, such as an empty slot, and callers must handle
        // it.
        return null;
    }

    public ShieldData GetShield(TheEnumManager.SHIELD _shield)
    {
        foreach (ShieldData item in LIST_SHIELD)
            if (item.eShield == _shield) return item;
        return null;
    }

    public HatData GetHat(TheEnumManager.HAT _hat)
    {
        foreach (HatData item in LIST_HAT)
            if (item.eHat == _hat) return item;
        return null;
    }

    public ArmorData GetArmor(TheEnumManager.ARMOR _armor)
    {
        foreach (ArmorData item in LIST_ARMOR)
            if (item.eArmor == _armor) return item;
        return null;
    }

    public UnitSupport GetSupport(TheEnumManager.SUPPORT _support)
    {
        // Returns the wrapper entry, so its _supportData may still be unassigned.
        foreach (UnitSupport item in LIST_SUPPORT)
            if (item.eSupport == _support) return item;
        return null;
    }

    public CharacterData GetCharacterData(TheEnumManager.KIND_OF_CHARACTER _kind)
    {
        foreach (CharacterData item in LIST_CHARACTER)
            if (item.eKindOfCharacter == _kind) return item;
        return null;
    }
}
