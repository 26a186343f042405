using UnityEngine;

/// <summary>
/// Quadratic bezier from begin to target whose control point stands high above their midpoint.
/// </summary>
public class Bezier
{
    public Vector2 GetBezier(Vector2 _begin, Vector2 _target, float _high, float _t)
    {
        Vector2 _control = (_begin + _target) / 2f + new Vector2(0f, _high);
        float _u = 1f - _t;
        return _u * _u * _begin + 2f * _u * _t * _control + _t * _t * _target;
    }
}
