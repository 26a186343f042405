using UnityEngine;

/// <summary>
/// Game constants and formulas: the character's place, item prices and unlock levels, arrow speeds, gift coins.
/// </summary>
public static class GameMath
{
    public static Vector2 MAIN_CHARACTER_POS = new Vector2(-6f, -2.5f);

    public const int UNIT_PRICE_WEAPON_DAMAGE = 20;
    public const int UNIT_PRICE_SHIELD_DEFENSE = 20;
    public const int UNIT_PRICE_HAT_HEADSHOT = 150;
    public const int UNIT_PRICE_ARMOR_HP = 10;

    // Item enums start at 0 for weapons (weapon_defaul) and at 1 for shields, hats and armors (0 is none),
    // so the first item of each kind needs level 0.
    public static int GetLevelToUnlockWeapon(int _index)
    {
        return _index * 3;
    }

    public static int GetLevelToUnlockShield(int _index)
    {
        return (_index - 1) * 4;
    }

    public static int GetLevelToUnlockHat(int _index)
    {
        return (_index - 1) * 4;
    }

    public static int GetLevelToUnlockArmor(int _index)
    {
        return (_index - 1) * 5;
    }

    /// <summary>World units per second of an arrow of that speed class.</summary>
    public static float GetArrowSpeed(TheEnumManager.SPEED _speed)
    {
        switch (_speed)
        {
            case TheEnumManager.SPEED.slow: return 8f;
            case TheEnumManager.SPEED.fast: return 16f;
            default: return 12f;
        }
    }

    public static int CalcGiftcoin(int score)
    {
        return Mathf.Max(1, score / 10);
    }
}
