/*
 * Tracks a touch through mouse button 0: it resets and accumulates touch time, follows the pointer
 * in world space, and on release posts the shot event. Direction and force are then read from the
 * last pointer position relative to the character's attack point.
 */
using UnityEngine;

/// <summary>
/// Reads the player's touch (mouse button 0) in world space and posts OnPlayerShot on release.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public bool isTouching;
    public Vector2 vInputUp;
    public float fTouchingTime;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
            fTouchingTime = 0f;

        // This also holds on the press frame, so timing begins with that frame's delta.
        if (Input.GetMouseButton(0))
        {
            isTouching = true;
            vInputUp = GetTouchPosition();
            fTouchingTime += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isTouching = false;
            // Updated before posting so handlers read the release point and, since the reset comes
            // after, the full touch time.
            vInputUp = GetTouchPosition();
            TheEventManager.PostGameEvent_OnPLayerShot();
            fTouchingTime = 0f;
        }
    }

    private Vector2 GetTouchPosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public Vector2 GetShottingDirection()
    {
        return (vInputUp - (Vector2)Character.Instance.m_tranAttackPoint.position).normalized;
    }

    public float GetShottingForece()
    {
        float _distance = Vector2.Distance(Character.Instance.m_tranAttackPoint.position, vInputUp);
        // For example a distance of 4 gives 12; 1 gives 3, raised to 5; 10 gives 30, capped at 20.
        return Mathf.Clamp(_distance * 3f, 5f, 20f);
    }
}
