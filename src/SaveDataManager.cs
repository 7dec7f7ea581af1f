using UnityEngine;

/// <summary>
/// Owns the save system: Whispersync on Amazon devices, local storage everywhere else. onSync is
/// raised each time the system reports it is ready.
/// </summary>
public class SaveDataManager
{
    public delegate void Sync();
    public event Sync onSync;

    public SaveDataSystemDekstop system;

    private static SaveDataManager _instance;

    public static SaveDataManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new SaveDataManager();
        }

        return _instance;
    }

    public void init()
    {
        if (SystemInfo.deviceModel.StartsWith("Amazon"))
        {
            system = new SaveDataSystemAmazon();
        }
        else
        {
            system = new SaveDataSystemDekstop(true);
        }

        system.onReady += fireOnSync;
        Debug.Log("SaveDataManager::init(): " + system.GetType().Name);
    }

    public bool getBoolean(string id)
    {
        return system.getBoolean(id);
    }

    private void fireOnSync()
    {
        if (onSync != null)
            onSync();
    }
}
