// Stand-in for UnityEngine.WWW (Unity engine API): a real request; GAME_HOSTS maps host names to local addresses, other hosts have no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly string url;
		byte[] bytes = new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);

		public WWW(string url)
		{
			this.url = url;
			try { Fetch(); }
			catch (Exception) { } // unreachable host or unreadable file: no body, as without network
		}

		static Dictionary<string, string> Hosts()
		{
			var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (var entry in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq > 0) map[entry.Substring(0, eq).Trim()] = entry.Substring(eq + 1).Trim();
			}
			return map;
		}

		void Fetch()
		{
			var uri = new Uri(url);
			if (uri.IsFile) { bytes = File.ReadAllBytes(uri.LocalPath); return; }
			if (!Hosts().TryGetValue(uri.Host, out string address)) return;
			var request = new HttpRequestMessage(HttpMethod.Get, "http://" + address + uri.PathAndQuery);
			using var response = client.Send(request);
			bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
		}

		// A placeholder named after the url; a PNG body gives its size, anything else (no image, as Unity's question mark) 8x8.
		public Texture2D texture
		{
			get
			{
				bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				int w = png ? bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19] : 8;
				int h = png ? bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23] : 8;
				return new Texture2D(w, h) { name = url };
			}
		}
	}
}
