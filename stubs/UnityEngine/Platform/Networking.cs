// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine, not rebuilt): real HTTP with HttpClient, done
// synchronously when the request is sent; the setting DR2_SERVER sends every http(s) request to that server.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine.Networking {
	public class DownloadHandler {
		internal byte[] bytes;
		public string text => bytes == null ? null : Http.Text(bytes);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation {
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable {
		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }

		UnityWebRequest(string url) { this.url = url; }
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

		public UnityWebRequestAsyncOperation SendWebRequest() {
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			var r = Http.Fetch(url, "GET", null);
			responseCode = r.code;
			isNetworkError = r.networkError != null;
			error = r.networkError ?? (r.code >= 400 ? "HTTP/1.1 " + r.code + " " + r.reason : null);
			if (downloadHandler != null) downloadHandler.bytes = r.body;
			op.Complete();
			return op;
		}
		/// <summary>
		/// Releases nothing: the request and its downloaded bytes stay readable after Dispose.
		/// </summary>
		public void Dispose() { }
	}

	static class Http {
		internal struct Response { public long code; public string reason; public byte[] body; public string networkError; }
		// no proxy: hosts that do not resolve fail here the same way on every machine
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

		internal static string Text(byte[] b) => new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF');

		internal static Response Fetch(string url, string method, WWWForm form) {
			url = url ?? "";
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return ReadFile(url);
			try {
				var request = new HttpRequestMessage(new HttpMethod(method), new Uri(Escape(Redirect(url)), UriKind.Absolute));
				if (form != null) {
					request.Content = new ByteArrayContent(form.data);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", form.headers["Content-Type"]);
				}
				using var response = client.Send(request);
				var ms = new MemoryStream();
				response.Content.ReadAsStream().CopyTo(ms);
				return new Response { code = (int)response.StatusCode, reason = response.ReasonPhrase, body = ms.ToArray() };
			} catch (Exception e) {
				return new Response { body = new byte[0], networkError = Describe(e) };
			}
		}

		static string Describe(Exception e) {
			// Every request gives up after ten seconds here; Unity's requests have no timeout
			// unless one is set.
			if (e is OperationCanceledException) return "Request timeout";
			if (e is UriFormatException || e is ArgumentException || e is NotSupportedException) return "Malformed URL";
			for (var x = e; x != null; x = x.InnerException)
				if (x is SocketException s)
					return s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain || s.SocketErrorCode == SocketError.NoData
						? "Cannot resolve destination host" : "Cannot connect to destination host";
			return "Cannot connect to destination host";
		}

		static Response ReadFile(string url) {
			string path = url.Substring(5);
			if (path.StartsWith("//")) path = path.Substring(2);
			if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
			if (!File.Exists(path) && path.Contains('%')) path = Uri.UnescapeDataString(path);
			if (!File.Exists(path)) return new Response { body = new byte[0], networkError = "Cannot connect to destination host" };
			return new Response { code = 0, body = File.ReadAllBytes(path) };
		}

		// http(s)://host:port/path?query -> DR2_SERVER/path?query
		static string Redirect(string url) {
			// When DR2_SERVER is set, only the scheme, host and port are swapped for it, and a
			// query straight after the host gets a slash before it; Unity sends each request to
			// the URL's own host.
			string server = Environment.GetEnvironmentVariable("DR2_SERVER");
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (string.IsNullOrEmpty(server) || scheme < 0) return url;
			int rest = url.IndexOfAny(new[] { '/', '?' }, scheme + 3);
			return server.TrimEnd('/') + (rest < 0 ? "/" : url[rest] == '?' ? "/" + url.Substring(rest) : url.Substring(rest));
		}

		// escapes what HttpClient would reject or change (spaces, quotes, non-ASCII...), keeps existing %XX escapes
		static string Escape(string url) {
			var sb = new StringBuilder();
			var bytes = Encoding.UTF8.GetBytes(url);
			for (int i = 0; i < bytes.Length; i++) {
				byte b = bytes[i];
				bool hexEscape = b == '%' && i + 2 < bytes.Length && Uri.IsHexDigit((char)bytes[i + 1]) && Uri.IsHexDigit((char)bytes[i + 2]);
				if (b > 0x20 && b < 0x7F && "\"<>\\^`{|}".IndexOf((char)b) < 0 && (b != '%' || hexEscape)) sb.Append((char)b);
				else sb.Append('%').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
