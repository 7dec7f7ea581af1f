/// <summary>
/// Base conflict rule: useRule accepts data whose key begins with the constructor's prefix, and
/// subclasses write the chosen value in saveResolvedValue and then call fireOnRuleApplied to notify
/// listeners.
/// </summary>
public class AbstractResolveConflictRule
{
    public delegate void RuleApplied();
    public event RuleApplied onRuleApplied;

    private string startsWith;

    public AbstractResolveConflictRule(string startsWith)
    {
        this.startsWith = startsWith;
    }

    public virtual bool useRule(ConflictData data)
    {
        return data.key.StartsWith(startsWith);
    }

    public virtual void saveResolvedValue(ConflictData data, AbstractSaveDataSystem system)
    {
    }

    protected void fireOnRuleApplied()
    {
        if (onRuleApplied != null)
            onRuleApplied();
    }
}
