using UnityEngine;
using System;

/// <summary>
/// Gives access to the instance of whichever shop implementation is active on this device.
/// </summary>
public class Shop
{
    private static ShopAbstract _instance;

	public static ShopAbstract getInstance()
    {
        if (_instance == null)
        {
            // Device models starting with "Amazon" get the Amazon store; every other device gets
            // the Android one. The choice is made once and cached.
            if (SystemInfo.deviceModel.StartsWith("Amazon"))
            {
                _instance = new ShopAmazon();
            }
            else
            {
                _instance = new ShopAndroid();
            }
        }

        return _instance;
    }
}
