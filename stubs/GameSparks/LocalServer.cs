// Stand-in for the GameSparks backend (the game's server), run in process: players' bests kept in a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace GameSparks.Core
{
	static class LocalServer
	{
		const string Leaderboard = "LEADERBOARD";
		// Event key -> the attribute whose best the leaderboard keeps as "MAX-" + attribute.
		static readonly Dictionary<string, string> Events = new Dictionary<string, string> { ["SUBMIT_SCORE"] = "SCORE", ["SUBMIT_LEVEL"] = "LEVEL" };

		static string FilePath => Path.Combine(Application.persistentDataPath, "gamesparks-server.json");

		internal static JsonObject Handle(JsonObject request, string responseClass)
		{
			JsonObject db = File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsObject() : new JsonObject();
			if (!(db["players"] is JsonObject players)) db["players"] = players = new JsonObject();
			string type = (string)request["@class"];
			JsonObject response = new JsonObject { ["@class"] = responseClass };
			if (type == ".FacebookConnectRequest")
			{
				// The token is looked up among the Facebook stub's users; the GameSparks backend
				// checks it with Facebook itself.
				JsonObject user = Facebook.Unity.FB.UserForToken((string)request["accessToken"]);
				if (user == null) return Error(response, "accessToken", "NOTAUTHORIZED");
				string fbId = (string)user["id"];
				if (!(players[fbId] is JsonObject player)) players[fbId] = player = new JsonObject();
				player["userName"] = (string)user["name"];
				db["session"] = fbId;
				Save(db);
				return response;
			}
			// The session is one player id kept in the file, not tied to a connection: every
			// request after a FacebookConnectRequest acts for that player, while the GameSparks
			// backend authenticates each connected client.
			string me = (string)db["session"];
			if (me == null || !(players[me] is JsonObject self)) return Error(response, "authentication", "NOTAUTHORIZED");
			switch (type)
			{
				case ".LogEventRequest":
					string key = (string)request["eventKey"];
					if (key == null || !Events.TryGetValue(key, out string attribute)) return Error(response, "eventKey", "INVALID");
					if (!(request[attribute] is JsonValue value)) return Error(response, attribute, "REQUIRED");
					long v = (long)value;
					if (!(self[attribute] is JsonValue best) || (long)best < v) self[attribute] = v;
					Save(db);
					return response;
				case ".LeaderboardDataRequest":
					if ((string)request["leaderboardShortCode"] != Leaderboard) return Error(response, "leaderboardShortCode", "INVALID");
					long count = request["entryCount"] is JsonValue c ? (long)c : long.MaxValue;
					response["data"] = new JsonArray(Ranked(players).TakeWhile((e, i) => i < count).Select(e => (JsonNode)e).ToArray());
					return response;
				case ".GetLeaderboardEntriesRequest":
					foreach (JsonNode code in request["leaderboards"] as JsonArray ?? new JsonArray())
					{
						JsonObject entry = (string)code == Leaderboard ? Ranked(players).FirstOrDefault(e => (string)e["externalIds"]["FB"] == me) : null;
						if (entry != null) response[(string)code] = entry;
					}
					return response;
			}
			return Error(response, "@class", "UNKNOWN");
		}

		// Every player who has posted an event, best score first (then best level), ranked from 1.
		static List<JsonObject> Ranked(JsonObject players)
		{
			List<JsonObject> rows = new List<JsonObject>();
			foreach (KeyValuePair<string, JsonNode> p in players)
			{
				if (!Events.Values.Any(a => p.Value[a] != null)) continue;
				JsonObject row = new JsonObject { ["userName"] = (string)p.Value["userName"], ["externalIds"] = new JsonObject { ["FB"] = p.Key } };
				foreach (string a in Events.Values) row["MAX-" + a] = p.Value[a] is JsonValue b ? (long)b : 0L;
				rows.Add(row);
			}
			rows = rows.OrderByDescending(r => (long)r["MAX-SCORE"]).ThenByDescending(r => (long)r["MAX-LEVEL"]).ThenBy(r => (string)r["userName"], StringComparer.Ordinal).ToList();
			for (int i = 0; i < rows.Count; i++) rows[i]["rank"] = i + 1;
			return rows;
		}

		static JsonObject Error(JsonObject response, string key, string message)
		{
			response["error"] = new JsonObject { [key] = message };
			return response;
		}

		static void Save(JsonObject db)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, db.ToJsonString());
		}
	}
}
