/// <summary>
/// Resolves a float highscore conflict by keeping the larger value, but it writes through
/// setFloatIfHigher instead of setFloat.
/// </summary>
public class RuleHighscore : AbstractResolveConflictRule
{
    public RuleHighscore(string startsWith) : base(startsWith)
    {
    }

    public override void saveResolvedValue(ConflictData data, AbstractSaveDataSystem system)
    {
        float? newValue = (float?)data.newValue;
        float? oldValue = (float?)data.oldValue;

        if (!newValue.HasValue && !oldValue.HasValue)
        {
            //do nothing...
        }
        else if (!oldValue.HasValue && newValue.HasValue)
        {
            system.setFloatIfHigher(data.key, newValue.Value);
            fireOnRuleApplied();
        }
        else if (!newValue.HasValue && oldValue.HasValue)
        {
            system.setFloatIfHigher(data.key, oldValue.Value);
            fireOnRuleApplied();
        }
        else if (newValue.HasValue && oldValue.HasValue)
        {
            // Example: new 41.5 and old 38.2 pass 41.5 on, and when both values are null nothing
            // is written and no event fires.
            system.setFloatIfHigher(data.key, newValue.HasValue && oldValue.HasValue && newValue.Value > oldValue.Value ? newValue.Value : oldValue.Value);
            fireOnRuleApplied();
        }
    }
}
