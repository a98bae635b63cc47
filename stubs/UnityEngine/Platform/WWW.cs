// Stand-in for UnityEngine.WWW and WWWForm (Unity engine, not rebuilt): the request is made when the WWW is created
// (real HTTP or file:// through the UnityWebRequest stand-in); a coroutine yielding it goes on at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction {
		readonly byte[] body;
		Texture2D tex;
		public string error { get; }
		public bool isDone { get; }
		public override bool keepWaiting => !isDone;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			// The request finishes inside the constructor and isDone is true before it returns, so
			// keepWaiting is already false; Unity's WWW runs the request in the background and
			// sets isDone later.
			var r = Http.Fetch(url, form == null ? "GET" : "POST", form);
			body = r.body ?? new byte[0];
			error = r.networkError ?? (r.code >= 400 ? r.code + " " + r.reason : null);
			isDone = true;
		}

		public byte[] bytes => body;
		public string text => Http.Text(body);
		// Unity gives a small question-mark image when the data is not an image
		public Texture2D texture {
			get {
				if (tex != null) return tex;
				tex = new Texture2D(2, 2);
				if (!tex.LoadImage(body)) tex = new Texture2D(8, 8);
				return tex;
			}
		}
	}

	public class WWWForm {
		readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "----DR2" + Guid.NewGuid().ToString("N");
		bool multipart;

		public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) {
			multipart = true;
			fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers => new Dictionary<string, string> {
			{ "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" }
		};
		public byte[] data {
			get {
				var ms = new MemoryStream();
				void Put(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				if (!multipart) {
					for (int i = 0; i < fields.Count; i++)
						Put((i > 0 ? "&" : "") + Uri.EscapeDataString(fields[i].name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(fields[i].value)));
					return ms.ToArray();
				}
				foreach (var f in fields) {
					Put("--" + boundary + "\r\n");
					if (f.file == null) Put("Content-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
					else Put("Content-Type: " + f.mime + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.file + "\"\r\n\r\n");
					ms.Write(f.value, 0, f.value.Length);
					Put("\r\n");
				}
				Put("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
