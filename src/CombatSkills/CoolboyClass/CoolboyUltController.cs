/*
 * Keeps one particle controller for the ultimate. A later copy restarts the existing controller
 * and destroys itself, so repeated casts keep the particles running until 5.25 seconds after the
 * latest cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoolboyUltController : MonoBehaviour
{
    public static CoolboyUltController Instance;

    [SerializeField] private ParticleSystem particles;

    private Coroutine activationRef;

    private void Awake()
    {
        if (Instance)
        {
            Instance.Activation();
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Detaches and moves to the world origin so the effect no longer follows the caster.
        transform.SetParent(null);
        transform.position = Vector3.zero;
    }

    void Start()
    {
        Activation();
    }

    public void Activation()
    {
        if(activationRef != null)
            StopCoroutine(activationRef);

        activationRef = StartCoroutine(ActivationRoutine());
    }

    IEnumerator ActivationRoutine()
    {
        particles.Play();

        yield return new WaitForSeconds(5.25f);
        particles.Stop();
    }
}
