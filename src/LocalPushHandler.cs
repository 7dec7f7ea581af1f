/*
 * Lazily creates one shared Android handler on the first GetInstance call, then keeps returning
 * it.
 */
using UnityEngine;

public static class LocalPushHandler {
	
	private static AbstractLocalPushHandler _instance;

	public static AbstractLocalPushHandler GetInstance(){
		if (_instance == null) {
			_instance = new AndroidLocalPushHandler();
		}
		return _instance;
	}
	
}
