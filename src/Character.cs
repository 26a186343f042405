/*
 * Controls the player's character: it keeps one static Instance, walks in from 5 units left of a
 * fixed spot, aims the body at the touch point and fires pooled arrows. Init derives damage,
 * defenses and HP from the equipped items and fills the arrow pool. A shot starts from the
 * OnPlayerShot event: HandleOnPlayerShot locks shooting, plays the throw animation and invokes
 * Attack 0.1 s later. Attack launches one, two or five arrows according to eStatusSpecical.
 * Support items change that status, refill HP or raise a shield flag, and each timed effect is
 * undone by a later Invoke.
 */
using UnityEngine;
using System.Collections;

public class Character : CharacterBase {

	#region Variable
    /// <summary>
    /// Set in Awake only if empty and cleared in OnDisable; Arrow compares owners against it for
    /// the shield rule.
    /// </summary>
    public static Character Instance;
    #region Main Character

    [Header("____ MAIN CHARACTER _____________")]
    [Space(20)]
    public PlayerInput m_PlayerInput;
    public Transform m_tranAttackPoint;
    #region Obj Point
    [SerializeField] private Transform _tranHead;
    [SerializeField] private Transform _tranCenter;
    #endregion
    #endregion

    #region Status
    /// <summary>
    /// Sets how many arrows Attack launches: _normal one, _supper two, _5arrows five.
    /// </summary>
    public enum STATUS_SPECICAL
    {
        _normal = 0,
        _5arrows = 1,
        _supper = 2,
    }
    public STATUS_SPECICAL eStatusSpecical = STATUS_SPECICAL._normal;

    #endregion

    #region Support
    [Header("____ SUPPORT _____")]
    public bool IsShieldSuppportActived;
    #region Obj
    [Header("____ OBJ SUPPORT _____")]
    public GameObject objEffectSuperSupport;
    public GameObject objEffectShieldSupport;
    public GameObject objEffectMoreBlood;
    public GameObject objEffectSuperArrow;
    private GameObject _objEffectSuper;
    private GameObject _objEffectMoreBlood;
    #endregion
    #endregion

    #region Shotting
    private Vector2 vShottingDirection;
    private float fShottingForce;
    #endregion

    #region Private
    private bool bIntroMovingCompleted;
    private bool bAllowShot = true;
    private GameObject _arrow;
    private Arrow _myArrow;
    private Vector3 _eulerAngle;
    #endregion

    #region WaitForSeconds
    /// <summary>
    /// IeShot waits _wait1 (0.01 s) before each launch.
    /// </summary>
    WaitForSeconds _wait1 = new WaitForSeconds(0.01f);
    WaitForSeconds _wait2 = new WaitForSeconds(0.1f);
    WaitForSeconds _wait3 = new WaitForSeconds(0.2f);
    WaitForSeconds _wait4 = new WaitForSeconds(0.3f);
    WaitForSeconds _wait5 = new WaitForSeconds(0.4f);
    #endregion
    #endregion
   
    #region Properties
    public Vector2 HEAD_POS
    {
        get { return _tranHead.position; }
    }
    #endregion

    #region Init
    /// <summary>
    /// The first instance to wake keeps Instance.
    /// </summary>
    private void Awake()
    {
        if(Instance == null)
            Instance = this;
    }

    /// <summary>
    /// Init needs base.Start to have run first. The start position is 5 units left of the target,
    /// so Update has an intro walk to perform. The input reference is taken from MainCode_Gameplay,
    /// replacing any value set in the inspector.
    /// </summary>
    public override void Start () {
        base.Start();
        
        Init();
        objEffectSuperArrow.SetActive(false);

        CURRENT_POS = GameMath.MAIN_CHARACTER_POS - new Vector2(5f, 0f);
        m_PlayerInput = MainCode_Gameplay.Instance.m_PlayerInput;
        // Update player Helath
        TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
    }

    /// <summary>
    /// Order matters: weapon damage is set before the armor bonus, and armor HP before ORIGINAL_HP
    /// uses it. Example with truncating int casts: damage 10 and armor bonus 20% give 12. Armor HP
    /// 50 with a shield extra of 10% gives 55. Base HP 100 with a hat at 20% gives 120, plus 55
    /// gives 175.
    /// </summary>
    public override void Init()
    {
        _thisItemText.Hide();
        
        #region Main
        WEAPON = DATA.GetWeapon();
        if (WEAPON)
            DAMAGE = WEAPON.DAMAGE_FOR_CHARACTER;

        HAT = DATA.GetHat();
        if(HAT)
            DEFENSE_HAT = HAT.iConfig_Headshot;

        SHIELD = DATA.GetShield();
        if(SHIELD)
            DEFENSE_SHIELD = SHIELD.iConfig_BaseDefense;

        ARMOR = DATA.GetArrmor();
        if (ARMOR)
        {
            DEFENSE_HP_ARMMOR = ARMOR.iConfig_HP;
            if(SHIELD)
                DEFENSE_HP_ARMMOR += (int)(DEFENSE_HP_ARMMOR * SHIELD.iConfig_HpArmorExtral / 100f);

            DAMAGE += (int)(DAMAGE * ARMOR.iConfig_DamageExtral / 100f);
        }

        // HP
        ORIGINAL_HP = DATA.BASE_HP;
        if (HAT)
            ORIGINAL_HP += (int)(ORIGINAL_HP * HAT.iConfig_HpExtral / 100f);
        if (ARMOR)
            ORIGINAL_HP += DEFENSE_HP_ARMMOR;
        #endregion

        #region Outfit
        // Outfits
        m_CharacterOutfit.Init();
        #endregion

        #region Create Pool
        // WEAPON is dereferenced here, so a weapon must be equipped. The pool of 10 is what IeShot
        // draws from.
        TheObjectPoolingManager.Instance.CreateNewItemPool(TheEnumManager.POOL.main_character_weapon, WEAPON.objPrefab, 10);
        #endregion
    }

    #endregion

    #region Process
    /// <summary>
    /// Freezing or death skips everything, including aiming and the intro walk.
    /// </summary>
    private void Update()
    {
        #region Freeze
        if (IsFreezeActived)
            return;
        #endregion

        if (isDie)
            return;

        #region Move In
        if (!bIntroMovingCompleted)
        {
            // Shooting stays off until x matches exactly; MoveTowards lands on the target, so the
            // 5-unit walk at 0.1 per frame ends after 50 frames.
            if(CURRENT_POS.x != GameMath.MAIN_CHARACTER_POS.x)
            {
                bAllowShot = false;
                CURRENT_POS = Vector2.MoveTowards(m_tran.position, GameMath.MAIN_CHARACTER_POS, 0.1f);
                m_AnimationManager.m_Animator.SetFloat("speed", 1f);
            }
            else
            {
                bAllowShot = true;
                bIntroMovingCompleted = true;
                m_AnimationManager.m_Animator.SetFloat("speed", 0f);
            }
        }
        #endregion

        if (m_PlayerInput.isTouching)
        {
            m_tranBody.rotation = GetRotation(m_tranBody, m_PlayerInput.vInputUp);
        }
        // Holding a touch for more than 1 s upgrades only from _normal, so it does not cancel the
        // five-arrow support.
        if (m_PlayerInput.fTouchingTime > 1f && eStatusSpecical == STATUS_SPECICAL._normal)
        {
            eStatusSpecical = STATUS_SPECICAL._supper;
            objEffectSuperArrow.SetActive(true);
        }
            
    }
    #endregion

    #region Shot

    // Invoke used for shot method
    // if Main Character is Input has 5 Arrows at a time
    public override void Attack()
    {
        // Direction and force are read when Attack fires, 0.1 s after the event. Five arrows add y
        // offsets of -0.2, -0.1, 0, 0.1 and 0.2 before scaling; direction (1,0.5) with force 10
        // gives (10,3), (10,4), (10,5), (10,6) and (10,7).
        vShottingDirection = m_PlayerInput.GetShottingDirection();
        fShottingForce = m_PlayerInput.GetShottingForece();

        if (eStatusSpecical == STATUS_SPECICAL._5arrows)
        {
            StartCoroutine(IeShot(_wait1, (vShottingDirection + new Vector2(0f, -0.1f * 2f)) * fShottingForce));
            StartCoroutine(IeShot(_wait1, (vShottingDirection + new Vector2(0f, -0.1f)) * fShottingForce));
            StartCoroutine(IeShot(_wait1, (vShottingDirection) * fShottingForce));
            StartCoroutine(IeShot(_wait1, (vShottingDirection + new Vector2(0f, 0.1f)) * fShottingForce));
            StartCoroutine(IeShot(_wait1, (vShottingDirection + new Vector2(0f, 0.1f * 2f)) * fShottingForce));
        }
        else
        {
            if (eStatusSpecical == STATUS_SPECICAL._normal)
                StartCoroutine(IeShot(_wait1, (vShottingDirection) * fShottingForce));
            else if (eStatusSpecical == STATUS_SPECICAL._supper)
            {
                StartCoroutine(IeShot(_wait1, (vShottingDirection) * fShottingForce));
                StartCoroutine(IeShot(_wait1, (vShottingDirection + new Vector2(0, 0.1f)) * fShottingForce));
            }
        }
        

    }
    // Inovke used for shot method
    IEnumerator IeShot(WaitForSeconds _wait, Vector2 _force)
    {
        // Wait a few seocnd before attack
        yield return _wait;

        // _arrow and _myArrow are shared by all running shots, but each coroutine uses them with
        // no yield in between. Init with this owner gives the arrow dynamic physics. The arrow is
        // posed before it is activated, and force comes last because AddForce needs the dynamic
        // body.
        _arrow = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.main_character_weapon).GetObject();
        _myArrow = _arrow.GetComponent<Arrow>();
        _myArrow.Init(this);
        _eulerAngle = m_tranAttackPoint.eulerAngles;
        // The -90 matches Arrow's convention that its up axis points along the flight.
        _eulerAngle.z -= 90f;

        _arrow.transform.eulerAngles = _eulerAngle;
        _arrow.transform.position = m_tranAttackPoint.position;
        _arrow.SetActive(true);
        _myArrow.AddForce(_force);

        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_throw_arrow);
    }

    // STARTING SHOOTTING
    private void HandleOnPlayerShot()
    {
        #region Freeze
        if (IsFreezeActived)
            return;
        #endregion

        #region Check
        if (isDie)
            return;


        if (!bAllowShot)
            return;

        // Locked until ResetShotState runs 0.3 s later. The super reset at 0.2 s comes after
        // Attack at 0.1 s, so the super shot still fires double before reverting.
        bAllowShot = false;
        // Check if supper attack is display, break it to normal att
        if (eStatusSpecical == STATUS_SPECICAL._supper)
            Invoke("ResetNormalShot", 0.2f);

        #endregion


        // Reset Shotting State to allow next shot
        Invoke("ResetShotState", 0.3f);

        // Update animation
        if(m_AnimationManager)
            m_AnimationManager.GetAnimation("throw").Play();

        // Attack is scheduled only while Instance is set.
        if(Instance)
            // SHOTTING
            Invoke("Attack", 0.1f);
    }

    private void ResetShotState()
    {
        bAllowShot = true;
    }

    private void ResetNormalShot()
    {
        if(eStatusSpecical == STATUS_SPECICAL._supper)
        {
            eStatusSpecical = STATUS_SPECICAL._normal;
            objEffectSuperArrow.SetActive(false);
        }
    }
    #endregion

    #region Die

    /// <summary>
    /// Turns the limbs into a ragdoll by making their bodies dynamic and enabling their joints. It
    /// then posts the death event, which BodyComponent uses to throw the head, and hides any active
    /// support effects.
    /// </summary>
    public override void Die()
    {
        m_AnimationManager.Active(false);

        if (LIST_RIGI_BODY != null)
        {
            foreach (Rigidbody2D _rigi in LIST_RIGI_BODY)
            {
                _rigi.bodyType = RigidbodyType2D.Dynamic;
            }
        }

        if (LIST_HINGE_JOINT != null)
        {
            foreach (HingeJoint2D _joint in LIST_HINGE_JOINT)
            {
                _joint.enabled = true;
            }
        }

        TheEventManager.PostEnemy_OnCharacterDie(this);
        ResetFreezeSupport();
        if(_objEffectSuper && _objEffectSuper.activeInHierarchy)
            _objEffectSuper.SetActive(false);

        if (_objEffectMoreBlood && _objEffectMoreBlood.activeInHierarchy)
            _objEffectMoreBlood.SetActive(false);
    }
    #endregion

    #region Support
    /// <summary>
    /// Supports are ignored while frozen. supper_arrow switches to five arrows until the support's
    /// process time, and the effect is destroyed at the same time. more_hp refills HP only if alive
    /// and shows an effect for 5 s. shield raises the flag until its process time.
    /// </summary>
    public override void HandleActiveSupport(TheEnumManager.SUPPORT _support)
    {
        if (IsFreezeActived)
            return;

        switch (_support)
        {
            case TheEnumManager.SUPPORT.supper_arrow:
                eStatusSpecical = STATUS_SPECICAL._5arrows;
                _objEffectSuper = Instantiate(objEffectSuperSupport, _tranCenter.position, Quaternion.identity);
                Destroy(_objEffectSuper, TheWeaponManager.Instance.GetSupport(TheEnumManager.SUPPORT.supper_arrow)._supportData.fProccessTime);
                Invoke("ResetSupportArrow", TheWeaponManager.Instance.GetSupport(TheEnumManager.SUPPORT.supper_arrow)._supportData.fProccessTime);

                break;
            case TheEnumManager.SUPPORT.more_hp:
                if (isDie)
                    return;
                CURRENT_HP = ORIGINAL_HP;

                TheEventManager.PostGameEvent_OnUpdatePlayerHealth();

                _objEffectMoreBlood = Instantiate(objEffectMoreBlood, _tranCenter.position, Quaternion.identity);
                Destroy(_objEffectMoreBlood, 5f);
                break;
            case TheEnumManager.SUPPORT.shield:
                IsShieldSuppportActived = true;
                Destroy(Instantiate(objEffectShieldSupport, _tranCenter.position, Quaternion.identity), TheWeaponManager.Instance.GetSupport(TheEnumManager.SUPPORT.shield)._supportData.fProccessTime);
                Invoke("ResetSupportShield", TheWeaponManager.Instance.GetSupport(TheEnumManager.SUPPORT.shield)._supportData.fProccessTime);
                break;
        }
    }

    private void ResetSupportArrow()
    {
        eStatusSpecical = STATUS_SPECICAL._normal;
    }

    private void ResetSupportShield()
    {
        IsShieldSuppportActived = false;
    }

    #endregion

    #region ...
    /// <summary>
    /// base.OnEnable runs first, then the shot event is subscribed.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        TheEventManager.OnPlayerShot += HandleOnPlayerShot;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Clearing Instance stops HandleOnPlayerShot from scheduling Attack and lets a later Awake
        // claim the slot.
        Instance = null;
        TheEventManager.OnPlayerShot -= HandleOnPlayerShot;
    }
    #endregion
}
