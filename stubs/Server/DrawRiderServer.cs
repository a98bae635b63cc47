// Stand-in for the game's web server: answers the paths the scripts call (by path, any host), data in files;
// the HTTP (and forms) are ASP.NET Core's Kestrel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace DrawRider2.Server {
	public class Account { public string m; public string p; public int t; }
	public class Level { public string name; public string user; public int like; public int rate; public string date; }
	public class Record { public string b; public string l; public string n; public float t; }

	public class DrawRiderServer : IDisposable {
		public const int Version = 16; // getv.php's answer when the data folder has no file "version"
		public const int PageSize = 25, TopRows = 10, TableRows = 5;
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public int Port { get; private set; }
		public string DataDir { get; }
		public string Url => "http://127.0.0.1:" + Port;
		public Action<string> Log;

		readonly object gate = new object();
		WebApplication app;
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
			var b = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
			b.WebHost.UseKestrelCore().ConfigureKestrel(k => k.Listen(IPAddress.Loopback, Port));
			b.Services.AddSingleton<IHostLifetime, NoLifetime>();
			app = b.Build();
			app.Run(Serve);
			app.StartAsync().GetAwaiter().GetResult();
			Port = new Uri(app.Urls.First()).Port;
		}

		public void Stop()
		{
			using (app) app?.StopAsync().GetAwaiter().GetResult();
			app = null;
		}

		public void Dispose() => Stop();

		// no console lifetime: the process keeps its own Ctrl+C and SIGTERM
		class NoLifetime : IHostLifetime {
			public Task WaitForStartAsync(CancellationToken c) => Task.CompletedTask;
			public Task StopAsync(CancellationToken c) => Task.CompletedTask;
		}

		async Task Serve(HttpContext c)
		{
			string raw = c.Features.Get<IHttpRequestFeature>().RawTarget, type = "text/plain; charset=utf-8";
			byte[] body;
			try {
				var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : FormCollection.Empty;
				var fields = new Dictionary<string, string>();
				foreach (var kv in c.Request.Query.Concat(form)) fields[kv.Key] = kv.Value[^1];
				string[] seg = c.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries);
				string last = seg.Length > 0 ? seg[^1] : "", parent = seg.Length > 1 ? seg[^2] : "";
				if (parent == "lev" || parent == "lev_im") {
					string f = SafeName(last) == null ? null : Path.Combine(DataDir, parent, last);
					if (f != null && File.Exists(f)) {
						body = File.ReadAllBytes(f);
						type = parent == "lev_im" ? "image/jpeg" : "application/octet-stream";
					} else { c.Response.StatusCode = 404; body = Encoding.UTF8.GetBytes("not found"); }
				} else {
					string text;
					lock (gate) text = Answer(last, fields, form.Files);
					if (text == null) { c.Response.StatusCode = 404; text = "not found"; }
					else if (text.StartsWith("{")) type = "application/json; charset=utf-8";
					body = Encoding.UTF8.GetBytes(text);
				}
			} catch (Exception e) {
				c.Response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			Log?.Invoke($"{c.Request.Method} {raw} -> {c.Response.StatusCode} {(type.StartsWith("image") || type.StartsWith("application/oc") ? body.Length + " bytes" : Encoding.UTF8.GetString(body))}");
			c.Response.ContentType = type;
			c.Response.ContentLength = body.Length;
			await c.Response.Body.WriteAsync(body);
		}

		string Answer(string page, Dictionary<string, string> f, IFormFileCollection files)
		{
			string Get(string k) => f.TryGetValue(k, out var v) ? v : "";
			switch (page) {
			case "getv.php": {
				string v = Path.Combine(DataDir, "version");
				return File.Exists(v) ? File.ReadAllText(v).Trim() : Version.ToString(Inv);
			}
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
				var up = files.GetFile("theFile");
				string name = SafeName(up?.FileName);
				if (name == null) return "false";
				using (var o = File.Create(Path.Combine(DataDir, page == "upload_lev.php" ? "lev" : "lev_im", name))) up.CopyTo(o);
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
