/*
 * Dresses the character in the player's equipped items: Init reads each equipped id from the
 * player data, finds the asset through TheWeaponManager and copies its sprites onto the renderers,
 * so it must run again after each equip change.
 */
using UnityEngine;

/// <summary>
/// Shows the items the player has in use on the character's sprite renderers.
/// </summary>
public class CharacterOutfit : MonoBehaviour
{
    [SerializeField] SpriteRenderer sprWeapon, sprHat, sprShield, sprArmor, sprCloak;

    public void Init()
    {
        DataPlayer player = TheDataManager.Instance.THE_DATA_PLAYER;
        WeaponData weapon = TheWeaponManager.Instance.GetWeapon(player.WEAPON_IN_USE);
        HatData hat = TheWeaponManager.Instance.GetHat(player.HAT_N_USE);
        ShieldData shield = TheWeaponManager.Instance.GetShield(player.SHIELD_IN_USE);
        ArmorData armor = TheWeaponManager.Instance.GetArmor(player.CURRENT_ARMOR);

        // A lookup with no matching asset (an empty slot, for instance) returns null, which clears
        // the renderer instead of leaving the previous sprite.
        sprWeapon.sprite = weapon ? weapon.sprWeapon : null;
        sprHat.sprite = hat ? hat.sprHat : null;
        sprShield.sprite = shield ? shield.sprShield : null;
        sprArmor.sprite = armor ? armor.sprArmor : null;
        // One armor asset supplies both the armor and the cloak sprite.
        sprCloak.sprite = armor ? armor.sprCloak : null;
    }
}
