/*
 * Holds local push messages in memory, keyed by id, in one dictionary that all virtual members
 * share and subclasses can extend.
 */
using UnityEngine;
using System.Collections.Generic;

public class AbstractLocalPushHandler {
	
	protected Dictionary<int, LocalPushMessage> messages = new Dictionary<int, LocalPushMessage> ();
	
	public virtual void Create(LocalPushMessage message){
		// Dictionary.Add throws if the id is already stored.
		messages.Add (message.id,message);
	}
	public virtual void Delete(LocalPushMessage message){
		messages.Remove (message.id);
	}
	public virtual void DeleteById(int id){
		messages.Remove (id);
	}
	public virtual void DeleteAll(){
		messages.Clear ();
	}
	public virtual Dictionary<int, LocalPushMessage> GetPushMessages(){
		return messages;
	}
	public virtual LocalPushMessage GetPushMessageFromId(int id){
		// Throws KeyNotFoundException for an unknown id.
		return messages [id];
	}
	public virtual void OnNotificationIdLoaded(int notificationId){
		
	}
	
}
