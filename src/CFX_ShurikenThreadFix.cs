/*
 * Each time this is enabled, it turns off emission on every particle system in the object and its
 * children. It then waits one frame, turns emission back on and restarts each system together with
 * its children.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        // The systems are fetched again on every enable, so WaitFrame restarts exactly the set
        // that was muted here.
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            system.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (ParticleSystem system in systems)
        {
            system.enableEmission = true;
            system.Play(true);
        }
    }
}
