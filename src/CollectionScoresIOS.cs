/*
 * Loads friends' all-time Game Center leaderboard scores for this board, ranks 1 to 30. reload
 * subscribes to the list-loaded event and starts the request; onListLoaded adds each returned
 * score and registers known players with friends.
 */
using UnityEngine;

public class CollectionScoresIOS : CollectionScores {

	public CollectionScoresIOS(CollectionFriends friends, string levelId) : base(friends, levelId) {

	}

	protected override void reload() {

		GameCenterManager.OnScoresListLoaded += onListLoaded;
		GameCenterManager.loadScore(id, 1, 30, GCBoardTimeSpan.ALL_TIME, GCCollectionType.FRIENDS);

	}

	private void onListLoaded(ISN_Result res) {

		// Unsubscribes first so each request triggers this handler once. doneReloading runs
		// whether or not the request succeeded.
		GameCenterManager.OnScoresListLoaded -= onListLoaded;
		GCScore gcScore;

		if(res.IsSucceeded) { 

			GCLeaderBoard leadBoard = GameCenterManager.GetLeaderBoard(id);

			for(int i=1; i <= 30; i++) {

				gcScore = leadBoard.GetScore(i, GCBoardTimeSpan.ALL_TIME, GCCollectionType.FRIENDS);
				if(gcScore == null) {continue;}

				add(gcScore.playerId, gcScore.GetLongScore());

				GameCenterPlayerTemplate player = GameCenterManager.GetPlayerById(gcScore.playerId);

				if(player != null) {
					friends.add(gcScore.playerId, player.displayName, player.avatar);
				}
				
			}

		}

		doneReloading();

	}

}
