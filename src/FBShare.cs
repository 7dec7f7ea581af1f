/*
 * Opens the Facebook feed dialog in the browser, passing each share field as a URL-escaped query
 * parameter, with appId inserted as given.
 */
using UnityEngine;

public class FBShare
{
	public static void share (string link, string pictureLink, string name, string caption, string description, string redirectUri, string appId)
	{
		Application.OpenURL("http://www.facebook.com/dialog/feed?app_id=" + appId + "&link=" + WWW.EscapeURL (link) + "&picture=" + WWW.EscapeURL (pictureLink) + "&name=" + WWW.EscapeURL (name) + "&caption=" + WWW.EscapeURL (caption) + "&description=" + WWW.EscapeURL (description) + "&redirect_uri=" + WWW.EscapeURL (redirectUri));	
	}
}
