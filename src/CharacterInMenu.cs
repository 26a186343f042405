using UnityEngine;

/// <summary>
/// The character shown in the menu, dressed in the player's items.
/// </summary>
public class CharacterInMenu : MonoBehaviour
{
    [SerializeField] CharacterOutfit m_CharacterOutfit;

    private void Start()
    {
        m_CharacterOutfit.Init();
    }

    public void Active(bool _active)
    {
        gameObject.SetActive(_active);
    }

    void HandleChangeOutfit()
    {
        m_CharacterOutfit.Init();
    }

    private void OnEnable()
    {
        TheEventManager.OnChangeOutfit += HandleChangeOutfit;
    }

    private void OnDisable()
    {
        TheEventManager.OnChangeOutfit -= HandleChangeOutfit;
    }
}
