/*
 * Marks one collider of a character as head or body part and links it to its owner, so an arrow
 * reads IsHead and m_CharacterOwer on a hit. While enabled it listens for character deaths. When
 * its own owner dies, it turns the collider solid and throws the head with a random impulse.
 */
using UnityEngine;

public class BodyComponent : MonoBehaviour {
    public CharacterBase m_CharacterOwer;
    public bool IsHead;

    public Transform _thisTran;
    private Collider2D _thisCollier2D;
    private Rigidbody2D _thisRigi2D;

    private void Awake()
    {
        _thisTran = transform;
        _thisCollier2D = GetComponent<Collider2D>();
        _thisRigi2D = GetComponent<Rigidbody2D>();
    }

    public void SetTrigger(bool _trigger)
    {
        if(_thisCollier2D)
            _thisCollier2D.isTrigger = _trigger;
    }

    // When Character is Die, The head will be throw out by a physic
    private void HandleCharacterDie(CharacterBase _character)
    {
        if (_character != m_CharacterOwer)
            return;
        SetTrigger(false);
        if (!IsHead)
            return;

        // The main character's head flies up-left along (-1,1) and others up-right along (1,1).
        // The magnitude is 15–30 times √2, about 21 to 42.
        if (m_CharacterOwer.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.character)
            _thisRigi2D.AddForce(new Vector2(-1f, 1f) * Random.Range(15f, 30f), ForceMode2D.Impulse);
        else
            _thisRigi2D.AddForce(Vector2.one * Random.Range(15f, 30f), ForceMode2D.Impulse);
    }	

    private void OnEnable()
    {
        TheEventManager.OnCharacterDie += HandleCharacterDie;
    }

    private void OnDisable()
    {
        TheEventManager.OnCharacterDie -= HandleCharacterDie;
    }
}
