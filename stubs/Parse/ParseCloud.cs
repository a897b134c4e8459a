// Stand-in for Parse.ParseCloud, the game's server: the cloud functions the game calls
// ("createuser", "updatescore", "getscore", "getweeklist", "getbatchmessage") done in memory over
// two tables and the message of the day.
// Each call's task is complete when returned, and its continuation runs during the next frame
// (CloudTask); an unknown function or a missing parameter faults the task, as a server error
// would. A test clears the tables with Reset and seeds them directly.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Parse
{
	public static class ParseCloud
	{
		/// <summary>The registered users: facebook id to the fields "createuser" was sent.</summary>
		public static readonly Dictionary<string, Dictionary<string, object>> Users = new Dictionary<string, Dictionary<string, object>>();
		/// <summary>Each user's score in each tournament week.</summary>
		public static readonly Dictionary<(string id, int week), int> Scores = new Dictionary<(string id, int week), int>();
		/// <summary>The message the server has for players after a Batch offer; "" for none.</summary>
		public static string BatchMessage = string.Empty;

		public static void Reset()
		{
			Users.Clear();
			Scores.Clear();
			BatchMessage = string.Empty;
		}

		public static CloudTask<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			return new CloudTask<T>(() => ParseObject.As<T>(Run(name, parameters)));
		}

		static object Run(string name, IDictionary<string, object> parameters)
		{
			switch (name)
			{
				case "createuser": return CreateUser(parameters);
				case "updatescore": return UpdateScore(parameters);
				case "getscore": return GetScore(parameters);
				case "getweeklist": return GetWeekList(parameters);
				case "getbatchmessage": return BatchMessage;
				default: throw new InvalidOperationException("Cloud function not found: " + name);
			}
		}

		// {users: list of dictionaries with "id"}: registers the new ones; the number registered.
		static object CreateUser(IDictionary<string, object> parameters)
		{
			int created = 0;
			foreach (object item in (IEnumerable)parameters["users"])
			{
				var fields = (IDictionary<string, object>)item;
				string id = Convert.ToString(fields["id"]);
				if (Users.ContainsKey(id))
					continue;
				Users[id] = new Dictionary<string, object>(fields);
				created++;
			}
			return created;
		}

		// {id, week, score}: keeps the higher of the stored and the sent score; the score kept.
		static object UpdateScore(IDictionary<string, object> parameters)
		{
			var key = (Convert.ToString(parameters["id"]), Convert.ToInt32(parameters["week"]));
			int score = Convert.ToInt32(parameters["score"]);
			int stored;
			if (!Scores.TryGetValue(key, out stored) || score > stored)
				Scores[key] = stored = score;
			return stored;
		}

		// {id, week}: the user's score that week, 0 for none.
		static object GetScore(IDictionary<string, object> parameters)
		{
			int score;
			Scores.TryGetValue((Convert.ToString(parameters["id"]), Convert.ToInt32(parameters["week"])), out score);
			return score;
		}

		// {week, ids}: the week's scores of those ids, highest first, as ParseObjects with "fb_id",
		// "week" and "score"; 0 when there are none.
		static object GetWeekList(IDictionary<string, object> parameters)
		{
			int week = Convert.ToInt32(parameters["week"]);
			var ids = new HashSet<string>();
			foreach (object id in (IEnumerable)parameters["ids"])
				ids.Add(Convert.ToString(id));
			var rows = new List<KeyValuePair<string, int>>();
			foreach (KeyValuePair<(string id, int week), int> entry in Scores)
				if (entry.Key.week == week && ids.Contains(entry.Key.id))
					rows.Add(new KeyValuePair<string, int>(entry.Key.id, entry.Value));
			if (rows.Count == 0)
				return 0;
			rows.Sort((a, b) => a.Value != b.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key));
			var list = new List<object>();
			foreach (KeyValuePair<string, int> row in rows)
				list.Add(new ParseObject(new Dictionary<string, object> { { "fb_id", row.Key }, { "week", week }, { "score", row.Value } }));
			return list;
		}
	}
}
