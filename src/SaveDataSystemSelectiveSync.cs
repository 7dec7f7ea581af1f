using System.Collections;
using UnityEngine;

// This definition allows us to only sync specific values. What gets selected to sync is a subset of a whole save system that is intended for a single player, not cloud sync.
// Cloud syncing all values is too much to send and may reach a storage cap on the cloud service.
public class SaveDataSystemSelectiveSync : SaveDataSystemDekstop
{
    #region SaveValue
    public const string FLOAT = "FLOAT";
	public const string INT = "INT";
	public const string BOOL = "BOOL";
    #endregion

    protected HastableSerializeAble sync = new HastableSerializeAble();
    private Hashtable _syncIds = new Hashtable();

    /// <summary>
    /// Registering a key twice throws because Hashtable.Add rejects duplicates.
    /// </summary>
    public SaveDataSystemSelectiveSync()
        :base(false)
    {
        addSyncValue("highscore_level_1", SaveDataSystemSelectiveSync.FLOAT);
        addSyncValue("highscore_level_2", SaveDataSystemSelectiveSync.FLOAT);

        addSyncValue("gifts_regular", SaveDataSystemSelectiveSync.INT);
        addSyncValue("gifts_golden", SaveDataSystemSelectiveSync.INT);
        addSyncValue("gifts_regular_used", SaveDataSystemSelectiveSync.INT);
        addSyncValue("gifts_golden_used", SaveDataSystemSelectiveSync.INT);

        addSyncValue("purchase_no_ads", SaveDataSystemSelectiveSync.BOOL);
        addSyncValue("has_played_before", SaveDataSystemSelectiveSync.BOOL);
    }

    protected void setSyncDataToLocalState()
    {
        ICollection keys = _syncIds.Keys;
        // value is not reset per key, so a key with an unknown type would reuse the previous key's
        // value.
        object value = null;
        string type = null;

        foreach (string key in keys) {
            type = _syncIds[key] as string;
            if(type == FLOAT) {
                value = getFloat(key);
            }else if(type == INT){
                value = getInt(key);
            }else if(type == BOOL){
                value = getBoolean(key);
            }

            if(value != null) {
                sync.set(key, value);
            }
        }
    }

    protected object getLocalValue(string key, object value)
    {
        // Type is inferred from the deserialized cloud value, so it must deserialize as float, int
        // or bool to be merged.
        if(value is float){
            return getFloat(key);
        }else if(value is int){
            return getInt(key);
        }else if(value is bool){
            return getBoolean(key);
        }
        return null;
    }

    public void addSyncValue(string id, string type)
    {
        _syncIds.Add(id, type);
    }
}
