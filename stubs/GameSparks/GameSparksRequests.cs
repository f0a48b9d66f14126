// Stand-in for GameSparks.Api.Requests and GameSparks.Api.Responses (the GameSparks SDK's typed messages), written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base("FacebookConnectRequest") { }
		public FacebookConnectRequest SetAccessToken(string accessToken) { request["accessToken"] = accessToken; return this; }
	}

	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest") { }
		public LogEventRequest SetEventKey(string eventKey) { request["eventKey"] = eventKey; return this; }
		/// <summary>
		/// Only long values are taken here; the SDK's LogEventRequest also has string and GSData
		/// overloads.
		/// </summary>
		public LogEventRequest SetEventAttribute(string key, long value) { request[key] = value; return this; }
	}

	public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
	{
		public LeaderboardDataRequest() : base("LeaderboardDataRequest") { }
		public LeaderboardDataRequest SetEntryCount(long entryCount) { request["entryCount"] = entryCount; return this; }
		public LeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode) { request["leaderboardShortCode"] = leaderboardShortCode; return this; }
	}

	public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesRequest, GetLeaderboardEntriesResponse>
	{
		public GetLeaderboardEntriesRequest() : base("GetLeaderboardEntriesRequest") { }
		public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards)
		{
			request["leaderboards"] = new JsonArray(leaderboards.Select(l => (JsonNode)l).ToArray());
			return this;
		}
	}
}

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GSTypedResponse { }

	public class LogEventResponse : GSTypedResponse { }

	public class GetLeaderboardEntriesResponse : GSTypedResponse { }

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public GSEnumerable<_LeaderboardData> Data =>
			new GSEnumerable<_LeaderboardData>((response.data["data"] as JsonArray ?? new JsonArray()).Select(e => new _LeaderboardData(e as JsonObject)).ToList());

		public class _LeaderboardData : GSTypedResponse
		{
			internal _LeaderboardData(JsonObject entry) { response = new GSData(entry); }

			public long? Rank => response.GetNumber("rank");
			public GSData ExternalIds => new GSData(response.data["externalIds"] as JsonObject);
			public long? GetNumberValue(string name) => response.GetNumber(name);
			public string GetStringValue(string name) => response.GetString(name);
		}
	}
}
