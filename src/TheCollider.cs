/*
 * Tags a GameObject with a COLLIDER enum value for other code to read.
 */
using UnityEngine;

public class TheCollider : MonoBehaviour
{
    public TheEnumManager.COLLIDER eCollider;
}
