/*
 * Loads a leaderboard limited to the local user and their friends, then fills the inherited rows
 * and names from that one result. Init configures it and Populate sends the request.
 * ReturnedFriends then writes either the top rows or a top-plus-window layout. GetFriendNames
 * names those rows from the local friends list, so no profile lookup is made. Callers poll the
 * inherited IsFilled and HasFailed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Linq;


public class script_friendsLeaderboard : script_leaderboard {

	/// <summary>
	/// Hides the base Init rather than overriding it, so it runs only when called through a
	/// script_friendsLeaderboard reference. Unlike the base, it leaves userRank as it was.
	/// </summary>
	public void Init(string name, TimeScope times, int lines) {
		scoresFilled = false;
		namesFilled = false;
		failed = false;
		
		id = name;
		userScope = UserScope.FriendsOnly;
		timeScope = times;
		numEntries = lines;
		retrieveScores = true;
		
		entries = new LeaderboardEntry[numEntries];
		for(int i = 0; i < numEntries; i++) {
			entries[i].rank = -1;
		}
	}


	public void Populate() {
		leaderboard = Social.CreateLeaderboard();
		leaderboard.id = id;
		leaderboard.userScope = userScope;
		leaderboard.timeScope = timeScope;
		
		leaderboard.SetUserFilter(GetFriendIDs());
		leaderboard.LoadScores(ReturnedFriends);
	}

	private string[] GetFriendIDs() {
		// Slot 0 holds the local user's own id, so their score comes back along with the friends'
		// scores.
		string[] retVal = new string[Social.localUser.friends.Length + 1];
		retVal[0] = Social.localUser.id;
		for(int i = 0; i < Social.localUser.friends.Length; i++) {
			retVal[i + 1] = Social.localUser.friends[i].id;
		}
		
		return(retVal);
	}
	
	private void ReturnedFriends(bool result) {
		if(!result) {
			failed = true;
			Debug.Log("Friends Leaderboard failed to load");
		}
		
		else if(leaderboard.scores.Length == 0) {
			Debug.Log("No friend entries");
			namesFilled = true;
			scoresFilled = true;
		}
		
		else {
			Debug.Log("Friends Leaderboard loaded. " + leaderboard.scores.Length + " scores retrieved");
			userRank = FindUserRank();
			Debug.Log("User is ranked " + userRank);
			totalRanks = leaderboard.scores.Length;
			
			if(!retrieveScores) {
				return;
			}
			
			// userRank is 1-based from FindUserRank and is -1 when the user has no score, so a
			// missing rank also takes the plain top list: with numEntries 5, ranks 1 to 4 and -1
			// land here.
			if(userRank < numEntries) {
				for(int i = 0; i < numEntries && i < leaderboard.scores.Length; i++) {
					entries[i].rank = i+1;
					entries[i].score = (int)leaderboard.scores[i].value;
					entries[i].scoreDisplay = leaderboard.scores[i].formattedValue;
					entries[i].userID = leaderboard.scores[i].userID;
				}
			}
			else {
				int[] ranks = GetRanksToDisplay(userRank);
				for(int i = 0; i < ranks.Length; i++) {
					entries[i].rank = ranks[i] + 1;
					entries[i].score = (int)leaderboard.scores[ranks[i]].value;
					entries[i].scoreDisplay = leaderboard.scores[ranks[i]].formattedValue;
					entries[i].userID = leaderboard.scores[ranks[i]].userID;
				}
			}
			scoresFilled = true;
			GetFriendNames();
		}
	}
	
	private int FindUserRank() {
		for(int i = 0; i < leaderboard.scores.Length; i++) {
			if(leaderboard.scores[i].userID == Social.localUser.id) {
				// This is the position in the returned score order, counted from 1, not the
				// score's own rank field.
				return(i+1);
			}
		}
		return(-1);
	}
	
	/// <summary>
	/// Slot 0 is always the top score, and the rest follow a window around the user. With
	/// numEntries 5 and userRank 8, the indexes are 6..9, shown as ranks 7..10. The window starts no
	/// later than the last numEntries - 1 scores, so a user among the last friends sees a window that
	/// ends on the last score: with five scores and the user last, ranks 2..5.
	/// </summary>
	private int[] GetRanksToDisplay(int userRank) {
		int[] retVal = new int[Mathf.Min(numEntries, leaderboard.scores.Length)];
		retVal[0] = 0;
		
		int numRanksAboveUser = ((numEntries - 1) / 2);
		int startIndex = Mathf.Min(userRank - numRanksAboveUser, leaderboard.scores.Length - (numEntries - 1));
		for(int i = 0; i < numEntries-1; i++) {
			retVal[i+1] = startIndex + i;
		}
		
		return(retVal);
	}

	private void GetFriendNames() {
		// A row with no matching id keeps an unset name, and the local user's own row takes their
		// own user name.
		for(int i = 0; i < numEntries; i++) {
			for(int j = 0; j < Social.localUser.friends.Length; j++) {
				if(Social.localUser.friends[j].id == entries[i].userID) {
					entries[i].name = Social.localUser.friends[j].userName;
				}
			}
			if(entries[i].userID == Social.localUser.id) {
				entries[i].name = Social.localUser.userName;
			}
			Debug.Log("Assigned name: " + entries[i].name + " to user id: " + entries[i].userID);
		}
		namesFilled = true;
	}
	
	public bool LoadingUserPosition() {
		return(leaderboard.loading);
	}
}
