/*
 * Every half second after being enabled, this checks whether its particle system or any child
 * system still has live particles. Once none are left, it deactivates or destroys the whole game
 * object and stops checking.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Particle system self destructor script used in self destructing prefab particle effects.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    /// <summary>
    /// When true, a finished effect is only deactivated, and enabling it again restarts the check
    /// through OnEnable.
    /// </summary>
    public bool OnlyDeactivate;

    private void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    private IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!this.GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    Destroy(this.gameObject);
                break;
            }
        }
    }
}
