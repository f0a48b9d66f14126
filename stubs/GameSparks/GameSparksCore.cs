// Stand-in for GameSparks.Core (the GameSparks SDK's request/response core), written from the game's calls; requests go to LocalServer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameSparks.Core
{
	public class GSData
	{
		internal readonly JsonObject data;

		internal GSData(JsonObject data) { this.data = data ?? new JsonObject(); }

		public string GetString(string name) => data[name] is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : null;

		internal long? GetNumber(string name) => data[name] is JsonValue v && long.TryParse(v.ToJsonString(), out long n) ? n : (long?)null;

		internal string JSON => data.ToJsonString();
	}

	public abstract class GSTypedResponse
	{
		internal GSData response = new GSData(null);

		public bool HasErrors => response.data["error"] != null;

		public string JSONString => response.JSON;
	}

	public class GSEnumerable<T> : IEnumerable<T>
	{
		readonly IEnumerable<T> items;

		internal GSEnumerable(IEnumerable<T> items) { this.items = items; }

		public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse, new()
	{
		internal readonly JsonObject request = new JsonObject();

		protected GSTypedRequest(string type) { request["@class"] = "." + type; }

		// The in-process server answers at once; the callback gets the typed response.
		public void Send(Action<TResponse> callback)
		{
			TResponse response = new TResponse();
			// The response is built before Send returns; the GameSparks SDK sends the request over
			// its connection and calls back only once the server's reply arrives.
			response.response = new GSData(LocalServer.Handle(request, "." + typeof(TResponse).Name));
			callback?.Invoke(response);
		}
	}
}
