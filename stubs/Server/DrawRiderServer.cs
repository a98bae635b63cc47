// Stand-in for the game's web server: answers the paths the scripts call (by path, any host), data in files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace DrawRider2.Server {
	public class Account { public string m; public string p; public int t; }
	public class Level { public string name; public string user; public int like; public int rate; public string date; }
	public class Record { public string b; public string l; public string n; public float t; }

	public class DrawRiderServer : IDisposable {
		public const int Version = 16;
		public const int PageSize = 25, TopRows = 10, TableRows = 5;
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public int Port { get; private set; }
		public string DataDir { get; }
		public string Url => "http://127.0.0.1:" + Port;
		public Action<string> Log;

		readonly object gate = new object();
		TcpListener tcp;
		Dictionary<string, Account> accounts;
		List<Level> levels;
		List<Record> records;

		public DrawRiderServer(int port, string dataDir)
		{
			Port = port;
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(Path.Combine(DataDir, "lev"));
			Directory.CreateDirectory(Path.Combine(DataDir, "lev_im"));
			accounts = Load<Dictionary<string, Account>>("accounts.json");
			levels = Load<List<Level>>("levels.json");
			records = Load<List<Record>>("records.json");
		}

		public void Start()
		{
			tcp = new TcpListener(IPAddress.Loopback, Port);
			tcp.Start();
			Port = ((IPEndPoint)tcp.LocalEndpoint).Port;
			_ = Task.Run(Loop);
		}

		public void Stop()
		{
			try { tcp?.Stop(); } catch (SocketException) { }
			tcp = null;
		}

		public void Dispose() => Stop();

		async Task Loop()
		{
			var t = tcp;
			while (true) {
				TcpClient c;
				try { c = await t.AcceptTcpClientAsync(); } catch (Exception) { break; }
				_ = Task.Run(() => Handle(c));
			}
		}

		void Handle(TcpClient client)
		{
			using var c = client;
			try {
				var ns = c.GetStream();
				ns.ReadTimeout = 15000;
				var s = new BufferedStream(ns);
				string[] head = ReadLine(s).Split(' ');
				if (head.Length < 2) return;
				var hdr = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (string line; (line = ReadLine(s)).Length > 0;) {
					int k = line.IndexOf(':');
					if (k > 0) hdr[line.Substring(0, k).Trim()] = line.Substring(k + 1).Trim();
				}
				if (hdr.TryGetValue("Expect", out var ex) && ex.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
					ns.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
				var ms = new MemoryStream();
				if (hdr.TryGetValue("Transfer-Encoding", out var te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase)) {
					for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0; ReadLine(s)) Copy(s, ms, n);
					while (ReadLine(s).Length > 0) { }
				} else if (hdr.TryGetValue("Content-Length", out var cl)) Copy(s, ms, long.Parse(cl, Inv));
				var (status, type, body) = Serve(head[0], head[1], hdr.GetValueOrDefault("Content-Type", ""), ms.ToArray());
				string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Internal Server Error";
				ns.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {reason}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
				if (head[0] != "HEAD") ns.Write(body);
			} catch (Exception) { }
		}

		static string ReadLine(Stream s)
		{
			var sb = new StringBuilder();
			for (int b; (b = s.ReadByte()) != '\n';) {
				if (b < 0) throw new IOException("connection closed");
				if (b != '\r') sb.Append((char)b);
			}
			return sb.ToString();
		}

		static void Copy(Stream s, Stream to, long n)
		{
			var buf = new byte[81920];
			for (int r; n > 0; n -= r) {
				if ((r = s.Read(buf, 0, (int)Math.Min(buf.Length, n))) <= 0) throw new IOException("connection closed");
				to.Write(buf, 0, r);
			}
		}

		(int, string, byte[]) Serve(string method, string raw, string contentType, byte[] input)
		{
			int status = 200;
			string type = "text/plain; charset=utf-8";
			byte[] body;
			try {
				if (raw.StartsWith("http://") || raw.StartsWith("https://")) raw = new Uri(raw).PathAndQuery;
				int q = raw.IndexOf('?');
				string path = q < 0 ? raw : raw.Substring(0, q);
				var fields = ParseQuery(q < 0 ? "" : raw.Substring(q + 1));
				var files = new List<(string field, string file, byte[] data)>();
				if (input.Length > 0) ReadForm(contentType, input, fields, files);
				string[] seg = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
				string last = seg.Length > 0 ? seg[^1] : "", parent = seg.Length > 1 ? seg[^2] : "";
				if (parent == "lev" || parent == "lev_im") {
					string f = SafeName(last) == null ? null : Path.Combine(DataDir, parent, last);
					if (f != null && File.Exists(f)) {
						body = File.ReadAllBytes(f);
						type = parent == "lev_im" ? "image/jpeg" : "application/octet-stream";
					} else { status = 404; body = Encoding.UTF8.GetBytes("not found"); }
				} else {
					string text;
					lock (gate) text = Answer(last, fields, files);
					if (text == null) { status = 404; text = "not found"; }
					else if (text.StartsWith("{")) type = "application/json; charset=utf-8";
					body = Encoding.UTF8.GetBytes(text);
				}
			} catch (Exception e) {
				status = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			Log?.Invoke($"{method} {raw} -> {status} {(type.StartsWith("image") || type.StartsWith("application/oc") ? body.Length + " bytes" : Encoding.UTF8.GetString(body))}");
			return (status, type, body);
		}

		string Answer(string page, Dictionary<string, string> f, List<(string field, string file, byte[] data)> files)
		{
			string Get(string k) => f.TryGetValue(k, out var v) ? v : "";
			switch (page) {
			case "getv.php":
				return Version.ToString(Inv);
			case "nick_r.php": {
				string n = Get("n");
				if (n.Length == 0 || accounts.ContainsKey(n)) return "true";
				accounts[n] = new Account { m = Get("m"), p = Get("p"), t = Get("t") == "1" ? 1 : 0 };
				Save("accounts.json", accounts);
				return "false";
			}
			case "login.php":
				return accounts.TryGetValue(Get("n"), out var a) && a.p == Get("p") ? "true" : "false";
			case "new_lev.php": {
				string l = Get("l");
				if (SafeName(l) == null || levels.Any(x => x.name == l)) return "true";
				int.TryParse(Get("v"), NumberStyles.Integer, Inv, out int v);
				int.TryParse(Get("s"), NumberStyles.Integer, Inv, out int s);
				levels.Add(new Level { name = l, user = Get("n"), like = v, rate = s, date = DateTime.UtcNow.ToString("o", Inv) });
				Save("levels.json", levels);
				return "false";
			}
			case "upload_lev.php":
			case "upload_img.php": {
				var up = files.FirstOrDefault(x => x.field == "theFile");
				string name = SafeName(up.file);
				if (up.data == null || name == null) return "false";
				File.WriteAllBytes(Path.Combine(DataDir, page == "upload_lev.php" ? "lev" : "lev_im", name), up.data);
				return "true";
			}
			case "get_lev_data.php": {
				var list = levels.Where(x => File.Exists(Path.Combine(DataDir, "lev", x.name))).ToList();
				if (Get("n") != "ASC") list.Reverse();
				int.TryParse(Get("s"), NumberStyles.Integer, Inv, out int off);
				var par = list.Skip(Math.Max(0, off)).Take(PageSize).Select(x => new Dictionary<string, string> {
					["name"] = x.name, ["user"] = x.user, ["like"] = x.like.ToString(Inv), ["rate"] = x.rate.ToString(Inv) });
				return JsonSerializer.Serialize(new { n = list.Count.ToString(Inv), par }, Json);
			}
			case "add_rate.php": {
				var lev = levels.FirstOrDefault(x => x.name == Get("n"));
				if (lev == null || !int.TryParse(Get("r"), NumberStyles.Integer, Inv, out int r) || r < 1 || r > 5) return "false";
				lev.like++;
				lev.rate += r;
				Save("levels.json", levels);
				return "true";
			}
			case "add_time.php": {
				string b = Board(Get("b")), l = Get("l"), n = Get("n");
				if (l.Length == 0 || n.Length == 0 || !float.TryParse(Get("t").Replace(',', '.'), NumberStyles.Float, Inv, out float t) || !(t > 0)) return "false";
				var old = records.FirstOrDefault(x => x.b == b && x.l == l && x.n == n);
				if (old != null && old.t <= t) return "false";
				if (old != null) old.t = t; else records.Add(new Record { b = b, l = l, n = n, t = t });
				Save("records.json", records);
				return "true";
			}
			case "get_highscores_online.php":
				return Table(Ranked(Get), 0, TopRows);
			case "get_table_online.php": {
				var all = Ranked(Get);
				int me = all.FindIndex(x => x.n == Get("n"));
				int start = me < 0 ? 0 : Math.Max(0, Math.Min(me - TableRows / 2, all.Count - TableRows));
				return Table(all, start, TableRows);
			}
			}
			return null;
		}

		static string Board(string b) => b.Length == 0 ? "dr2_rec_online" : b;

		List<Record> Ranked(Func<string, string> get)
		{
			string b = Board(get("b")), l = get("l");
			var list = records.Where(x => x.b == b && x.l == l);
			return (get("s") == "DESC" ? list.OrderByDescending(x => x.t) : list.OrderBy(x => x.t)).ToList();
		}

		static string Table(List<Record> all, int start, int count)
		{
			var res = all.Skip(start).Take(count).Select((x, i) => new { time = x.t, name = x.n, pos = start + i + 1 });
			return JsonSerializer.Serialize(new { res }, Json);
		}

		static string SafeName(string n) =>
			string.IsNullOrEmpty(n) || n == "." || n == ".." || n.IndexOfAny(new[] { '/', '\\', '\0' }) >= 0 ? null : n;

		static Dictionary<string, string> ParseQuery(string q)
		{
			var d = new Dictionary<string, string>();
			foreach (string pair in q.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int e = pair.IndexOf('=');
				string k = WebUtility.UrlDecode(e < 0 ? pair : pair.Substring(0, e));
				d[k] = e < 0 ? "" : WebUtility.UrlDecode(pair.Substring(e + 1));
			}
			return d;
		}

		static void ReadForm(string contentType, byte[] body, Dictionary<string, string> fields, List<(string, string, byte[])> files)
		{
			if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)) {
				foreach (var kv in ParseQuery(Encoding.UTF8.GetString(body))) fields[kv.Key] = kv.Value;
				return;
			}
			var bm = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
			if (!contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) || !bm.Success) return;
			byte[] first = Encoding.ASCII.GetBytes("--" + bm.Groups[1].Value.Trim());
			byte[] delim = Encoding.ASCII.GetBytes("\r\n--" + bm.Groups[1].Value.Trim());
			byte[] crlf2 = { 13, 10, 13, 10 };
			int pos = body.AsSpan().IndexOf(first);
			if (pos < 0) return;
			pos += first.Length;
			while (pos + 2 <= body.Length && !(body[pos] == '-' && body[pos + 1] == '-')) {
				int hs = body.AsSpan(pos).IndexOf((byte)10) + pos + 1;
				int he = body.AsSpan(hs).IndexOf(crlf2);
				if (hs <= pos || he < 0) return;
				he += hs;
				int end = body.AsSpan(he + 4).IndexOf(delim);
				if (end < 0) return;
				end += he + 4;
				string headers = Encoding.UTF8.GetString(body, hs, he - hs);
				var name = Regex.Match(headers, "\\bname=\"?([^\";\r\n]*)\"?", RegexOptions.IgnoreCase);
				var file = Regex.Match(headers, "\\bfilename=\"?([^\";\r\n]*)\"?", RegexOptions.IgnoreCase);
				byte[] data = body.AsSpan(he + 4, end - he - 4).ToArray();
				if (file.Success) files.Add((name.Groups[1].Value, file.Groups[1].Value, data));
				else if (name.Success) fields[name.Groups[1].Value] = Encoding.UTF8.GetString(data);
				pos = end + delim.Length;
			}
		}

		T Load<T>(string file) where T : new()
		{
			string f = Path.Combine(DataDir, file);
			return File.Exists(f) ? JsonSerializer.Deserialize<T>(File.ReadAllText(f), Json) ?? new T() : new T();
		}

		void Save<T>(string file, T value)
		{
			string f = Path.Combine(DataDir, file);
			File.WriteAllText(f + ".tmp", JsonSerializer.Serialize(value, new JsonSerializerOptions(Json) { WriteIndented = true }));
			File.Move(f + ".tmp", f, true);
		}
	}
}
