/*
 * Destroys this object once its particle system's configured duration has elapsed after Start.
 */
using UnityEngine;

/// <summary>
/// パーティクルエフェクトオブジェクト破棄
/// </summary>
public class DestroyParticles : MonoBehaviour
{
    private void Start()
    {
        Destroy(gameObject, GetComponent<ParticleSystem>().main.duration);
    }
}
