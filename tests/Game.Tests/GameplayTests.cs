/*
 * Plays campaign levels and calls Arrow's trigger and collision handlers directly to check damage,
 * sticking arrows, blood, ricochets, support buttons and the ragdoll on death. Helpers build bare
 * enemies and body-part colliders, take player arrows from the object pool, and instantiate enemy
 * arrows from weapon prefabs. Results are read from the Character singleton, the pools, TheLevel's
 * score and the lines in Host.Log.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = TheEnumManager.SUPPORT;
using P = TheEnumManager.POOL;

namespace Game.Tests
{
    public class GameplayTests : GameTest
    {
        static Character C { get { return Character.Instance; } }
        static List<GameObject> Pool(P p) { return TheObjectPoolingManager.Instance.GetObjectPooling(p).LIST_OBJECT; }
        /// <summary>
        /// Pooled arrows are deactivated rather than destroyed, so the number of active objects
        /// equals the number of arrows still in flight.
        /// </summary>
        static int Active(P p) { return Pool(p).Count(o => o.activeSelf); }
        static Vector2 Velocity(Arrow a) { return a.GetComponent<Rigidbody2D>().velocity; }
        static Collider2D Col(string name) { return GameObject.Find(name).GetComponent<Collider2D>(); }

        /// <summary>
        /// Two vectors count as equal when their difference is shorter than 0.01. The message
        /// prints both vectors on failure.
        /// </summary>
        static void Near(Vector2 expected, Vector2 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
        }

        /// <summary>
        /// Builds an enemy_archer with the given damage and 100 original HP, not placed in any
        /// scene. The body-hit test below expects CURRENT_HP to start from that 100.
        /// </summary>
        static CharacterBase Enemy(float damage)
        {
            CharacterBase e = new GameObject("Enemy").AddComponent<CharacterBase>();
            e.DATA = ScriptableObject.CreateInstance<CharacterData>();
            e.DATA.eKindOfCharacter = TheEnumManager.KIND_OF_CHARACTER.enemy_archer;
            e.DAMAGE = damage;
            e.ORIGINAL_HP = 100;
            return e;
        }

        /// <summary>
        /// Builds a hit target tagged is_body whose BodyComponent points at the owner. IsHead
        /// decides whether a hit counts as a headshot.
        /// </summary>
        static Collider2D Part(CharacterBase owner, bool head)
        {
            GameObject go = new GameObject(head ? "head" : "body");
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<TheCollider>().eCollider = TheEnumManager.COLLIDER.is_body;
            BodyComponent b = go.AddComponent<BodyComponent>();
            b.m_CharacterOwer = owner;
            b.IsHead = head;
            return go.AddComponent<Collider2D>();
        }

        /// <summary>
        /// The order is: take an arrow from the pool, Init it with the shooter, activate it, then
        /// push it with the given velocity.
        /// </summary>
        static Arrow Shoot(CharacterBase from, Vector2 velocity)
        {
            Arrow a = TheObjectPoolingManager.Instance.GetObjectPooling(P.main_character_weapon).GetObject().GetComponent<Arrow>();
            a.Init(from);
            a.gameObject.SetActive(true);
            a.AddForce(velocity);
            return a;
        }

        /// <summary>
        /// Enemy arrows are instantiated, not pooled, so they end up destroyed rather than
        /// deactivated. The ground test later checks that b becomes null.
        /// </summary>
        static Arrow EnemyArrow(CharacterBase from, int weapon = 1)
        {
            Arrow a = Object.Instantiate(Assets.Weapons[weapon].objPrefab).GetComponent<Arrow>();
            a.Init(from);
            return a;
        }

        [Fact]
        public void Start_WalksIn_TakesItemsInUse_MakesWeaponPool_ThenShoots()
        {
            // The outfit is set before clicking Play so the character takes it in while starting.
            Player.WEAPON_IN_USE = TheEnumManager.WEAPON.weapon_3;
            Player.HAT_N_USE = TheEnumManager.HAT.hat_2;
            Player.SHIELD_IN_USE = TheEnumManager.SHIELD.shield_3;
            Player.CURRENT_ARMOR = TheEnumManager.ARMOR.armor_2;
            Run("click buPlayMode_Campain");
            Animator anim = C.m_AnimationManager.m_Animator;
            // Right after the click, the character stands 4.9 units left of its post and walks at
            // speed 1. A touch and release at this point does not throw.
            Assert.Equal(GameMath.MAIN_CHARACTER_POS.x - 4.9f, C.CURRENT_POS.x, 3);
            Assert.Equal(1f, anim.GetFloat("speed"));
            Run("touch 3 0");
            Assert.DoesNotContain("animation: throw", Run("release"));

            Host.Run(1f);
            Near(GameMath.MAIN_CHARACTER_POS, C.CURRENT_POS);
            Assert.Equal(0f, anim.GetFloat("speed"));
            // Worked totals for weapon_3, hat_2, shield_3 and armor_2. Damage is 20 + 2 = 22.
            // Armor HP is 40 + 6 = 46. Original HP is 100 + 10 + 46 = 156, and current HP starts
            // full.
            Assert.Equal(20f + 2f, C.DAMAGE);
            Assert.Equal(2, C.DEFENSE_HAT);
            Assert.Equal(30, C.DEFENSE_SHIELD);
            Assert.Equal(40 + 6, C.DEFENSE_HP_ARMMOR);
            Assert.Equal(100 + 10 + 46, C.ORIGINAL_HP);
            Assert.Equal(156f, C.CURRENT_HP);
            CharacterOutfit outfit = C.m_CharacterOutfit;
            // Asset lists are zero-based, so weapon_3 maps to Weapons[2] and hat_2 to Hats[1]. The
            // armor entry supplies both the armor and the cloak sprites.
            Assert.Same(Assets.Weapons[2].sprWeapon, ((SpriteRenderer)Build.Get(outfit, "sprWeapon")).sprite);
            Assert.Same(Assets.Hats[1].sprHat, ((SpriteRenderer)Build.Get(outfit, "sprHat")).sprite);
            Assert.Same(Assets.Shields[2].sprShield, ((SpriteRenderer)Build.Get(outfit, "sprShield")).sprite);
            Assert.Same(Assets.Armors[1].sprArmor, ((SpriteRenderer)Build.Get(outfit, "sprArmor")).sprite);
            Assert.Same(Assets.Armors[1].sprCloak, ((SpriteRenderer)Build.Get(outfit, "sprCloak")).sprite);
            // The weapon pool is filled with 10 arrows, all of the equipped weapon.
            Assert.Equal(10, Pool(P.main_character_weapon).Count);
            Assert.All(Pool(P.main_character_weapon), o => Assert.Equal(TheEnumManager.WEAPON.weapon_3, o.GetComponent<Arrow>().eWeapon));

            Run("touch 3 0");
            Assert.Contains("animation: throw", Run("release"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Touch_TurnsBody_Release_ThrowsArrowFromAttackPoint_HoldArmsSuperShot()
        {
            Play(TheEnumManager.GAME_MODE.campain);
            Vector2 target = new Vector2(3f, 0f);
            Run("touch 3 0");
            // The touch turns the body so that its up axis points from the body toward (3, 0).
            Near((target - (Vector2)C.m_tranBody.position).normalized, C.m_tranBody.up);
            Vector2 from = C.m_tranAttackPoint.position;
            Assert.Contains("animation: throw", Run("release"));
            Host.Run(0.2f);
            Arrow arrow = Assert.Single(Pool(P.main_character_weapon), o => o.activeSelf).GetComponent<Arrow>();
            Near(from, arrow.CURRENT_POS);
            float far = C.m_PlayerInput.GetShottingForece();
            // The arrow leaves from the attack point, heading toward the target, at the force
            // GetShottingForece returns.
            Near((target - from).normalized * far, Velocity(arrow));
            Assert.Contains("sound: sfx_throw_arrow", Host.Log);

            Host.Run(3f);
            // After 3 seconds the arrow is back in the pool.
            Assert.Equal(0, Active(P.main_character_weapon));
            // Holding a touch behind the character for 1.1 s arms the super shot. Releasing it
            // fires two arrows at a lower force than the forward shot and turns the effect off.
            Run("touch -4 0");
            Host.Run(1.1f);
            Assert.True(C.objEffectSuperArrow.activeSelf);
            Run("release");
            Assert.True(C.m_PlayerInput.GetShottingForece() < far);
            Host.Run(0.3f);
            Assert.Equal(2, Active(P.main_character_weapon));
            Assert.False(C.objEffectSuperArrow.activeSelf);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void SuperArrowSupport_FiveArrowsAShotForProcessTime()
        {
            Player.SetSupport(S.supper_arrow, 1);
            Play(TheEnumManager.GAME_MODE.campain);
            // Waits out the support button's cooldown from the start of the level before clicking.
            Host.Run(4.1f);
            Run("click supper_arrow");
            Run("touch 3 0");
            Run("release");
            Host.Run(0.3f);
            // While the support is active, one release fires five arrows. After 5 more seconds a
            // release fires one again.
            Assert.Equal(5, Active(P.main_character_weapon));
            Host.Run(5f);
            Run("touch 3 0");
            Run("release");
            Host.Run(0.3f);
            Assert.Equal(1, Active(P.main_character_weapon));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void SupportButtons_CountsCooldownRefusalsAndUses()
        {
            Player.SetSupport(S.supper_arrow, 1);
            Player.SetSupport(S.freeze, 1);
            Player.SetSupport(S.more_hp, 2);
            Player.SetSupport(S.shield, 2);
            Play(TheEnumManager.GAME_MODE.campain);
            TheSupportManager.UnitSupport shield = TheSupportManager.Instance.GetSupport(S.shield);
            TheSupportManager.UnitSupport moreHp = TheSupportManager.Instance.GetSupport(S.more_hp);
            Image black = (Image)Build.Get(shield, "imaBlack");
            Assert.Equal("2", shield.txtValue.text);
            // At level start the cooldown overlay is 70–85 percent full, and clicking during the
            // cooldown does not use a shield.
            Assert.InRange(black.fillAmount, 0.7f, 0.85f);
            Run("click shield");
            Assert.Equal(2, shield.iValue);

            Host.Run(4f);
            // After 4 s the overlay is empty. A more_hp click at full HP is then refused and keeps
            // its count of 2.
            Assert.Equal(0f, black.fillAmount, 2);
            Run("click more_hp");
            Assert.Equal(2, moreHp.iValue);
            Run("click shield");
            // A successful click lowers the count to 1, both on the button and in the player data.
            // It refills the overlay, plays the support sound and raises the shield.
            Assert.Equal("1", shield.txtValue.text);
            Assert.Equal(1, Player.GetSupport(S.shield).iValue);
            Assert.Equal(1f, black.fillAmount, 2);
            Assert.Contains("sound: sfx_support_shield", Host.Log);
            Assert.True(C.IsShieldSuppportActived);
            Run("click freeze");
            Assert.Contains("POST SUPPORT: freeze", Host.Log);
            Assert.Contains("sound: sfx_support_freeze", Host.Log);
            // Once freeze runs out, its text shows "+" instead of a count.
            Assert.Equal("+", TheSupportManager.Instance.GetSupport(S.freeze).txtValue.text);
            C.CURRENT_HP = 10f;
            // With HP lowered to 10, more_hp now works: it restores HP to ORIGINAL_HP and uses one
            // charge.
            Run("click more_hp");
            Assert.Equal(C.ORIGINAL_HP, C.CURRENT_HP);
            Assert.Equal(1, moreHp.iValue);
            Run("click supper_arrow");
            Assert.Equal(Character.STATUS_SPECICAL._5arrows, C.eStatusSpecical);

            // After 5.1 s the shield has worn off. A freeze click with none left posts nothing
            // more.
            Host.Run(5.1f);
            Assert.False(C.IsShieldSuppportActived);
            Run("click freeze");
            Assert.Single(Host.Log, l => l == "POST SUPPORT: freeze");
            // In victory status a shield click is refused. After a headshot event is posted for
            // the character, the click is still refused.
            MainCode_Gameplay.Instance.GAME_MANAGER.eGameStatus = GameManager.GAME_STATUS.victory;
            Run("click shield");
            Assert.Equal(1, shield.iValue);
            MainCode_Gameplay.Instance.GAME_MANAGER.eGameStatus = GameManager.GAME_STATUS.playing;
            TheEventManager.PostEnemy_OnWeaponHitHeadshot(C, null);
            Run("click shield");
            Assert.Equal(1, shield.iValue);
            Assert.Empty(Host.Errors);

            // The one remaining shield charge was saved and survives a restart.
            Restart();
            Assert.Equal(1, Player.GetSupport(S.shield).iValue);
        }

        [Fact]
        public void PlayerArrowInEnemy_SticksBleedsAndPostsBodyThenHeadshot()
        {
            Play(TheEnumManager.GAME_MODE.campain);
            CharacterBase e = Enemy(5f);
            Collider2D body = Part(e, false), head = Part(e, true);
            Arrow a = Shoot(C, new Vector2(10f, 0f));
            a.OnTriggerEnter2D(body);
            // A body hit takes C.DAMAGE from the enemy's 100 HP and returns the arrow to the pool.
            // An arrow_detail copy with the same sprite stays parented to the body, and so does a
            // blood effect.
            Assert.Equal(100f - C.DAMAGE, e.CURRENT_HP);
            Assert.False(a.gameObject.activeSelf);
            GameObject stuck = Assert.Single(Pool(P.arrow_detail), o => o.activeSelf);
            Assert.Same(body.transform, stuck.transform.parent);
            Assert.Same(a.GetSprite(), stuck.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(body.transform, Assert.Single(Pool(P.effect_blood), o => o.activeSelf).transform.parent);

            // A head hit leaves the enemy at 0 HP and dead, even though one body hit had not
            // brought it near zero.
            Shoot(C, new Vector2(10f, 0f)).OnTriggerEnter2D(head);
            Assert.Equal(0f, e.CURRENT_HP);
            Assert.True(e.isDie);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ArrowHits_Weapon_EnemyGround_PlayerShield_Ground_OutOfRange()
        {
            Play(TheEnumManager.GAME_MODE.campain);
            CharacterBase e = Enemy(5f);
            Vector2 v = new Vector2(10f, 2f);
            Arrow mine = Shoot(C, v), theirs = EnemyArrow(e);
            // Two player arrows hitting each other keep their velocity.
            Shoot(C, v).OnCollisionEnter2D(new Collision2D(mine.gameObject));
            Near(v, Velocity(mine));
            // A player arrow that hits an enemy arrow reverses. The enemy arrow becomes dynamic so
            // it falls, and the player scores 50.
            mine.OnCollisionEnter2D(new Collision2D(theirs.gameObject));
            Near(-v, Velocity(mine));
            Assert.Equal(RigidbodyType2D.Dynamic, theirs.GetComponent<Rigidbody2D>().bodyType);
            Assert.Equal(50, TheLevel.Instance.iPlayerScore);
            Assert.Contains("sound: sfx_weapon_hit_weapon", Host.Log);

            Arrow a = Shoot(C, v);
            a.OnCollisionEnter2D(new Collision2D(GameObject.Find("EnemyGround")));
            // Hitting the enemy ground reverses the arrow and scales it by 0.2, so (10, 2) becomes
            // (−2, −0.4).
            Near(-0.2f * v, Velocity(a));
            Assert.Contains("sound: sfx_hit_enemy_ground", Host.Log);

            GameObject shieldFx = Object.Instantiate(Assets.ShieldSupport);
            a = Shoot(C, v);
            a.OnTriggerEnter2D(shieldFx.GetComponent<Collider2D>());
            // The shield support effect lets player arrows pass unchanged. It knocks enemy arrows
            // back along their own −up axis at a speed between 10 and 20.
            Near(v, Velocity(a));
            Arrow b = EnemyArrow(e);
            b.OnTriggerEnter2D(shieldFx.GetComponent<Collider2D>());
            Assert.Equal(RigidbodyType2D.Dynamic, b.GetComponent<Rigidbody2D>().bodyType);
            Vector2 back = Velocity(b);
            Near(-(Vector2)b.transform.up, back.normalized);
            Assert.InRange(back.magnitude, 10f, 20f);
            Assert.Contains("sound: sfx_weapon_hit_ground", Host.Log);

            // On the ground, a pooled player arrow is deactivated at once. An instantiated enemy
            // arrow is gone after one frame.
            a.OnTriggerEnter2D(Col("Ground"));
            Assert.False(a.gameObject.activeSelf);
            b.OnTriggerEnter2D(Col("Ground"));
            Host.Frame();
            Assert.True(b == null);

            a = Shoot(C, v);
            // An arrow moved to x = 12.5 counts as out of range and is deactivated on the next
            // frame.
            a.CURRENT_POS = new Vector2(12.5f, 0f);
            Host.Frame();
            Assert.False(a.gameObject.activeSelf);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Fireball_HitByPlayerArrow_Scores_Explodes_PushesArrowsBack()
        {
            Play(TheEnumManager.GAME_MODE.campain);
            Arrow fireball = TheObjectPoolingManager.Instance.GetObjectPooling(P.fireball_yellow).GetObject().GetComponent<Arrow>();
            fireball.Init(Enemy(5f));
            fireball.gameObject.SetActive(true);
            Vector2 v = new Vector2(8f, 1f);
            Arrow flying = Shoot(C, v), hitter = Shoot(C, v);
            // A player arrow entering a fireball scores 50 and returns both objects to their
            // pools. It also plays an explosion that pushes the other player arrow back to −0.2 of
            // its velocity.
            fireball.OnTriggerEnter2D(hitter.GetComponent<Collider2D>());
            Assert.Equal(50, TheLevel.Instance.iPlayerScore);
            Assert.False(hitter.gameObject.activeSelf);
            Assert.False(fireball.gameObject.activeSelf);
            Assert.Contains("sound: sfx_explosion", Host.Log);
            Near(-0.2f * v, Velocity(flying));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void EnemyArrows_HatShieldBody_ThenHeadshotKills_Ragdoll()
        {
            Player.HAT_N_USE = TheEnumManager.HAT.hat_2;
            Player.SHIELD_IN_USE = TheEnumManager.SHIELD.shield_1;
            Play(TheEnumManager.GAME_MODE.campain);
            CharacterBase e = Enemy(6f);
            Collider2D head = Col("_tranHead"), chest = Col("_tranCenter");
            // Each of these arrows deals 6. The hat loses one point per hit (2 → 1). The shield
            // loses the full damage (10 − 6 = 4). The next hits break the shield, then the hat, so
            // HP is still 110 and no arrow has stuck.
            EnemyArrow(e).OnTriggerEnter2D(head);
            Assert.Equal(1, C.DEFENSE_HAT);
            Assert.NotNull(C.HAT);
            EnemyArrow(e).OnTriggerEnter2D(chest);
            Assert.Equal(4, C.DEFENSE_SHIELD);
            Assert.NotNull(C.SHIELD);
            EnemyArrow(e).OnTriggerEnter2D(chest);
            Assert.Null(C.SHIELD);
            EnemyArrow(e).OnTriggerEnter2D(head);
            Assert.Null(C.HAT);
            Assert.Equal(110f, C.CURRENT_HP);
            Assert.Equal(0, Active(P.arrow_detail));

            // With nothing left to absorb it, a chest hit takes 110 − 6 = 104 and shows blood.
            EnemyArrow(e).OnTriggerEnter2D(chest);
            Assert.Equal(104f, C.CURRENT_HP);
            Assert.Equal(1, Active(P.effect_blood));
            // The head shot kills outright and switches on the ragdoll. Every rigidbody turns
            // dynamic, the hinge joints are enabled and the animator is disabled. The head is
            // thrown back and up, and the chest collider stops being a trigger.
            EnemyArrow(e).OnTriggerEnter2D(head);
            Assert.Equal(0f, C.CURRENT_HP);
            Assert.True(C.isDie);
            Assert.All(C.LIST_RIGI_BODY, r => Assert.Equal(RigidbodyType2D.Dynamic, r.bodyType));
            Assert.All(C.LIST_HINGE_JOINT, j => Assert.True(j.enabled));
            Assert.False(C.m_AnimationManager.m_Animator.enabled);
            Vector2 thrown = head.GetComponent<Rigidbody2D>().velocity;
            Assert.True(thrown.x < 0f && thrown.y > 0f);
            Assert.False(chest.isTrigger);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Effects_BloodBackToPoolOrDestroyed_ThreadFixReplays_InspectorUnlock()
        {
            Play(TheEnumManager.GAME_MODE.campain);
            GameObject blood = TheObjectPoolingManager.Instance.GetObjectPooling(P.effect_blood).GetObject();
            ParticleSystem drops = blood.transform.GetChild(0).GetComponent<ParticleSystem>();
            // With playOnAwake off, emission only turns on one frame after activation. The effect
            // then plays, and returns to the pool between 0.9 s and 1.6 s.
            drops.playOnAwake = false;
            blood.SetActive(true);
            Assert.False(drops.enableEmission);
            Host.Frame();
            Assert.True(drops.enableEmission);
            Assert.True(drops.isPlaying);
            Host.Run(0.9f);
            Assert.True(blood.activeSelf);
            Host.Run(0.7f);
            Assert.False(blood.activeSelf);

            GameObject copy = Object.Instantiate(Assets.Blood);
            // With OnlyDeactivate off, an instantiated copy is destroyed within 2 s instead of
            // being deactivated.
            copy.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = false;
            Host.Run(2f);
            Assert.True(copy == null);

            CFX_InspectorHelp help = new GameObject("help").AddComponent<CFX_InspectorHelp>();
            help.Locked = true;
            help.gameObject.SendMessage("Unlock");
            Assert.False(help.Locked);
        }

        [Fact]
        public void EnemyArrow_FliesBezierPathAtWeaponSpeed()
        {
            Play(TheEnumManager.GAME_MODE.campain);
            Arrow a = EnemyArrow(Enemy(5f), 0);
            // Following a Bezier path makes the arrow kinematic with a trigger collider. It passes
            // x = 0 at about y = 0.667 after 0.5 s and reaches (−4, −2) after 1 s.
            a.SetBezierPath(new Vector2(4f, -2f), new Vector2(-4f, -2f));
            Assert.Equal(RigidbodyType2D.Kinematic, a.GetComponent<Rigidbody2D>().bodyType);
            Assert.True(a.GetComponent<Collider2D>().isTrigger);
            Host.Run(0.5f);
            Near(new Vector2(0f, -2f + 8f / 1.5f / 2f), a.CURRENT_POS);
            Host.Run(0.5f);
            Near(new Vector2(-4f, -2f), a.CURRENT_POS);
        }
    }
}
