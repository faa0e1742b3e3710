// Stand-in for Unity's Social API and its leaderboard service, not the real service: players and their
// scores are kept in memory (the host seeds them), and a load ranks them for real, highest first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		public static readonly LocalUser localUser = new LocalUser { id = "local", userName = "You" };
		static readonly List<IUserProfile> users = new List<IUserProfile> { localUser };
		internal static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

		/// <summary>Host side: the next load answers with a failure.</summary>
		public static bool failNextLoad;

		/// <summary>Host side: gives a player a score on a board, adding the player when new.</summary>
		public static void Seed(string board, string id, string userName, long score) {
			if(!users.Any(u => u.id == id)) {
				users.Add(new UserProfile { id = id, userName = userName });
			}
			if(!boards.ContainsKey(board)) {
				boards[board] = new Dictionary<string, long>();
			}
			boards[board][id] = score;
		}

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
			callback(users.Where(u => userIDs.Contains(u.id)).ToArray());
		}

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
	}
}

namespace UnityEngine.SocialPlatforms {
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }

	/// <summary>Ranks from 1. A count of 0 means every rank.</summary>
	public struct Range {
		public int from;
		public int count;
	}

	public interface IUserProfile {
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile {
		IUserProfile[] friends { get; }
	}

	public interface IScore {
		long value { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard {
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
		Range range { get; set; }
		IScore[] scores { get; }
		uint maxRange { get; }
		bool loading { get; }
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
	}

	public class UserProfile : IUserProfile {
		public string id { get; set; }
		public string userName { get; set; }
	}

	public class LocalUser : UserProfile, ILocalUser {
		public IUserProfile[] friends { get; set; } = new IUserProfile[0];
	}

	class Score : IScore {
		public long value { get; set; }
		public string formattedValue { get; set; }
		public string userID { get; set; }
		public int rank { get; set; }
	}

	class Leaderboard : ILeaderboard {
		string[] filter;
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public TimeScope timeScope { get; set; }
		public Range range { get; set; }
		public IScore[] scores { get; private set; } = new IScore[0];
		public uint maxRange { get; private set; }
		public bool loading { get; private set; }

		public void SetUserFilter(string[] userIDs) { filter = userIDs; }

		/// <summary>Ranks the players in scope, then keeps those the user filter names, then the range.</summary>
		public void LoadScores(Action<bool> callback) {
			loading = true;
			bool result = !Social.failNextLoad;
			Social.failNextLoad = false;
			Dictionary<string, long> board;
			IEnumerable<KeyValuePair<string, long>> players = result && Social.boards.TryGetValue(id, out board) ? board : Enumerable.Empty<KeyValuePair<string, long>>();
			if(userScope == UserScope.FriendsOnly) {
				players = players.Where(p => p.Key == Social.localUser.id || Social.localUser.friends.Any(f => f.id == p.Key));
			}
			List<IScore> ranked = players.OrderByDescending(p => p.Value)
				.Select((p, i) => (IScore)new Score { userID = p.Key, value = p.Value, formattedValue = p.Value.ToString("N0"), rank = i + 1 }).ToList();
			maxRange = (uint)ranked.Count;
			IEnumerable<IScore> kept = filter == null ? ranked : ranked.Where(s => filter.Contains(s.userID));
			if(range.count > 0) {
				kept = kept.Skip(range.from - 1).Take(range.count);
			}
			scores = kept.ToArray();
			loading = false;
			callback(result);
		}
	}
}
