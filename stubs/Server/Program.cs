// Stand-in for the game's web server: runs DrawRiderServer on 127.0.0.1 until killed.
using System;
using System.Threading;

namespace DrawRider2.Server {
	public static class Program {
		public static int Main(string[] args)
		{
			if (args.Length < 1 || !int.TryParse(args[0], out int port)) {
				Console.Error.WriteLine("usage: Server PORT [DATADIR]   (PORT 0 picks a free port)");
				return 2;
			}
			string dir = args.Length > 1 ? args[1] : "server-data";
			using var server = new DrawRiderServer(port, dir);
			server.Log = Console.WriteLine;
			server.Start();
			Console.WriteLine($"Draw Rider 2 stand-in server on {server.Url} (any host name, by path), data in {server.DataDir}");
			Console.WriteLine("  getv.php  login.php (form n, p)  nick_r.php (form n, m, p, t)  get_lev_data.php?s&n  lev/<name>  lev_im/<name>.jpg");
			Console.WriteLine("  new_lev.php?l&n&v&s  upload_lev.php  upload_img.php (multipart theFile)  add_time.php?l&n&t&b");
			Console.WriteLine("  add_rate.php?n&r  get_highscores_online.php?l&b&s  get_table_online.php?l&n&b&s");
			Console.WriteLine("Set DR2_SERVER=" + server.Url + " for the game.");
			var done = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
			done.Wait();
			return 0;
		}
	}
}
