/// <summary>
/// Resolves an integer conflict by keeping the larger count. If one side is missing, the other
/// value is written; if both are present, the maximum is written. Every write raises onRuleApplied.
/// Both values must unbox as int or null.
/// </summary>
public class RuleCount : AbstractResolveConflictRule
{
    public RuleCount(string startsWith) : base(startsWith)
    {
    }

    public override void saveResolvedValue(ConflictData data, AbstractSaveDataSystem system)
    {
        int? newValue = (int?)data.newValue;
        int? oldValue = (int?)data.oldValue;

        if (!newValue.HasValue && !oldValue.HasValue)
        {
            //do nothing...
        }
        else if (!oldValue.HasValue && newValue.HasValue)
        {
            system.setInt(data.key, newValue.Value);
            fireOnRuleApplied();
        }
        else if (!newValue.HasValue && oldValue.HasValue)
        {
            system.setInt(data.key, oldValue.Value);
            fireOnRuleApplied();
        }
        else if (newValue.HasValue && oldValue.HasValue)
        {
            // Example: new 7 and old 5 write 7, and new 3 and old 5 write 5; a tie writes the old
            // value, which is the same number.
            system.setInt(data.key, newValue.HasValue && oldValue.HasValue && newValue.Value > oldValue.Value ? newValue.Value : oldValue.Value);
            fireOnRuleApplied();
        }
    }
}
