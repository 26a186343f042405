using UnityEngine;

/// <summary>
/// Plays a character's animations by name on its Animator.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public class UnitAnimation
    {
        private Animator _animator;
        private string _name;

        public UnitAnimation(Animator _animator, string _name)
        {
            this._animator = _animator;
            this._name = _name;
        }

        public void Play()
        {
            _animator.Play(_name);
        }
    }

    public Animator m_Animator;

    public UnitAnimation GetAnimation(string _name)
    {
        return new UnitAnimation(m_Animator, _name);
    }

    public void Active(bool _active)
    {
        m_Animator.enabled = _active;
    }
}
