using UnityEngine;

/// <summary>
///     Provides a targeter that hits once and ignores targets that have a given buff.
/// </summary>
public class IgnoreBuffTargeterInjector : ProjectileTargeterInjector
{
    /// <summary>
    /// The placeholder id has to be set on each prefab. Each GetTargeter call builds a new
    /// single-use targeter.
    /// </summary>
    [SerializeField] private string ignoreBuffId = "Change me";
    [SerializeField] private TargetType targetType;


    public override ProjectileTargeter GetTargeter()
    {
        return new IgnoreBuffTargeter
        {
            IgnoreBuffId = ignoreBuffId,
            TargetType = targetType
        };
    }
}
