using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friends met on the leaderboards, by id.
/// </summary>
public class CollectionFriends {

	public Dictionary<string, FriendProfile> profiles = new Dictionary<string, FriendProfile>();

	/// <summary>
	/// A friend already known keeps the profile made first.
	/// </summary>
	public void add(string id, string name, Texture2D avatar) {

		if(profiles.ContainsKey(id)) {return;}

		profiles.Add(id, new FriendProfile(id, name, avatar, 0));

	}

}
