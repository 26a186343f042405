/*
 * Groups the game's enumerations as nested types of one class, which holds no state or logic.
 * Every enum except SCORE numbers its members from 0 in declaration order. Inserting or reordering
 * members therefore changes their integer values, and any stored or cast integer shifts with them.
 */
using UnityEngine;

public class TheEnumManager {

	public enum GAME_MODE { campain, nightmare }

	public enum POOL{
		effect_explosion_yellow,
		arrow_detail,
		effect_blood,
		effect_text_score,
		effect_smock,
        effect_freeze,
        effect_freeze_break,
		drop_item,
		item_text,
		main_character_weapon,
		fireball_yellow,
        eff_boss,
        fireball_blue,
        fireball_freeze,
        fireball_boss,
        effect_explosion_Freeze,
        effect_explosion_Blue,
        effect_explosion_Boss
	}

    /// <summary>
    /// Several members share the value 50, so they compare equal and converting 50 back to SCORE
    /// yields a single name for all of them. Casting gives the points, for example
    /// (int)SCORE.headshot is 1000 and (int)SCORE.kill_enemy is 300.
    /// </summary>
    public enum SCORE { hit_weapon = 50, hit_fireball = 50, headshot = 1000, hit_hat = 50, hit_shield = 50, kill_enemy = 300, hit_body = 200 }

	public enum KIND_OF_ITEM { weapon, shield, hat, outfit }
    public enum KIND_OF_ITEM_STRONG { weak, medium, strong }
    public enum KIND_OF_CHARACTER { character, enemy_magic, enemy_archer, enemy_soldier }
    public enum KIND_OF_ARROW { fireball, arrow }

    public enum WEAPON { weapon_defaul, weapon_2, weapon_3, weapon_4, weapon_5, weapon_6, weapon_7, weapon_8, weapon_9, weapon_10, weapon_11, weapon_12, weapon_13, weapon_14, fireball_yellow, soldier_weapon_1, soldier_weapon_2, soldier_weapon_3, soldier_weapon_4, soldier_weapon_5, soldier_weapon_6, soldier_weapon_7, fireball_blue, fireball_freeze, fireball_boss }

    public enum SHIELD { none, shield_1, shield_2, shield_3, shield_4, shield_5, shield_6, shield_7, shield_8 }

	public enum ARMOR{ none, armor_1, armor_2, armor_3, armor_4, armor_5, armor_6 }

	public enum HAT{ none, hat_1, hat_2, hat_3, hat_4, hat_5, hat_6, hat_7, hat_8 }

	public enum IAP_PACKAGE{ pack_FreeCoin, pack_1, pack_2, pack_3, pack_4, pack_5  }

    /// <summary>
    /// TheSupportManager matches UnitSupport entries on these values and switches on them to pick
    /// each support's sound.
    /// </summary>
    public enum SUPPORT{ supper_arrow, freeze, more_hp, shield}

	public enum COLLIDER {is_body, is_weapon, is_enemy_ground, is_player_shield, is_ground, is_drop_item}

    public enum SPEED { slow, medium, fast }
}
