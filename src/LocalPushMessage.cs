/// <summary>
/// Data for one local push; its id is the handler's dictionary key.
/// </summary>
public class LocalPushMessage {
	
	public string message;
	public string title;
	public int delayInSeconds;
	public string image;
	public int id;
	
}
