/// <summary>
/// Resolves boolean conflicts so that true wins: only a new true over an old false is written and
/// announced. Both values must be non-null bools.
/// </summary>
public class RuleTrueOverFalse : AbstractResolveConflictRule
{
    public RuleTrueOverFalse(string startsWith) : base(startsWith)
    {
    }

    public override void saveResolvedValue(ConflictData data, AbstractSaveDataSystem system)
    {
        bool newValue = (bool)data.newValue;
        bool oldValue = (bool)data.oldValue;

        if (newValue && !oldValue)
        {
            system.setBoolean(data.key, true);
            fireOnRuleApplied();
        }
    }
}
