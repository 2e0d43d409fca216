/*
 * While enabled, fires the configured shoot effect at the position of each target announced by
 * MedusaPetrifyManager's static petrify event.
 */
using UnityEngine;

public class CastOnPetrify : MonoBehaviour
{
    [SerializeField] private SmartShootEffect shootEffect;

    private void OnEnable() => MedusaPetrifyManager.OnPetrifyTarget += Cast;
    private void OnDisable() => MedusaPetrifyManager.OnPetrifyTarget -= Cast;

    private void Cast(Health targetHealth) => shootEffect.ActivateDirect(targetHealth.transform.position, Vector3.zero);
}
