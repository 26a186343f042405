using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The project's assets with plain values: item, support, character and pack data, and the prefabs.
    /// Prefabs are children of an inactive, kept object, so they never wake; their copies do.
    /// </summary>
    public static class Assets
    {
        public static List<WeaponData> Weapons = new List<WeaponData>();
        public static List<ShieldData> Shields = new List<ShieldData>();
        public static List<HatData> Hats = new List<HatData>();
        public static List<ArmorData> Armors = new List<ArmorData>();
        public static List<TheWeaponManager.UnitSupport> Supports = new List<TheWeaponManager.UnitSupport>();
        public static List<IAPdata> Packs = new List<IAPdata>();
        public static CharacterData Player;
        public static GameObject Prefabs, ArrowDetail, Blood, Fireball, SuperSupport, ShieldSupport, MoreBlood;
        public static GameObject WeaponCard, ShieldCard, HatCard, ArmorCard;

        public static void Make()
        {
            Prefabs = Root("Prefabs");
            UnityEngine.Object.DontDestroyOnLoad(Prefabs);
            Weapons.Clear(); Shields.Clear(); Hats.Clear(); Armors.Clear(); Supports.Clear(); Packs.Clear();

            for (TheEnumManager.WEAPON w = TheEnumManager.WEAPON.weapon_defaul; w <= TheEnumManager.WEAPON.weapon_14; w++)
                Weapons.Add(Weapon(w, "Bow " + ((int)w + 1), 10f + 5f * (int)w, (TheEnumManager.SPEED)((int)w % 3), Arrow(w)));
            Fireball = Arrow(TheEnumManager.WEAPON.fireball_yellow);
            Weapons.Add(Weapon(TheEnumManager.WEAPON.fireball_yellow, "Fireball", 20f, TheEnumManager.SPEED.slow, Fireball));

            for (int i = 1; i <= 8; i++)
            {
                ShieldData s = ScriptableObject.CreateInstance<ShieldData>();
                s.eShield = (TheEnumManager.SHIELD)i; s.strName = "Shield " + i; s.sprIcon = Sprite("icon_shield_" + i); s.sprShield = Sprite("shield_" + i);
                s.iConfig_BaseDefense = 10 * i; s.iConfig_HpArmorExtral = 5 * i;
                Shields.Add(s);
                HatData h = ScriptableObject.CreateInstance<HatData>();
                h.eHat = (TheEnumManager.HAT)i; h.strName = "Hat " + i; h.sprIcon = Sprite("icon_hat_" + i); h.sprHat = Sprite("hat_" + i);
                h.iConfig_Headshot = i; h.iConfig_HpExtral = 5 * i;
                Hats.Add(h);
            }
            for (int i = 1; i <= 6; i++)
            {
                ArmorData a = ScriptableObject.CreateInstance<ArmorData>();
                a.eArmor = (TheEnumManager.ARMOR)i; a.strName = "Armor " + i; a.eStrong = (TheEnumManager.KIND_OF_ITEM_STRONG)((i - 1) / 2);
                a.sprIcon = Sprite("icon_armor_" + i); a.sprArmor = Sprite("armor_" + i); a.sprCloak = Sprite("cloak_" + i);
                a.iConfig_HP = 20 * i; a.iConfig_DamageExtral = 5 * i;
                Armors.Add(a);
            }
            Support(TheEnumManager.SUPPORT.supper_arrow, "Super arrow", "Five arrows at every shot", 100);
            Support(TheEnumManager.SUPPORT.freeze, "Freeze", "Freezes the enemies", 100);
            Support(TheEnumManager.SUPPORT.more_hp, "More HP", "Fills your HP", 150);
            Support(TheEnumManager.SUPPORT.shield, "Shield", "Arrows bounce off you", 120);
            Player = ScriptableObject.CreateInstance<CharacterData>();
            Player.eKindOfCharacter = TheEnumManager.KIND_OF_CHARACTER.character;
            Player.BASE_HP = 100;

            int[] coins = { 100, 500, 1200, 2500, 6500, 14000 };
            float[] dollars = { 0f, 0.99f, 1.99f, 3.99f, 7.99f, 14.99f };
            int[] sellOff = { 0, 0, 10, 20, 30, 50 };
            for (int i = 0; i < coins.Length; i++)
            {
                IAPdata p = new IAPdata();
                p.ePackage = (TheEnumManager.IAP_PACKAGE)i; p.strIdKeyStore = "com.archery." + p.ePackage.ToString().ToLower();
                p.strContent = coins[i] + " coins"; p.fDollarPrice = dollars[i]; p.iSellOff = sellOff[i]; p.iCoinToAdd = coins[i];
                Packs.Add(p);
            }

            ArrowDetail = Child("arrow_detail", Prefabs);
            Set(Add<global::ArrowDetail>(ArrowDetail), "_thisSpriteRenderder", Add<SpriteRenderer>(ArrowDetail));
            Blood = Child("effect_blood", Prefabs);
            Add<ParticleSystem>(Blood);
            Add<CFX_AutoDestructShuriken>(Blood).OnlyDeactivate = true;
            Add<CFX_ShurikenThreadFix>(Blood);
            Add<ParticleSystem>("drops", Blood);
            SuperSupport = Effect("objEffectSuperSupport");
            ShieldSupport = Effect("objEffectShieldSupport");
            Add<Collider2D>(ShieldSupport);
            Add<TheCollider>(ShieldSupport).eCollider = TheEnumManager.COLLIDER.is_player_shield;
            MoreBlood = Effect("objEffectMoreBlood");

            WeaponCard = Card<ShopTrackWeapon>("WeaponCard", null, false);
            ShieldCard = Card<ShopTrackShield>("ShieldCard", "txtArmorHpExtral", true);
            HatCard = Card<ShopTrackHat>("HatCard", "txtHpExtral", true);
            ArmorCard = Card<ShopTrackArmor>("ArmorCard", "txtDamageExtral", true);
        }

        static WeaponData Weapon(TheEnumManager.WEAPON w, string name, float damage, TheEnumManager.SPEED speed, GameObject prefab)
        {
            WeaponData d = ScriptableObject.CreateInstance<WeaponData>();
            d.eWeapon = w; d.strName = name; d.DAMAGE_FOR_CHARACTER = damage; d.eSpeed = speed;
            d.sprWeapon = Sprite(w.ToString()); d.objPrefab = prefab;
            return d;
        }

        /// <summary>An arrow (or, for the fireballs, a Fireball): its sprite, body, collider and trail.</summary>
        static GameObject Arrow(TheEnumManager.WEAPON w)
        {
            GameObject go = Child(w.ToString(), Prefabs);
            Add<TrailRenderer>("trail", go);
            Add<SpriteRenderer>(go).sprite = Sprite("arrow_" + w);
            Add<Rigidbody2D>(go);
            Add<Collider2D>(go);
            Add<TheCollider>(go).eCollider = TheEnumManager.COLLIDER.is_weapon;
            Arrow arrow = w < TheEnumManager.WEAPON.fireball_yellow ? Add<Arrow>(go) : Add<Fireball>(go);
            arrow.eWeapon = w;
            if (w >= TheEnumManager.WEAPON.fireball_yellow) arrow.eKindOfArrow = TheEnumManager.KIND_OF_ARROW.fireball;
            return go;
        }

        static void Support(TheEnumManager.SUPPORT e, string name, string content, int price)
        {
            SupportData d = ScriptableObject.CreateInstance<SupportData>();
            d.eSupport = e; d.strName = name; d.strContent = content; d.iPrice = price; d.fProccessTime = 5f; d.sprIcon = Sprite("support_" + e);
            TheWeaponManager.UnitSupport u = new TheWeaponManager.UnitSupport();
            u.eSupport = e; u._supportData = d;
            Supports.Add(u);
        }

        static GameObject Effect(string name)
        {
            GameObject go = Child(name, Prefabs);
            Add<ParticleSystem>(go).duration = 5f;
            return go;
        }

        /// <summary>A shop card: icon, texts, the choose button, the buying frame with Buy and Back, the ray and the lock.</summary>
        static GameObject Card<T>(string name, string extraText, bool removable) where T : MonoBehaviour
        {
            GameObject go = Child(name, Prefabs);
            T card = Add<T>(go);
            Set(card, "imaIcon", Add<Image>("imaIcon", go));
            foreach (string text in new[] { "txtPrice", "txtValue", "txtRequestLevel", "txtName", extraText })
                if (text != null && (text != "txtName" || removable)) Set(card, text, Label(text, go));
            Set(card, "buChoose", Button("buChoose", go));
            GameObject frame = Child("objBuyingFrame", go, false);
            Set(card, "objBuyingFrame", frame);
            Set(card, "buBuy", Button("buBuy", frame, "BUY"));
            Set(card, "buBack", Button("buBack", frame, "BACK"));
            if (removable) Set(card, "buRemove", Button("buRemove", go, "REMOVE"));
            Set(card, "objRay", Child("objRay", go));
            Set(card, "imaTrack", Add<Image>("imaTrack", go));
            Set(card, "spriTrackBlue", Sprite("track_blue"));
            Set(card, "sprTrackYellow", Sprite("track_yellow"));
            Set(card, "imaLock", Add<Image>("imaLock", go));
            return go;
        }
    }
}
