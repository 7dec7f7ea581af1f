/*
 * Base save-data store whose typed getters and setters do nothing unless a subclass overrides
 * them. resolveConflict passes each conflict to the rule that the shared ResolveConflictRules
 * returns, and that rule writes back through these setters.
 */
using UnityEngine;

public class AbstractSaveDataSystem
{
    protected ResolveConflictRules rules;

    public AbstractSaveDataSystem(ResolveConflictRules rules)
    {
        this.rules = rules;
    }

    protected void resolveConflict(ConflictData data)
    {
        AbstractResolveConflictRule rule = rules.getRule(data);

        // With a null rule the conflict stays unresolved and nothing is written.
        if (rule != null)
            rule.saveResolvedValue(data, this);
    }

    public virtual void setBoolean(string id, bool val)
    {
    }

    public virtual bool getBoolean(string id)
    {
        return false;
    }
    public virtual void setFloatIfLower(string id, float value)
    {
    }

    public virtual void setFloatIfHigher(string id, float value)
    {
    }

    public virtual void setFloat(string id, float value)
    {
    }

    public virtual float getFloat(string id)
    {
        // Returns -1 unless overridden, and getInt does the same.
        return -1;
    }

    public virtual void setIntIfLower(string id, int value)
    {
    }

    public virtual void setIntIfHigher(string id, int value)
    {
    }

    public virtual void setInt(string id, int value)
    {
    }

    public virtual int getInt(string id)
    {
        return -1;
    }
}
