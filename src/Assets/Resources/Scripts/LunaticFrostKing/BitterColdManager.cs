/*
 * Exposes the scene's snow manager through a static instance so other scripts can raise the snow
 * particle emission to 250 per second.
 */
using UnityEngine;

public class BitterColdManager : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem snow;
    public static BitterColdManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    [ContextMenu("EternalEntropy")]
    public void EternalEntropy()
    {
        ParticleSystem.EmissionModule emission = snow.emission;
        emission.rateOverTime = 250f;
    }
}
