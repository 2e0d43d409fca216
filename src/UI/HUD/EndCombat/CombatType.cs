// Compared with the value of CombatManager.GetCombatNodeType().
public enum CombatType
{
    Boss = 2
}
