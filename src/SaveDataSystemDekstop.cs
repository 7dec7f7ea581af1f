using UnityEngine;

/// <summary>
/// Keeps every value in PlayerPrefs, a bool as 0 or 1. With saveAtOnce each set writes storage at
/// once; otherwise the values reach storage at the engine's next save.
/// </summary>
public class SaveDataSystemDekstop : AbstractSaveDataSystem
{
    public delegate void Ready();
    public event Ready onReady;

    private bool _saveAtOnce;

    public SaveDataSystemDekstop(bool saveAtOnce)
        : base(new ResolveConflictRules())
    {
        _saveAtOnce = saveAtOnce;
    }

    protected void fireOnReady()
    {
        if (onReady != null)
            onReady();
    }

    public override void setBoolean(string id, bool val)
    {
        PlayerPrefs.SetInt(id, val ? 1 : 0);
        save();
    }

    public override bool getBoolean(string id)
    {
        return PlayerPrefs.GetInt(id) == 1;
    }

    /// <summary>
    /// The If-Lower and If-Higher setters write when the key is missing or the value beats the
    /// stored one.
    /// </summary>
    public override void setFloatIfLower(string id, float value)
    {
        if (!PlayerPrefs.HasKey(id) || value < getFloat(id))
            setFloat(id, value);
    }

    public override void setFloatIfHigher(string id, float value)
    {
        if (!PlayerPrefs.HasKey(id) || value > getFloat(id))
            setFloat(id, value);
    }

    public override void setFloat(string id, float value)
    {
        PlayerPrefs.SetFloat(id, value);
        save();
    }

    public override float getFloat(string id)
    {
        return PlayerPrefs.GetFloat(id);
    }

    public override void setIntIfLower(string id, int value)
    {
        if (!PlayerPrefs.HasKey(id) || value < getInt(id))
            setInt(id, value);
    }

    public override void setIntIfHigher(string id, int value)
    {
        if (!PlayerPrefs.HasKey(id) || value > getInt(id))
            setInt(id, value);
    }

    public override void setInt(string id, int value)
    {
        PlayerPrefs.SetInt(id, value);
        save();
    }

    public override int getInt(string id)
    {
        return PlayerPrefs.GetInt(id);
    }

    private void save()
    {
        if (_saveAtOnce)
            PlayerPrefs.Save();
    }
}
