/*
 * Syncs a chosen set of save values with the Whispersync cloud through a single string entry named
 * data. The constructor waits for ProgressionManager authentication, then subscribes to the
 * Whispersync events and starts a synchronize. When a synchronize finishes, each key in the cloud
 * string goes to resolveConflict together with the local value. The local state is uploaded only
 * when it differs from what was last sent.
 */
using UnityEngine;
using System.Collections;

public class SaveDataSystemAmazon : SaveDataSystemSelectiveSync
{
    float _lastSyncCheckTime;

	AGSGameDataMap _gameData;
	AGSSyncableString 	_syncableString;

    public SaveDataSystemAmazon() 
	{
        if (ProgressionManager.getInstance().authenticated()) {
            progressionManagerReady();
        } else {
            ProgressionManager.getInstance().onUserAuthenticated += progressionManagerReady;
        }
    }

    void progressionManagerReady()
    {
        // Unsubscribing first stops a later authentication event from registering the Whispersync
        // handlers a second time.
        ProgressionManager.getInstance().onUserAuthenticated -= progressionManagerReady;

        AGSWhispersyncClient.OnNewCloudDataEvent += onNewCloudData;
		AGSWhispersyncClient.OnDataUploadedToCloudEvent += onDataUploadedToCloud;
		AGSWhispersyncClient.OnThrottledEvent += onThrottled;
		AGSWhispersyncClient.OnDiskWriteCompleteEvent += onDiskWriteComplete;
		AGSWhispersyncClient.OnFirstSynchronizeEvent += onFirstSynchronize;
		AGSWhispersyncClient.OnAlreadySynchronizedEvent += onAlreadySynchronized;
		AGSWhispersyncClient.OnSyncFailedEvent += onSyncFailed;
		AGSWhispersyncClient.Synchronize ();
    }

    public void syncIfChanged()
	{
		// Both fields stay null until a synchronize callback has fetched the game data, so earlier
		// calls do nothing.
		if(_gameData != null && _syncableString != null) {
			setSyncDataToLocalState();
			string localData = sync.getSerialized();
			// Comparing against the text last sent avoids uploading unchanged data again.
			if (_lastSyncData != localData) {
				_lastSyncData = localData;
				_syncableString.Set(localData);
			}
		}
	}

	string _lastSyncData = string.Empty;

	void onNewCloudData()
    {
        string data = _syncableString.GetValue();
		if (data != null && data != string.Empty)
        {
			HastableSerializeAble ht = new HastableSerializeAble();
			// --- CLOUD STUFF PASSED TO SAVE DATA SYSTEM
			ht.setSerialized(data);
			// Each cloud key is paired with the local value read as the same type through
			// getLocalValue. After the loop, the merged state is sent back if it now differs.
			ICollection keys = ht.data.Keys;
			object value = null;
			foreach(string key in keys) {
				value = ht.get(key);
				resolveConflict(new ConflictData(key, getLocalValue(key, value), value));
			}

			// --- SYNC
			// This happens when a device in the same amazon sync domain enters a different value for a sync value.
			// Another device picks up the change.
			syncIfChanged();
		}
    }

    void onDataUploadedToCloud()
    {
    }
    
    void onThrottled()
    {
    }
    
    void onDiskWriteComplete() 
	{
    }
    
    void onFirstSynchronize()
    {
        AGSWhispersyncClient.OnFirstSynchronizeEvent -= onFirstSynchronize;

        _gameData = AGSWhispersyncClient.GetGameData();
        if(_gameData != null) {
			_syncableString = _gameData.GetLatestString("data");

			// --- CLOUD STUFF PASSED TO SAVE DATA SYSTEM
			string data = _syncableString.GetValue();
			if (data != null && data != string.Empty) {
				HastableSerializeAble ht = new HastableSerializeAble();
				ht.setSerialized(data);
				// The local snapshot is taken before conflicts are resolved. If resolving changes
				// local values, the syncIfChanged below sees a difference and uploads.
				setSyncDataToLocalState();
				_lastSyncData = sync.getSerialized();

				ICollection keys = ht.data.Keys;
				object value = null;
				foreach(string key in keys) {
					value = ht.get(key);
					resolveConflict(new ConflictData(key, getLocalValue(key, value), value));
				}
			}
		}

		// --- SYNC
		syncIfChanged();
		// The forced reload runs syncIfChanged again and restarts the 20 second window.
		// fireOnReady follows even when no game data was returned.
		reload(true);
		fireOnReady();
    }

    void onAlreadySynchronized()
    {
        AGSWhispersyncClient.OnAlreadySynchronizedEvent -= onAlreadySynchronized;

        _gameData = AGSWhispersyncClient.GetGameData();
		if(_gameData != null) {
			_syncableString = _gameData.GetLatestString("data");

			// --- CLOUD STUFF PASSED TO SAVE DATA SYSTEM
			string data = _syncableString.GetValue();
			if (data != null && data != string.Empty) {
				HastableSerializeAble ht = new HastableSerializeAble();
				ht.setSerialized(data);
				setSyncDataToLocalState();
				_lastSyncData = sync.getSerialized();

				ICollection keys = ht.data.Keys;
				object value = null;
				foreach(string key in keys) {
					value = ht.get(key);
					resolveConflict(new ConflictData(key, getLocalValue(key, value), value));
				}
			}
		}

		// --- SYNC
		syncIfChanged();
		reload(true);
		fireOnReady();
	}
    
    void onSyncFailed()
    {
		// A failed sync still forces a reload and fires ready, so listeners are not left waiting
		// for a synchronize.
		reload(true);
		fireOnReady();
    }

    void reload(bool force = false)
    {
        float time = Time.time;
        // A check runs once more than 20 seconds of Time.time have passed since the last one, or
        // whenever it is forced.
        float lastTime = time - _lastSyncCheckTime;
        if (lastTime > 20f || force)
        {
            _lastSyncCheckTime = time;
            syncIfChanged();
        }
    }

    override public void setBoolean (string id, bool value)
	{
		base.setBoolean (id, value);
		reload (false);
	}

	override public void setFloat (string id, float value)
	{
		base.setFloat (id, value);
		reload (false);
	}

	override public void setInt (string id, int value)
	{
		base.setInt (id, value);
		reload (false);
	}
}
