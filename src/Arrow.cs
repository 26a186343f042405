/*
 * Drives one projectile from launch to removal, either under 2D physics, where it faces along its
 * velocity, or as a kinematic trigger moved by hand along a Bezier curve. Init picks the mode:
 * arrows owned by the main character kind get physics, and all others get the curve, which then
 * needs SetBezierPath. Init also resets flags and starts short timers that turn on damage and
 * self-hits. Both trigger and collision contacts go to ProcessPhysic, which branches on the arrow
 * kind and on what was hit to bounce, score, post events, leave a stuck-arrow effect or end the
 * flight. Destroy either parks and deactivates the object or destroys it, depending on owner and
 * kind.
 */
using UnityEngine;

/// <summary>
/// Class that describes a Arrow
/// </summary>
public class Arrow : MonoBehaviour
{
    #region Variable
    /// <summary>
    /// Key used once in Awake to fetch DATA from TheWeaponManager; DATA then supplies the Bezier
    /// speed in SetBezierPath.
    /// </summary>
    public TheEnumManager.WEAPON eWeapon;
    [HideInInspector] public WeaponData DATA;
    // Can Cause Damage to other characters
    private bool bCanCauseDamage = true;
    // Allow rotating base on its velocity
    private bool bAllowRotation = true;
    // True if this arrow does not hit anything yet
    protected bool ALIVE = true;
    /// <summary>
    /// Far outside the ±12 x bounds checked in Update; deactivated arrows are parked here.
    /// </summary>
    private Vector2 vHidingPos = new Vector2(1000f, 1000f);


    #endregion

    #region Physical
    [Space(20)]
    public TheEnumManager.KIND_OF_ARROW eKindOfArrow = TheEnumManager.KIND_OF_ARROW.arrow;
    #endregion

    #region Move
    public CharacterBase _CharacterOwner;
    /// <summary>
    /// Reading drops the transform's z. Writing a Vector2 converts it to a Vector3 with z = 0.
    /// </summary>
    public Vector2 CURRENT_POS
    {
        get
        {
            return _thisTran.position;
        }
        set
        {
            _thisTran.position = value;
        }
    }
    #endregion

    #region Cache
    protected Transform _thisTran;
    protected GameObject _thisGameobject;
    public TheCollider _thisCollider;
    private TrailRenderer _thisTrailRenderder;
    private Rigidbody2D _thisRigi;
    private Collider2D _thisCollider2D;
    private SpriteRenderer _thisSpriteRenderder;

    private GameObject objEffectDetail;
    private GameObject objEffectBlood;

    #endregion

    #region Private
    /// <summary>
    /// Curve state for kinematic flight: progress fTimeBezier grows by deltaTime * fSpeedBezier
    /// each frame and is passed, with the begin and target points and the height, to the Bezier
    /// evaluation.
    /// </summary>
    private Bezier _thisBezierPath = new Bezier();
    private float fTimeBezier = 0f;
    private float fSpeedBezier = 0.0f;
    private Vector2 vCurrenPos;
    private Vector2 vTargetPos;
    private Vector2 vBeginPos;
    private float fBezierHigh = 0f;
    /// <summary>
    /// Stays false for the first 0.5 s after Init, so a main-character arrow passes through the
    /// player shield until then.
    /// </summary>
    private bool bCanBeHitMysefl = false;

    private TheCollider _hitCollider;
    private Arrow _hitArrow;
    private BodyComponent _hitBodyCompoment;
    /// <summary>
    /// Only y is changed per hit, -90 or 90 by victim kind; x and z stay fixed.
    /// </summary>
    private Vector3 vBloodAngle = new Vector3(-33f, 90f, 0f);

    /// <summary>
    /// Reused every frame; only vEuler.z is ever written, so x and y stay zero.
    /// </summary>
    private Vector3 vVelocity;
    private Vector3 vEuler;

    /// <summary>
    /// Scratch values for GetRotaion.
    /// </summary>
    private Vector3 _vPosRotation;
    private float _fAngleRoration;
    #endregion

    #region Init
    /// <summary>
    /// GetChild(0) throws if the object has no child, so the prefab needs one; the trail component
    /// on it may be missing, which ShowTrail and OnDisable tolerate.
    /// </summary>
    protected virtual void Awake()
    {
        _thisBezierPath = new Bezier();
        _thisGameobject = gameObject;
        _thisTran = transform;
        _thisRigi = GetComponent<Rigidbody2D>();
        _thisSpriteRenderder = GetComponent<SpriteRenderer>();
        _thisCollider2D = GetComponent<Collider2D>();
        _thisCollider = GetComponent<TheCollider>();
        _thisTrailRenderder = _thisTran.GetChild(0).GetComponent<TrailRenderer>();
        DATA  = TheWeaponManager.Instance.GetWeapon(eWeapon);
    }

    /// <summary>
    /// Must run before every flight, including reuse. CancelInvoke and StopAllCoroutines drop
    /// timers left from the previous flight, such as a pending Destroy. _from and its DATA are
    /// dereferenced, so they must not be null.
    /// </summary>
    public virtual void Init(CharacterBase _from)
    {
        CancelInvoke();
        StopAllCoroutines();
        ALIVE = true;
        bAllowRotation = true;
        // Layer 0 for the first 0.02 s, then SetUpCanbeDamgage moves it to layer 8, so a fresh
        // arrow does not interact on its first frames.
        _thisGameobject.layer = 0;//NONE
        TheEventManager.PostEvent_OnNewArrow(this);
        // Only the plain arrow kind self-destructs after 3 s; fireballs end by a hit or by leaving
        // the bounds.
        if (eKindOfArrow == TheEnumManager.KIND_OF_ARROW.arrow)
            Invoke("Destroy", 3f);

        bCanBeHitMysefl = false;
        bCanCauseDamage = true;
        Invoke("SetUpCanbeDamgage", 0.02f);
        Invoke("SetUpCanBeHitMySefl", 0.5f);

        _CharacterOwner = _from;
        // Non-character owners restart the curve at progress 0 and fly kinematically. The main
        // character's arrows become dynamic and wait for AddForce.
        if (_from.DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.character)
        {
            fTimeBezier = 0f;
            SetPhysicArrow(false);
        }
        else
        {
            SetPhysicArrow(true);
        }
    }

    private void SetUpCanbeDamgage()
    {
        _thisGameobject.layer = 8;//8 = CHARACTER CAN BE DAMAGE
    }

    private void SetUpCanBeHitMySefl()
    {
        bCanBeHitMysefl = true;
    }

    /// <summary>
    /// Height is the distance divided by _high. For example, begin (0,0) and target (6,0) with the
    /// default 1.5 give distance 6 and height 4. Speed comes from DATA.GetSpeed(distance). Progress
    /// is not reset here; Init does that.
    /// </summary>
    public void SetBezierPath(Vector2 _begin, Vector2 _target, float _high = 1.5f)
    {
        vTargetPos = _target;
        vBeginPos = _begin;
        float fDistance = Vector2.Distance(_begin, _target);
        fBezierHigh = fDistance / _high;
        if (DATA == null)
        {
            Debug.Log("DATA=null");
        }
        fSpeedBezier = DATA.GetSpeed(fDistance);
    }
    #endregion

    #region Physic
    /// <summary>
    /// Acts only on dynamic, non-fireball arrows. It zeroes the velocity, then applies an impulse
    /// opposite the old velocity scaled by _factor. A velocity of (10,0) with factor 0.2 gives an
    /// impulse of (-2,0), and factor 1 reverses fully.
    /// </summary>
    public void AddAntiForce(float _factor = 0.2f)
    {
        if (eKindOfArrow == TheEnumManager.KIND_OF_ARROW.fireball)
            return;

        if(_thisRigi.bodyType == RigidbodyType2D.Dynamic)
        {
            Vector2 antiforce = _thisRigi.velocity;
            _thisRigi.velocity = Vector2.zero;
            _thisRigi.AddForce(-antiforce * _factor, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Replaces the current velocity with a single impulse. While kinematic this does nothing, so
    /// callers switch to physics first, as the shield case does.
    /// </summary>
    public void AddForce(Vector2 _force)
    {
        if (eKindOfArrow == TheEnumManager.KIND_OF_ARROW.fireball)
        {
            return;
        }

        if (_thisRigi.bodyType == RigidbodyType2D.Dynamic)
        {
            _thisRigi.velocity = Vector2.zero;
            _thisRigi.AddForce(_force, ForceMode2D.Impulse);
            
        }
    }


    #endregion

    public Sprite GetSprite()
    {
        if(_thisSpriteRenderder)
            return _thisSpriteRenderder.sprite;
        return null;
    }

    #region Processing
    /// <summary>
    /// Leaving x beyond ±12 or falling below y -7.3 ends the flight; there is no upper y bound.
    /// </summary>
    private void Update()
    {
        // Destroy if fly out of range
        if (CURRENT_POS.x > 12f || CURRENT_POS.y < -7.3f || CURRENT_POS.x < -12f)
        {
            Destroy();
        }

        // If has physics, a arrow will rotate follow its velocity
        if (_thisRigi.bodyType == RigidbodyType2D.Dynamic)
        {
            if (bAllowRotation && eKindOfArrow != TheEnumManager.KIND_OF_ARROW.fireball)
            {
                vVelocity = _thisRigi.velocity;
                // The -90 turns the transform's up axis along the flight. A velocity of (0,5)
                // gives atan2 90°, so z = 0; a velocity of (5,0) gives z = -90.
                vEuler.z = Mathf.Atan2(vVelocity.y, vVelocity.x) * Mathf.Rad2Deg - 90f;
                _thisTran.eulerAngles = vEuler;
            }
        }
        else
        {
            // When paused, the curve does not advance, so progress is not added while time is
            // frozen.
            if(Time.timeScale == 0)
                return;

            fTimeBezier += Time.deltaTime * fSpeedBezier;
            vCurrenPos = _thisBezierPath.GetBezier(vBeginPos, vTargetPos, fBezierHigh, fTimeBezier);

            // The rotation is computed before the position is set, so the arrow faces from its old
            // point toward the new one.
            if (eKindOfArrow != TheEnumManager.KIND_OF_ARROW.fireball)
                _thisTran.rotation = GetRotaion(_thisTran, vCurrenPos);

            _thisTran.position = vCurrenPos;
        }
    }

    /// <summary>
    /// After a body hit, bCanCauseDamage is false, so later contacts from the same flight are
    /// ignored. Objects without TheCollider are ignored too.
    /// </summary>
    private void ProcessPhysic(GameObject _hit)
    {
        if (!bCanCauseDamage)
            return;

        _hitCollider = _hit.GetComponent<TheCollider>();
        if (_hitCollider == null)
        {
            return;
        }

        // A fireball destroys a plain arrow it meets, then explodes, and scores if that arrow was
        // the main character's. Another fireball is ignored. Any other collider makes it explode.
        // This branch always returns.
        if (eKindOfArrow == TheEnumManager.KIND_OF_ARROW.fireball)
        {
            if (_hitCollider.eCollider == TheEnumManager.COLLIDER.is_weapon)
            {
                _hitArrow = _hit.GetComponent<Arrow>();
                if (_hitArrow.eKindOfArrow == TheEnumManager.KIND_OF_ARROW.arrow)
                {
                    // if the hit arrow is from main character
                    if(_hitArrow._CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character)
                        MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.hit_weapon);

                    _hitArrow.Destroy();
                    Explosion();
                }
                    
            }
            else
                Explosion();

            return;
        }

        if(eKindOfArrow == TheEnumManager.KIND_OF_ARROW.arrow)
        {
            switch (_hitCollider.eCollider)
            {
                case TheEnumManager.COLLIDER.is_weapon:
                    // Arrows from the same owner pass through each other. Otherwise both turn
                    // physical and have their velocity reversed fully (factor 1). Only a
                    // main-character arrow hitting a non-character arrow scores.
                    _hitArrow = _hit.GetComponent<Arrow>();
                    
                    // Check if target is its owner 
                    if (_hitArrow._CharacterOwner == _CharacterOwner)
                        break;

                    #region Physic
                    if (eKindOfArrow != TheEnumManager.KIND_OF_ARROW.fireball)
                    {
                        SetPhysicArrow(true);
                        AddAntiForce(1f);
                    }
                    if(_hitArrow.eKindOfArrow != TheEnumManager.KIND_OF_ARROW.fireball)
                    {
                        _hitArrow.SetPhysicArrow(true);
                        _hitArrow.AddAntiForce(1f);
                    }
                    #endregion

                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_weapon_hit_weapon);

                    if (_CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character && _hitArrow._CharacterOwner.DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.character)
                        MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.hit_weapon);
                    break;
                case TheEnumManager.COLLIDER.is_enemy_ground:
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_hit_enemy_ground);
                    #region Physic
                    SetPhysicArrow(true);
                    AddAntiForce(0.2f);
                    #endregion

                    // Rotation is frozen so the bounced arrow keeps its angle instead of spinning
                    // along its new velocity.
                    bAllowRotation = false;
                    break;
                case TheEnumManager.COLLIDER.is_player_shield:
                    // if not its owner neither main character can be hit alone
                    if (_CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character && (_CharacterOwner != Character.Instance || !bCanBeHitMysefl))
                        break;

                    #region Physic
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_weapon_hit_ground);
                    SetPhysicArrow(true);
                    // Knocks the arrow backward along its own up axis with a random impulse of 10
                    // to 20.
                    AddForce(-transform.up * Random.Range(10f, 20f));
                    #endregion

                    break;

                case TheEnumManager.COLLIDER.is_ground:
                    Destroy();
                    break;
                case TheEnumManager.COLLIDER.is_body:
                    // Cleared first, so the hat and shield deflections below also end damage for
                    // this flight.
                    bCanCauseDamage = false;

                    _hitBodyCompoment = _hit.GetComponent<BodyComponent>();
                    // A head with a hat, or a non-head part whose owner has a shield, deflects the
                    // arrow and posts an event instead of wounding. A head without a hat skips the
                    // shield check and falls through to the wound.
                    if (_hitBodyCompoment.IsHead)
                    {
                        if (_hitBodyCompoment.m_CharacterOwer.HAT != null)
                        {
                            #region Physic
                            SetPhysicArrow(true);
                            AddAntiForce(0.2f);
                            #endregion
                            bAllowRotation = false;

                            TheEventManager.PostEnemy_OnWeaponHitHat(_hitBodyCompoment.m_CharacterOwer, this);
                            break;
                        }
                    }
                    else if (_hitBodyCompoment.m_CharacterOwer.SHIELD != null)
                    {
                        #region Physic
                        SetPhysicArrow(true);
                        AddAntiForce(0.2f);
                        #endregion
                        
                        bAllowRotation = false;

                        TheEventManager.PostEnemy_OnWeaponHitShield(_hitBodyCompoment.m_CharacterOwer, this);
                        break;
                    }

                    // The stuck-arrow effect copies this arrow's pose and sprite, is parented to
                    // the hit part so it follows it, and is drawn at order -20.
                    objEffectDetail = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.arrow_detail).GetObject();
                    objEffectDetail.transform.position = transform.position;
                    objEffectDetail.transform.localScale = transform.localScale;
                    objEffectDetail.transform.eulerAngles = transform.eulerAngles;
                    objEffectDetail.transform.SetParent(_hit.transform);
                    objEffectDetail.GetComponent<ArrowDetail>().SetSprite(GetSprite());
                    objEffectDetail.GetComponent<ArrowDetail>().SetOrderLayer(-20);
                    objEffectDetail.SetActive(true);

                    // Blood Effects
                    objEffectBlood = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_blood).GetObject();
                    objEffectBlood.transform.SetParent(_hit.transform);
                    objEffectBlood.transform.localPosition = Vector3.zero;
                    objEffectBlood.SetActive(true);
                    // Blood Rotation
                    if (_hitBodyCompoment.m_CharacterOwer.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character)
                        vBloodAngle.y = -90f;
                    else
                        vBloodAngle.y = 90f;
                    objEffectBlood.transform.eulerAngles = vBloodAngle;

                    
                    // Hit events go only to living owners. A head hit counts as a headshot except
                    // on a boss; a boss head hit is reported as a body hit.
                    if (!_hitBodyCompoment.m_CharacterOwer.isDie)
                    {
                        if (_hitBodyCompoment.IsHead && !_hitBodyCompoment.m_CharacterOwer.IsBoss)
                            TheEventManager.PostEnemy_OnWeaponHitHeadshot(_hitBodyCompoment.m_CharacterOwer, this);
                        else
                            TheEventManager.PostEnemy_OnWeaponHitBody(_hitBodyCompoment.m_CharacterOwer, this);
                    }

                    Destroy();
                    break;
            }
        }

            
    }
    
    #endregion

    /// <summary>
    /// Both callbacks are needed because SetPhysicArrow switches the collider between trigger and
    /// solid.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D _other)
    {
        ProcessPhysic(_other.gameObject);
        
    }
    public void OnCollisionEnter2D(Collision2D _other)
    {
        ProcessPhysic(_other.gameObject);
    }

    /// <summary>
    /// Gives the z-rotation that points the up axis from _tran toward _target. A target directly to
    /// the right gives atan2 0°, so -90°.
    /// </summary>
    public Quaternion GetRotaion(Transform _tran, Vector3 _target)
    {
        _vPosRotation = _target - _tran.position;
        _fAngleRoration = Mathf.Atan2(_vPosRotation.y, _vPosRotation.x) * Mathf.Rad2Deg - 90;

        return Quaternion.AngleAxis(_fAngleRoration, Vector3.forward);
    }

    /// <summary>
    /// Also reached by name through Invoke. It requires _CharacterOwner, which Init sets.
    /// Main-character arrows and fireballs are parked at vHidingPos and deactivated so they can be
    /// fetched again; other arrows are destroyed outright.
    /// </summary>
    public void Destroy()
    {
        TheEventManager.PostEvent_OnDestroyArrow(this);
        if (_CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character || eKindOfArrow == TheEnumManager.KIND_OF_ARROW.fireball)
        {
            _thisTran.position = vHidingPos;
            _thisGameobject.SetActive(false);
        }
        else
            Destroy(_thisGameobject);
    }

    /// <summary>
    /// Empty here; the fireball branch of ProcessPhysic calls it, so subclasses supply the
    /// explosion.
    /// </summary>
    public virtual void Explosion()
    {
    }

    

    /// <summary>
    /// Run 0.05 s after enabling; OnDisable sets the time to 0, so a reused arrow's trail starts
    /// only after it has been placed.
    /// </summary>
    private void ShowTrail()
    {
        if(_thisTrailRenderder)
            _thisTrailRenderder.time = 0.4f;
    }

    /// <summary>
    /// True gives a solid dynamic body driven by forces. False gives a kinematic trigger that
    /// Update moves along the curve.
    /// </summary>
    public void SetPhysicArrow(bool _withPhysic)
    {
        if (_withPhysic)
        {
            _thisCollider2D.isTrigger = false;
            _thisRigi.bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            _thisCollider2D.isTrigger = true;
            _thisRigi.bodyType = RigidbodyType2D.Kinematic;
        }
    }
    
    #region FIREBALL - Explosion   
    /// <summary>
    /// Plain arrows that are still alive are slowed by a 0.2 reverse impulse on any fireball
    /// explosion.
    /// </summary>
    protected virtual void HandleFireballExplosion(Fireball _fireball)
    {
        if(!ALIVE)
            return;

        if (eKindOfArrow == TheEnumManager.KIND_OF_ARROW.arrow)
            AddAntiForce(0.2f);
    }
    #endregion

    #region ...
    /// <summary>
    /// Subscribes while active and unsubscribes in OnDisable; an override must call this base to
    /// keep the subscription and the trail timer.
    /// </summary>
    public virtual void OnEnable()
    {
        Invoke("ShowTrail", 0.05f);

        TheEventManager.OnFireballExplosion += HandleFireballExplosion;
    }

    private void OnDisable()
    {
        if(_thisTrailRenderder)
            _thisTrailRenderder.time = 0f;

        TheEventManager.OnFireballExplosion -= HandleFireballExplosion;
    }
    #endregion
}
