using System.Collections.Generic;

/// <summary>
/// Friends' scores on one level's leaderboard. A subclass loads them from its platform in reload
/// and calls doneReloading when the answer is in.
/// </summary>
public class CollectionScores {

	public delegate void Reloaded();
	public event Reloaded onReloaded;

	public Dictionary<string, long> scores = new Dictionary<string, long>();

	protected string id;
	protected CollectionFriends friends;

	public CollectionScores(CollectionFriends friends, string levelId) {

		this.friends = friends;
		id = levelId;

	}

	public void load() {

		reload();

	}

	/// <summary>
	/// Nothing to load here, so whoever waits is released at once.
	/// </summary>
	protected virtual void reload() {

		doneReloading();

	}

	protected void add(string playerId, long score) {

		scores[playerId] = score;

	}

	protected void doneReloading() {

		if(onReloaded != null) {
			onReloaded();
		}

	}

}
