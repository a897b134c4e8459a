// Stand-in for the engine's Social API (Social in UnityEngine, ILocalUser in
// UnityEngine.SocialPlatforms): there is no platform; the local user is signed out until a host or
// test calls Social.localUser.Authenticate, and reported scores are kept in Social.ReportedScores.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; set; }

		/// <summary>Signs in at once and calls back true.</summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null)
				callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();

		/// <summary>The scores reported while signed in: leaderboard id and score.</summary>
		public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

		public static ILocalUser localUser { get { return user; } }

		/// <summary>Records the score and calls back true; signed out, it calls back false.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				ReportedScores.Add(new KeyValuePair<string, long>(board, score));
			if (callback != null)
				callback(user.authenticated);
		}

		/// <summary>Signed out, no scores.</summary>
		public static void Reset()
		{
			user.authenticated = false;
			ReportedScores.Clear();
		}
	}
}
