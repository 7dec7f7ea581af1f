using UnityEngine;

/// <summary>
/// Keeps the messages as its base does, and hands each change on to the device's notifications.
/// </summary>
public class AndroidLocalPushHandler : AbstractLocalPushHandler {

	public override void Create(LocalPushMessage message){
		base.Create (message);
		AndroidNotifications.Schedule (message.id, message.title, message.message, message.delayInSeconds);
	}
	public override void Delete(LocalPushMessage message){
		base.Delete (message);
		AndroidNotifications.Cancel (message.id);
	}
	public override void DeleteById(int id){
		base.DeleteById (id);
		AndroidNotifications.Cancel (id);
	}
	public override void DeleteAll(){
		base.DeleteAll ();
		AndroidNotifications.CancelAll ();
	}

}
