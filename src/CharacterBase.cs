using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What every character shares: data, items, health and the handling of the hits it takes.
/// </summary>
public class CharacterBase : MonoBehaviour
{
    public CharacterData DATA;
    public bool IsBoss;
    public CharacterOutfit m_CharacterOutfit;
    public AnimationManager m_AnimationManager;
    public Transform m_tranBody;
    public ItemText _thisItemText;
    public List<Rigidbody2D> LIST_RIGI_BODY;
    public List<HingeJoint2D> LIST_HINGE_JOINT;

    [HideInInspector] public Transform m_tran;

    [HideInInspector] public WeaponData WEAPON;
    [HideInInspector] public HatData HAT;
    [HideInInspector] public ShieldData SHIELD;
    [HideInInspector] public ArmorData ARMOR;

    [HideInInspector] public float DAMAGE;
    [HideInInspector] public int DEFENSE_HAT;
    [HideInInspector] public int DEFENSE_SHIELD;
    [HideInInspector] public int DEFENSE_HP_ARMMOR;

    private int _originalHp;
    [HideInInspector] public float CURRENT_HP;

    [HideInInspector] public bool isDie;
    [HideInInspector] public bool IsFreezeActived;

    /// <summary>
    /// Setting it also refills CURRENT_HP.
    /// </summary>
    public int ORIGINAL_HP
    {
        get { return _originalHp; }
        set
        {
            _originalHp = value;
            CURRENT_HP = value;
        }
    }

    public float FACTOR_HP
    {
        get { return CURRENT_HP / ORIGINAL_HP; }
    }

    public Vector2 CURRENT_POS
    {
        get { return m_tran.position; }
        set { m_tran.position = value; }
    }

    public virtual void Start()
    {
        m_tran = transform;
        TheEventManager.PostEnemy_OnCharacterBorn(this);
    }

    public virtual void Init() { }

    public virtual void Attack() { }

    public virtual void Die() { }

    public virtual void HandleActiveSupport(TheEnumManager.SUPPORT _support) { }

    public void ResetFreezeSupport()
    {
        IsFreezeActived = false;
    }

    public Quaternion GetRotation(Transform _tran, Vector2 _target)
    {
        Vector2 _direction = _target - (Vector2)_tran.position;
        float _angle = Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg - 90f;
        return Quaternion.AngleAxis(_angle, Vector3.forward);
    }

    #region Hit
    private void SetHp(float _hp)
    {
        CURRENT_HP = Mathf.Max(0f, _hp);
        if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character)
            TheEventManager.PostGameEvent_OnUpdatePlayerHealth();

        if (CURRENT_HP <= 0)
        {
            isDie = true;
            Die();
        }
    }

    private void HandleWeaponHitBody(CharacterBase _character, Arrow _arrow)
    {
        if (_character != this || isDie)
            return;
        SetHp(CURRENT_HP - _arrow._CharacterOwner.DAMAGE);
    }

    private void HandleWeaponHitHeadshot(CharacterBase _character, Arrow _arrow)
    {
        if (_character != this || isDie)
            return;
        SetHp(0f);
    }

    private void HandleWeaponHitHat(CharacterBase _character, Arrow _arrow)
    {
        if (_character != this || isDie)
            return;
        DEFENSE_HAT -= 1;
        if (DEFENSE_HAT <= 0)
            HAT = null;
    }

    private void HandleWeaponHitShield(CharacterBase _character, Arrow _arrow)
    {
        if (_character != this || isDie)
            return;
        DEFENSE_SHIELD -= (int)_arrow._CharacterOwner.DAMAGE;
        if (DEFENSE_SHIELD <= 0)
            SHIELD = null;
    }
    #endregion

    public virtual void OnEnable()
    {
        TheEventManager.OnActivedSupport += HandleActiveSupport;
        TheEventManager.OnWeaponHitBody += HandleWeaponHitBody;
        TheEventManager.OnWeaponHitHeadshot += HandleWeaponHitHeadshot;
        TheEventManager.OnWeaponHitHat += HandleWeaponHitHat;
        TheEventManager.OnWeaponHitShield += HandleWeaponHitShield;
    }

    public virtual void OnDisable()
    {
        TheEventManager.OnActivedSupport -= HandleActiveSupport;
        TheEventManager.OnWeaponHitBody -= HandleWeaponHitBody;
        TheEventManager.OnWeaponHitHeadshot -= HandleWeaponHitHeadshot;
        TheEventManager.OnWeaponHitHat -= HandleWeaponHitHat;
        TheEventManager.OnWeaponHitShield -= HandleWeaponHitShield;
    }
}
