using System.Collections.Generic;

/// <summary>
/// The game's rules for the synced keys, asked in this order.
/// </summary>
public class ResolveConflictRules
{
    private List<AbstractResolveConflictRule> _rules = new List<AbstractResolveConflictRule>();

    public ResolveConflictRules()
    {
        _rules.Add(new RuleHighscore("highscore_"));
        _rules.Add(new RuleCount("gifts_"));
        _rules.Add(new RuleTrueOverFalse("purchase_"));
        _rules.Add(new RuleTrueOverFalse("has_played_before"));
    }

    /// <summary>
    /// The first rule that takes the data, else null.
    /// </summary>
    public AbstractResolveConflictRule getRule(ConflictData data)
    {
        foreach (AbstractResolveConflictRule rule in _rules)
        {
            if (rule.useRule(data))
                return rule;
        }

        return null;
    }
}
