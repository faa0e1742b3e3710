/*
 * Tests script_leaderboard and script_friendsLeaderboard against scores seeded into Social. Seed
 * fills a board with descending scores. Global and Friends build a board with Init and then
 * Populate, and Ranks reads the rank shown on each line. Every Seed call uses a new board name.
 * Social.failNextLoad makes a load fail, which the tests read through HasFailed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class LeaderboardTests {
	/// <summary>Seeds players p1..pN scoring 1000, 990, ...; the local user takes rank userRank (0: no score).</summary>
	static void Seed(string board, int players, int userRank) {
		// rank counts board positions, while p advances only for other players, so the user's slot
		// does not use up a player number. With userRank 3, ranks 1, 2 and 4 go to p1, p2 and p3,
		// and the user scores 1010 - 30 = 980.
		for(int rank = 1, p = 1; rank <= players; rank++) {
			if(rank == userRank) {
				Social.Seed(board, Social.localUser.id, Social.localUser.userName, 1010 - rank * 10);
			} else {
				Social.Seed(board, "p" + p, "Player " + p++, 1010 - rank * 10);
			}
		}
	}

	static int[] Ranks(script_leaderboard board, int lines) {
		// Lines without an entry show rank -1 in the tests below.
		return Enumerable.Range(0, lines).Select(i => board.GetEntry(i).rank).ToArray();
	}

	static script_leaderboard Global(string board, int lines, bool retrieveScores = true) {
		script_leaderboard global = new script_leaderboard();
		global.Init(board, TimeScope.AllTime, lines);
		if(!retrieveScores) {
			// With scores skipped, the board still reports the user's rank and the total users,
			// but every line stays at rank -1.
			global.DontRetriveScores();
		}
		global.Populate();
		return global;
	}

	[Fact]
	public void GlobalBoardShowsTheTopForAUserInsideItOrWithNoScore() {
		foreach(int userRank in new[] { 3, 0 }) {
			Seed("top" + userRank, 10, userRank);
			script_leaderboard global = Global("top" + userRank, 5);
			Assert.True(global.IsFilled());
			// GetUserRank gives -1 when the user has no score on the board.
			Assert.Equal(userRank == 0 ? -1 : 3, global.GetUserRank());
			Assert.Equal(10, global.GetTotalUsers());
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ranks(global, 5));
			Assert.Equal(new long[] { 1000, 990, 980, 970, 960 }, Enumerable.Range(0, 5).Select(i => global.GetEntry(i).score));
			// With no user score, rank 3 belongs to Player 3; otherwise the user's line reads You.
			Assert.Equal(userRank == 0 ? "Player 3" : "You", global.GetEntry(2).name);
		}
	}

	[Fact]
	public void GlobalBoardShowsTheNumberOneAndTheRanksAroundAUserFurtherDown() {
		Seed("around", 30, 20);
		script_leaderboard global = Global("around", 7);
		Assert.True(global.IsFilled());
		Assert.Equal(20, global.GetUserRank());
		// Seven lines with the user at rank 20 show rank 1, then six ranks around the user, 17 to
		// 22, with three above and two below.
		Assert.Equal(new[] { 1, 17, 18, 19, 20, 21, 22 }, Ranks(global, 7));
		// Below the user, names lag ranks by one because Seed skipped a player number at rank 20,
		// so rank 21 is Player 20.
		Assert.Equal(new[] { "Player 1", "Player 17", "Player 18", "Player 19", "You", "Player 20", "Player 21" }, Enumerable.Range(0, 7).Select(i => global.GetEntry(i).name));
	}

	[Fact]
	public void GlobalBoardReportsAFailedLoadAndCanSkipTheEntries() {
		Seed("failing", 10, 8);
		Social.failNextLoad = true;
		// With failNextLoad set, a board that retrieves scores reports HasFailed.
		Assert.True(Global("failing", 5).HasFailed());

		script_leaderboard rankOnly = Global("failing", 5, retrieveScores: false);
		Assert.False(rankOnly.HasFailed());
		Assert.Equal(8, rankOnly.GetUserRank());
		Assert.Equal(10, rankOnly.GetTotalUsers());
		Assert.All(Ranks(rankOnly, 5), r => Assert.Equal(-1, r));
	}

	static script_friendsLeaderboard Friends(string board, int players, int userRank, int lines) {
		// Seeds five more players than the friend count, so the board also holds non-friends that
		// the friends board must leave out.
		Seed(board, players + 5, userRank);
		// Friends run from p1 upward, with one fewer when the user has a score, so the user plus
		// friends make players entries. For example, 8 players with the user at rank 2 gives
		// friends p1 to p7 and a total of 8.
		Social.localUser.friends = Enumerable.Range(1, players - (userRank > 0 ? 1 : 0)).Select(p => (IUserProfile)new UserProfile { id = "p" + p, userName = "Player " + p }).ToArray();
		script_friendsLeaderboard friends = new script_friendsLeaderboard();
		friends.Init(board, TimeScope.AllTime, lines);
		friends.Populate();
		return friends;
	}

	[Fact]
	public void FriendsBoardRanksTheUserAmongFriendsOnly() {
		script_friendsLeaderboard top = Friends("friendsTop", 8, 2, 5);
		Assert.True(top.IsFilled());
		Assert.Equal(2, top.GetUserRank());
		Assert.Equal(8, top.GetTotalUsers());
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ranks(top, 5));
		Assert.Equal(new[] { "Player 1", "You", "Player 2" }, Enumerable.Range(0, 3).Select(i => top.GetEntry(i).name));

		// With 12 entries and the user at rank 8, five lines show rank 1 and then 7 to 10, which
		// puts You on the third line.
		script_friendsLeaderboard window = Friends("friendsWindow", 12, 8, 5);
		Assert.Equal(new[] { 1, 7, 8, 9, 10 }, Ranks(window, 5));
		Assert.Equal("You", window.GetEntry(2).name);
	}

	[Fact]
	public void FriendsBoardWindowEndsOnTheLastScoreWhenTheUserIsNearTheBottom() {
		// With the user at rank 5 or 4 of 5, the window ends on rank 5, so it shows ranks 1 to 5
		// with You at the user's own rank.
		foreach(int userRank in new[] { 5, 4 }) {
			script_friendsLeaderboard friends = Friends("friendsLast" + userRank, 5, userRank, 5);
			Assert.True(friends.IsFilled());
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ranks(friends, 5));
			Assert.Equal("You", friends.GetEntry(userRank - 1).name);
		}
	}

	[Fact]
	public void FriendsBoardWithNoScoresIsFilledEmptyAndAFailedLoadIsReported() {
		// With no friends and no user score, the board still counts as filled and every line reads
		// rank -1.
		script_friendsLeaderboard empty = Friends("friendsNone", 0, 0, 5);
		Assert.True(empty.IsFilled());
		Assert.All(Ranks(empty, 5), r => Assert.Equal(-1, r));

		Social.failNextLoad = true;
		Assert.True(Friends("friendsFailing", 4, 1, 5).HasFailed());
	}
}
