/*
 * Holds everything saved for the player in one serializable object: coins, level and high score
 * kept per game mode, owned and equipped items per kind, and support counts. Mode-dependent
 * properties route reads and writes to the campaign or nightmare field by eGAME_MODE, while item
 * ownership goes through one generic list helper shared by all four item kinds. Item assets read
 * and write their own state through these methods and then save the whole object.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The saved player state: coins, progress of both modes, owned and equipped items, support counts.
/// A new instance is a new player.
/// </summary>
[Serializable]
public class DataPlayer
{
    /// <summary>
    /// One support kind with the number the player holds; kept in a list because the JSON
    /// serializer stores lists but not dictionaries.
    /// </summary>
    [Serializable]
    public class SupportCount
    {
        public TheEnumManager.SUPPORT eSupport;
        public int iValue;
    }

    public int iCoin;
    /// <summary>
    /// Both modes start at level 1, not 0.
    /// </summary>
    public int iCampaint_CurrentLevel = 1;
    public int iCampaint_HighScore;
    public int iNightmare_CurrentLevel = 1;
    public int iNightmare_HighScore;
    public TheEnumManager.GAME_MODE eGAME_MODE;

    /// <summary>
    /// A new player has the default weapon equipped and owned; the other slots take the enum's zero
    /// value.
    /// </summary>
    public TheEnumManager.WEAPON eWeaponInUse = TheEnumManager.WEAPON.weapon_defaul;
    public TheEnumManager.SHIELD eShieldInUse;
    public TheEnumManager.HAT eHatInUse;
    public TheEnumManager.ARMOR eArmorInUse;

    public List<TheEnumManager.WEAPON> LIST_WEAPON = new List<TheEnumManager.WEAPON> { TheEnumManager.WEAPON.weapon_defaul };
    public List<TheEnumManager.SHIELD> LIST_SHIELD = new List<TheEnumManager.SHIELD>();
    public List<TheEnumManager.HAT> LIST_HAT = new List<TheEnumManager.HAT>();
    public List<TheEnumManager.ARMOR> LIST_ARMOR = new List<TheEnumManager.ARMOR>();
    public List<SupportCount> LIST_SUPPORT = new List<SupportCount>();

    public int CURRENT_LEVEL
    {
        // Any mode other than campain reads and writes the nightmare fields.
        get { return eGAME_MODE == TheEnumManager.GAME_MODE.campain ? iCampaint_CurrentLevel : iNightmare_CurrentLevel; }
        set
        {
            if (eGAME_MODE == TheEnumManager.GAME_MODE.campain) iCampaint_CurrentLevel = value;
            else iNightmare_CurrentLevel = value;
        }
    }

    public int HIGH_SCORE
    {
        get { return eGAME_MODE == TheEnumManager.GAME_MODE.campain ? iCampaint_HighScore : iNightmare_HighScore; }
        set
        {
            if (eGAME_MODE == TheEnumManager.GAME_MODE.campain) iCampaint_HighScore = value;
            else iNightmare_HighScore = value;
        }
    }

    public int CURRENT_LEVEL_TO_UNLOCK_ITEM
    {
        // Always the campaign level, whatever mode is selected, so playing nightmare never unlocks
        // items.
        get { return iCampaint_CurrentLevel; }
    }

    public TheEnumManager.WEAPON WEAPON_IN_USE { get { return eWeaponInUse; } set { eWeaponInUse = value; } }
    public TheEnumManager.SHIELD SHIELD_IN_USE { get { return eShieldInUse; } set { eShieldInUse = value; } }
    public TheEnumManager.HAT HAT_N_USE { get { return eHatInUse; } set { eHatInUse = value; } }
    public TheEnumManager.ARMOR CURRENT_ARMOR { get { return eArmorInUse; } set { eArmorInUse = value; } }

    public bool IsItemActived(TheEnumManager.WEAPON _item) { return LIST_WEAPON.Contains(_item); }
    public bool IsItemActived(TheEnumManager.SHIELD _item) { return LIST_SHIELD.Contains(_item); }
    public bool IsItemActived(TheEnumManager.HAT _item) { return LIST_HAT.Contains(_item); }
    public bool IsItemActived(TheEnumManager.ARMOR _item) { return LIST_ARMOR.Contains(_item); }

    public void SetItemActive(TheEnumManager.WEAPON _item, bool _active) { SetOwned(LIST_WEAPON, _item, _active); }
    public void SetItemActive(TheEnumManager.SHIELD _item, bool _active) { SetOwned(LIST_SHIELD, _item, _active); }
    public void SetItemActive(TheEnumManager.HAT _item, bool _active) { SetOwned(LIST_HAT, _item, _active); }
    public void SetItemActive(TheEnumManager.ARMOR _item, bool _active) { SetOwned(LIST_ARMOR, _item, _active); }

    /// <summary>
    /// Adding skips an item already in the list, so ownership lists hold no duplicates; removing an
    /// item not owned does nothing.
    /// </summary>
    private static void SetOwned<T>(List<T> _list, T _item, bool _active)
    {
        if (_active && !_list.Contains(_item)) _list.Add(_item);
        else if (!_active) _list.Remove(_item);
    }

    /// <summary>
    /// Returns the entry for that support, creating one with iValue 0 and appending it when none
    /// exists, so even a read grows LIST_SUPPORT by at most one entry per kind.
    /// </summary>
    public SupportCount GetSupport(TheEnumManager.SUPPORT _support)
    {
        foreach (SupportCount item in LIST_SUPPORT)
        {
            if (item.eSupport == _support) return item;
        }
        SupportCount _new = new SupportCount();
        _new.eSupport = _support;
        LIST_SUPPORT.Add(_new);
        return _new;
    }

    public void SetSupport(TheEnumManager.SUPPORT _support, int _value)
    {
        // Writes through the shared entry, creating it first when missing.
        GetSupport(_support).iValue = _value;
    }
}
