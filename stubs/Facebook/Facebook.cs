// Stand-in for Facebook.Unity (the Facebook sign-in SDK), written from the game's calls: a local user from facebook-user.json, offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// Only GET exists in this stub, whereas the SDK's HttpMethod also has POST and DELETE.
	/// </summary>
	public enum HttpMethod { GET }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface ILoginResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IShareResult : IResult { }

	class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
		public override string ToString() => Error ?? RawResult;
	}

	public class AccessToken
	{
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		// The signed-in token, kept like the SDK's on-device cache: in the app's data folder.
		public static AccessToken CurrentAccessToken
		{
			get
			{
				string path = FB.SessionFile;
				if (!File.Exists(path)) return null;
				JsonObject s = JsonNode.Parse(File.ReadAllText(path)).AsObject();
				return new AccessToken { TokenString = (string)s["token"], UserId = (string)s["userId"], Permissions = s["permissions"].AsArray().Select(p => (string)p).ToArray() };
			}
		}

		internal static void Store(string userId, IEnumerable<string> permissions)
		{
			JsonObject s = new JsonObject { ["token"] = "local-" + Guid.NewGuid().ToString("N"), ["userId"] = userId, ["permissions"] = new JsonArray(permissions.Select(p => (JsonNode)p).ToArray()) };
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FB.SessionFile, s.ToJsonString());
		}
	}

	public static class FB
	{
		// The local user, friends and scores: facebook-user.json copied next to the stubs assembly.
		static readonly string DataFile = Path.Combine(Path.GetDirectoryName(typeof(FB).Assembly.Location), "Facebook", "facebook-user.json");
		internal static string SessionFile => Path.Combine(Application.persistentDataPath, "facebook-session.json");
		static string initializedFor;
		static JsonObject data;

		static JsonObject Data => data ?? (data = JsonNode.Parse(File.ReadAllText(DataFile), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject());

		// One app per data folder: a fresh folder is a fresh install that has not called Init.
		public static bool IsInitialized => initializedFor == Application.persistentDataPath;
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
		public static string AppId => (string)Data["appId"];

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			initializedFor = Application.persistentDataPath;
			onInitComplete?.Invoke();
		}

		/// <summary>
		/// Empty in this stub, whereas the SDK logs an app-activation event.
		/// </summary>
		public static void ActivateApp() { }

		/// <summary>
		/// No login dialog opens, unlike the SDK: every permission in the data file that was asked
		/// for, plus public_profile, is granted at once and the token stored.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (!IsInitialized) { callback?.Invoke(new Result { Error = "FB.Init has not been called" }); return; }
			string[] known = Data["permissions"].AsArray().Select(p => (string)p).ToArray();
			string[] granted = known.Where(p => p == "public_profile" || permissions == null || permissions.Contains(p)).ToArray();
			AccessToken.Store((string)Data["user"]["id"], granted);
			AccessToken token = AccessToken.CurrentAccessToken;
			callback?.Invoke(new Result { RawResult = new JsonObject { ["access_token"] = token.TokenString, ["user_id"] = token.UserId, ["granted_permissions"] = string.Join(",", granted) }.ToJsonString() });
		}

		public static void LogOut()
		{
			if (File.Exists(SessionFile)) File.Delete(SessionFile);
		}

		// The user the token was given to, for the game server's Facebook connect; null if it is not the current token.
		internal static JsonObject UserForToken(string token)
		{
			AccessToken current = AccessToken.CurrentAccessToken;
			return current != null && token == current.TokenString ? Data["user"].AsObject() : null;
		}

		// Graph calls answered from the data file: me/invitable_friends, {id}/picture, {appId}/scores.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Result result = new Result();
			string[] parts = (query ?? "").TrimStart('/').Split(new[] { '?' }, 2);
			Dictionary<string, string> args = parts.Length > 1 ? parts[1].Split('&').Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0], a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "") : new Dictionary<string, string>();
			string[] path = parts[0].Split('/');
			JsonObject me = Data["user"].AsObject();
			if (!IsLoggedIn) result.Error = "The user is not logged in";
			else if (path.Length == 2 && path[0] == "me" && path[1] == "invitable_friends")
			{
				int limit = args.TryGetValue("limit", out string l) && int.TryParse(l, out int n) ? n : int.MaxValue;
				JsonArray list = new JsonArray(Data["friends"].AsArray().Take(limit).Select(f => (JsonNode)Person(f.AsObject(), true)).ToArray());
				result.RawResult = new JsonObject { ["data"] = list }.ToJsonString();
			}
			else if (path.Length == 2 && path[1] == "picture")
			{
				JsonObject who = path[0] == "me" ? me : People().FirstOrDefault(p => (string)p["id"] == path[0]);
				if (who == null) result.Error = "Unknown user id " + path[0];
				else
				{
					int w = args.TryGetValue("width", out string ws) && int.TryParse(ws, out int wi) ? wi : 50;
					int h = args.TryGetValue("height", out string hs) && int.TryParse(hs, out int hi) ? hi : w;
					// The texture is blank and carries the picture URL only as its name, whereas
					// the SDK downloads the image.
					result.Texture = new Texture2D(w, h) { name = (string)who["picture"] };
				}
			}
			else if (path.Length == 2 && path[1] == "scores" && path[0] == AppId)
			{
				JsonArray list = new JsonArray();
				foreach (JsonNode s in Data["scores"].AsArray().OrderByDescending(s => (long)s["score"]))
				{
					JsonObject who = People().FirstOrDefault(p => (string)p["id"] == (string)s["id"]);
					if (who != null) list.Add(new JsonObject { ["user"] = Person(who, false), ["score"] = (long)s["score"], ["application"] = new JsonObject { ["id"] = AppId } });
				}
				result.RawResult = new JsonObject { ["data"] = list }.ToJsonString();
			}
			else result.Error = "Unsupported Graph request: " + query;
			callback?.Invoke(result);
		}

		static IEnumerable<JsonObject> People() => new[] { Data["user"].AsObject() }.Concat(Data["friends"].AsArray().Select(f => f.AsObject()));

		static JsonObject Person(JsonObject p, bool picture)
		{
			JsonObject o = new JsonObject { ["id"] = (string)p["id"], ["name"] = (string)p["name"] };
			if (picture) o["picture"] = new JsonObject { ["data"] = new JsonObject { ["url"] = (string)p["picture"], ["is_silhouette"] = false } };
			return o;
		}

		/// <summary>
		/// Answered at once with a random request id, whereas the SDK shows the request dialog.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Result result = new Result();
			if (!IsLoggedIn) result.Error = "The user is not logged in";
			else result.RawResult = new JsonObject { ["request"] = Guid.NewGuid().ToString("N"), ["to"] = new JsonArray((to ?? Enumerable.Empty<string>()).Select(t => (JsonNode)t).ToArray()) }.ToJsonString();
			Host.Report("FB.AppRequest " + (result.Error ?? result.RawResult) + ": " + message);
			callback?.Invoke(result);
		}

		/// <summary>
		/// Nothing is posted and no share dialog opens, unlike the SDK; the post id is the user id
		/// joined to a random value.
		/// </summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Result result = new Result();
			if (!IsLoggedIn) result.Error = "The user is not logged in";
			else result.RawResult = new JsonObject { ["postId"] = (string)Data["user"]["id"] + "_" + Guid.NewGuid().ToString("N"), ["url"] = contentURL?.ToString() }.ToJsonString();
			Host.Report("FB.ShareLink " + (result.Error ?? result.RawResult));
			callback?.Invoke(result);
		}
	}
}
