/*
 * Matches keys by prefix but writes nothing, so stored values stay unchanged.
 */
using UnityEngine;

public class RuleIgnore : AbstractResolveConflictRule
{
    public RuleIgnore(string startsWith) : base(startsWith)
    {
    }

    public override void saveResolvedValue(ConflictData data, AbstractSaveDataSystem system)
    {
        //do nothing... ignore it.
    }
}
