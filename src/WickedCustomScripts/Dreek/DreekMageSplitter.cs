/*
 * A skill that forwards to one of three variants according to the current deity of a DreekBuffNana
 * buff. Until the owner's BuffController delivers that buff, TrySkill fails. Once the buff
 * arrives, the splitter stops listening for buffs and plays a per-deity transition skill on every
 * deity change. Start plays one transition based on the spawn position.
 */
using UnityEngine;

namespace WickedCustomScripts;

public class DreekMageSplitter : BaseSkill
{
    [SerializeField] private BaseSkill blankSkill;
    [SerializeField] private BaseSkill redSkill;
    [SerializeField] private BaseSkill blueSkill;
    [SerializeField] private BaseSkill changeBlankSkill;
    [SerializeField] private BaseSkill changeRedSkill;
    [SerializeField] private BaseSkill changeBlueSkill;

    private BuffController buffController;
    private DreekArenaBuffNanaAux dreekBuff;
    
    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;
        // With no buff yet, it reports failure with zero cooldown; an unknown deity also fails.
        if (dreekBuff == null)
            return false;

        return dreekBuff.CurrentDeity switch
        {
            0 => blankSkill.TrySkill(out cooldown),
            1 => redSkill.TrySkill(out cooldown),
            2 => blueSkill.TrySkill(out cooldown),
            _ => false
        };
    }
    
    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        buffController.OnBuffReceive += OnBuffReceive;
    }

    protected override void Start()
    {
        base.Start();
        // Within 3 units of (0, 0.1) counts as the centre and plays the blank transition.
        // Otherwise the left side (x < 0) gets red and the right side gets blue.
        if (Vector2.Distance(transform.position, new Vector2(0, 0.1f)) <= 3)
        {
            OnDeityChange(0);
            return;
        }
        
        OnDeityChange(transform.position.x < 0 ? 1 : 2);
    }

    private void OnBuffReceive(BuffBase buffBase)
    {
        if (buffBase.Id != "DreekBuffNana")
            return;
        
        // Unsubscribing after the first match means later DreekBuffNana applications do not
        // rebind.
        buffController.OnBuffReceive -= OnBuffReceive;

        dreekBuff = buffBase as DreekArenaBuffNanaAux;
        dreekBuff.OnDeityChange += OnDeityChange;
    }

    private void OnDeityChange(int newDeity)
    {
        switch (newDeity)
        {
            case 0:
                // Transition skills are optional, so an unset one is skipped.
                changeBlankSkill?.TrySkill(out _);
                break;
            
            case 1:
                changeRedSkill?.TrySkill(out _);
                break;
            
            case 2:
                changeBlueSkill?.TrySkill(out _);
                break;
        }
    }
}
