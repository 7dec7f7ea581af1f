using UnityEngine;

/// <summary>
/// Gives the one progression manager of this run, picked by platform and device as Shop picks the
/// store.
/// </summary>
public class ProgressionManager
{
    private static ProgressionManagerAbstract _instance;

    public static ProgressionManagerAbstract getInstance()
    {
        if (_instance == null)
        {
            if (Application.isEditor)
            {
                _instance = new ProgressionManagerEditor();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _instance = new ProgressionManagerIOS();
            }
            else if (SystemInfo.deviceModel.StartsWith("Amazon"))
            {
                _instance = new ProgressionManagerAmazon();
            }
            else
            {
                _instance = new ProgressionManagerAndroid();
            }
        }

        return _instance;
    }
}
