/*
 * Shows the shield object while the entity holds a buff with id "Block" and hides it when that
 * buff is removed, ignoring all other buff ids. The handlers stay attached only while the
 * component is enabled.
 */
using UnityEngine;

public class DreekShield : MonoBehaviour
{
    [SerializeField] private GameObject shieldObject;
    private BuffController buffController;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void OnEnable()
    {
        buffController.OnBuffReceive += OnBuffReceive;
        buffController.OnBuffRemove += OnBuffRemove;
    }

    private void OnDisable()
    {
        buffController.OnBuffReceive -= OnBuffReceive;
        buffController.OnBuffRemove -= OnBuffRemove;
    }

    private void OnBuffReceive(BuffBase buff)
    {
        if (buff.Id != "Block") return;
        shieldObject.SetActive(true);
    }

    private void OnBuffRemove(BuffBase buff)
    {
        if (buff.Id != "Block") return;
        shieldObject.SetActive(false);
    }
}
