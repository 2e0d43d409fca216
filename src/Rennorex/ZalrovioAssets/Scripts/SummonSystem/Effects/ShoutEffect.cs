/*
 * Debug effect that only writes to the console. In time mode each activation prints the seconds
 * since the previous one, or since Awake for the first, and then resets the timestamp. Otherwise
 * it prints the owner's name or a missing-owner message, and attribute loading can log too.
 */
using UnityEngine;

public class ShoutEffect : EffectBase
{

    [SerializeField] private bool printLoading;
    [SerializeField] private bool timeMode;
    float timestampSave;

    private void Awake()
    {
        timestampSave = Time.time;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (timeMode)
        {
            print(Time.time - timestampSave);
            timestampSave = Time.time;
            return;
        }
        if (!owner)
        {
            print("OWNER IS KILL!");
        }
        else
        {
            print("OWNER IS " + owner.gameObject.name);
        }
        print("AAAAAAAAAAAAAAAAAAAAA");
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        if (printLoading)
        {
            print("LOADING");
        }
    }
}
