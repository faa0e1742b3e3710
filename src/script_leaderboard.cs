/*
 * Fetches a page of leaderboard rows through Unity's Social API in a chain of callbacks and
 * exposes them to polling callers. Populate asks for the local user's own score. ReturnedLocalUser
 * then loads either the top numEntries rows or, for users ranked further down, a window around
 * them plus the number one score for row 0. GetNames then requests profiles, and IsFilled turns
 * true once NamesCallback has set the names.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using System.Linq;


public class script_leaderboard {
	/// <summary>
	/// A row shown to the player. Rank -1 marks a row that has not been filled.
	/// </summary>
	public struct LeaderboardEntry {
		public int rank;
		public string name;
		public long score;
		public string scoreDisplay;
		public string userID;
	}
	
	protected int numEntries;
	protected UserScope userScope;
	protected TimeScope timeScope;
	
	protected string id;
	protected LeaderboardEntry[] entries;
	
	
	/// <summary>
	/// Three separate requests: the local user's score, the page of rows, and the single top score.
	/// </summary>
	ILeaderboard userLeaderboard;
	protected ILeaderboard leaderboard;
	ILeaderboard numberOneLeaderboard;
	
	protected bool scoresFilled;
	protected bool namesFilled;
	protected bool failed;
	
	protected int userRank;
	protected int totalRanks;
	
	protected bool retrieveScores;

	public void Init(string name, TimeScope times, int lines) {
		scoresFilled = false;
		namesFilled = false;
		failed = false;

		id = name;
		userScope = UserScope.Global;
		timeScope = times;
		numEntries = lines;
		userRank = -1;
		retrieveScores = true;

		// Every row starts at rank -1 so GetNames and ReturnedNumberOne can tell filled rows from
		// empty ones.
		entries = new LeaderboardEntry[numEntries];
		for(int i = 0; i < numEntries; i++) {
			entries[i].rank = -1;
		}
	}
	
	void Update() {
	}
	
	public void Populate() {
		userLeaderboard = Social.CreateLeaderboard();
		userLeaderboard.id = id;
		userLeaderboard.userScope = userScope;
		userLeaderboard.timeScope = timeScope;
		
		string[] userid = {Social.localUser.id};
		userLeaderboard.SetUserFilter(userid);
	
		userLeaderboard.LoadScores(ReturnedLocalUser);
	}
	
	private void ReturnedLocalUser(bool result) {
		if(!result) {
			failed = true;
			Debug.Log("Local User Leaderboard failed to load");
		}
		
		else if(userLeaderboard.scores.Length == 0) {
			Debug.Log("No local player score, just grab the top six");
			userRank = -1;
			// With no score for the user, totalRanks still takes the board size and the top rows
			// are loaded.
			totalRanks = (int)userLeaderboard.maxRange;


			if(!retrieveScores) {
				return;
			}

			LoadTopEntries();
		}
		
		else {
			Debug.Log("Local User Leaderboard loaded. " + userLeaderboard.scores.Length + " scores retrieved");
			Debug.Log("User is ranked " + userLeaderboard.scores[0].rank + " out of " + userLeaderboard.maxRange);
			if(userLeaderboard.scores.Length > 0) {
				userRank = userLeaderboard.scores[0].rank;
				totalRanks = (int)userLeaderboard.maxRange;
			}

			if(!retrieveScores) {
				return;
			}


			// userRank is the server's 1-based rank. With numEntries 5, ranks 1 to 4 fit in the
			// top list, and 5 or more use the window.
			if(userRank < numEntries) {
				LoadTopEntries();
			}
			else {
				LoadSurroundingEntries(userRank);
			}
			
		}
	}
	
	private void LoadTopEntries() {
		leaderboard = Social.CreateLeaderboard();
		leaderboard.id = id;
		leaderboard.userScope = userScope;
		leaderboard.timeScope = timeScope;
		
		Range r;
		r.from = 1;
		r.count = numEntries;
		leaderboard.range = r;
		
		Debug.Log("Loading TopEntries");
		leaderboard.LoadScores(ReturnedTopEntries);
	}
	
	private void LoadSurroundingEntries(int rank) {
		leaderboard = Social.CreateLeaderboard();
		leaderboard.id = id;
		leaderboard.userScope = userScope;
		leaderboard.timeScope = timeScope;
		
		leaderboard.range = GetSurroundingRange(rank, userLeaderboard.maxRange);
		Debug.Log("Loading SurroundingEntries from " + leaderboard.range.from + " to " + (leaderboard.range.from + leaderboard.range.count-1));
		leaderboard.LoadScores(ReturnedSurroundingEntries);
	}

	private void LoadNumberOne() {
		numberOneLeaderboard = Social.CreateLeaderboard();
		numberOneLeaderboard.id = id;
		numberOneLeaderboard.userScope = userScope;
		numberOneLeaderboard.timeScope = timeScope;

		Range r;
		r.from = 1;
		r.count = 1;
		numberOneLeaderboard.range = r;

		Debug.Log("Loading NumberOne");
		numberOneLeaderboard.LoadScores(ReturnedNumberOne);
	}
	
	private void ReturnedTopEntries(bool result) {
		if(!result || leaderboard.scores.Length == 0) {
			failed = true;
			Debug.Log("Top User Leaderboard failed to load");
		}
		
		else {
			Debug.Log("Top User Leaderboard loaded. " + leaderboard.scores.Length + " scores retrieved");
			totalRanks = (int)leaderboard.maxRange;
			for(int i = 0; i < leaderboard.scores.Length; i++) {
				Debug.Log("User " + leaderboard.scores[i].userID + " scored " + leaderboard.scores[i].value);
				entries[i].rank = i+1;
				entries[i].score = leaderboard.scores[i].value;
				entries[i].scoreDisplay = leaderboard.scores[i].formattedValue;
				entries[i].userID = leaderboard.scores[i].userID;
			}
			scoresFilled = true;
			GetNames();
		}
	}
	
	private void ReturnedSurroundingEntries(bool result) {
		if(!result || leaderboard.scores.Length == 0) {
			failed = true;
			Debug.Log("Surrounding Users Leaderboard failed to load");
		}
		
		else {
			Debug.Log("Surrounding Users Leaderboard loaded. " + leaderboard.scores.Length + " scores retrieved");
			totalRanks = (int)leaderboard.maxRange;
			for(int i = 0; i < leaderboard.scores.Length; i++) {
				// Rows shift down one so row 0 stays free for ReturnedNumberOne. A range count of
				// numEntries - 1 keeps i + 1 inside entries.
				entries[i+1].rank = leaderboard.scores[i].rank;
				entries[i+1].score = leaderboard.scores[i].value;
				entries[i+1].scoreDisplay = leaderboard.scores[i].formattedValue;
				entries[i+1].userID = leaderboard.scores[i].userID;
			}
			LoadNumberOne();
		}
	}


	private void ReturnedNumberOne(bool result) {
		if(!result || numberOneLeaderboard.scores.Length == 0) {
			failed = true;
			Debug.Log("Number One Leaderboard failed to load");
		}
		
		else {
			Debug.Log("Number One Leaderboard loaded. " + numberOneLeaderboard.scores.Length + " scores retrieved");
			entries[0].rank = 1;
			entries[0].score = numberOneLeaderboard.scores[0].value;
			entries[0].scoreDisplay = numberOneLeaderboard.scores[0].formattedValue;
			entries[0].userID = numberOneLeaderboard.scores[0].userID;

			// Continues only if the surrounding rows have arrived or the board has a single rank,
			// so names are requested once, after the page is complete.
			if(entries[1].rank != -1 || numberOneLeaderboard.maxRange == 1) {		// don't double call
				scoresFilled = true;
				GetNames();
			}
		}
	}
	
	
	
	/// <summary>
	/// Covers numEntries - 1 ranks starting numRanksAboveUser above the user, leaving row 0 for the
	/// top score: numEntries 5 and rank 8 give from 6, count 4, so ranks 6 to 9.
	/// </summary>
	private Range GetSurroundingRange(int userRank, uint maxRank) {
		Range r;
		int numRanksAboveUser = ((numEntries - 1) / 2);
		int startRank = userRank - numRanksAboveUser;
		r.from = startRank;
		r.count = numEntries - 1;
		
		return(r);
	}

	
	private void GetNames() {
		
		int numNamesNeeded = 0;
		// Counts filled rows and takes ids from that many rows starting at row 0, which relies on
		// the filled rows having no gaps, as both loading paths write them.
		for(int i = 0; i < numEntries; i++) {
			if(entries[i].rank != -1) {
				numNamesNeeded++;
			}
		}
		
		string[] ids = new string[numNamesNeeded];
		
		for(int i = 0; i < numNamesNeeded; i++) {
			ids[i] = entries[i].userID;
		}
		
		Debug.Log("Requesting " + numNamesNeeded + " names");
		
		Social.LoadUsers(ids, NamesCallback);
		
		
	}
	
	private void NamesCallback(IUserProfile[] profiles) {
		Debug.Log("Returned " + profiles.Length + " profiles");
		for(int i = 0; i < profiles.Length; i++) {
			Debug.Log("Profile " + profiles[i].id + " is named: " + profiles[i].userName);			
		}
		for(int i = 0; i < profiles.Length; i++) {
			// Profiles are matched by id, not by position, so the order LoadUsers returns them in
			// does not matter.
			for(int j = 0; j < numEntries; j++) {
				if(entries[j].rank != -1 && entries[j].userID == profiles[i].id) {
					entries[j].name = profiles[i].userName;
					Debug.Log("Assigned name: " + entries[j].name + " to user id: " + entries[j].userID);
				}
			}
		}
		// Set even if some profiles did not come back, leaving those rows without names.
		namesFilled = true;
	}
	
	public LeaderboardEntry GetEntry(int line) {
		return(entries[line]);
	}
	
	public bool IsFilled() {
		return(scoresFilled && namesFilled);
	}
	
	public bool HasFailed() {
		return(failed);
	}
	
	public int GetUserRank() {
		return(userRank);
	}
	
	public int GetTotalUsers() {
		return(totalRanks);
	}
	
	public bool LoadingUserPosition() {
		// userLeaderboard is created by Populate, so this needs Populate to have run first.
		return(userLeaderboard.loading);
	}

	/// <summary>
	/// Once set, the chain stops after userRank and totalRanks are known and no rows load, so
	/// IsFilled stays false.
	/// </summary>
	public void DontRetriveScores() {
		retrieveScores = false;
	}
}
