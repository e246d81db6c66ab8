// Stand-in for the game's web server, on 127.0.0.1. It is reached as the HTTP proxy of the
// client (the http_proxy setting), so it answers requests for the game's fixed host: the server
// list, the login check and the config file.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class WebServer
	{
		public static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly Store store;
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public int port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public WebServer(Store store)
		{
			this.store = store;
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Handle(client)) { IsBackground = true }.Start();
			}
		}

		void Handle(TcpClient client)
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				string[] request = ReadLine(stream).Split(' ');
				int length = 0;
				string line;
				while ((line = ReadLine(stream)) != "")
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
				var body = new byte[length];
				stream.ReadExactly(body, 0, length);
				byte[] answer;
				int status = 200;
				lock (store.sync) answer = Answer(new Uri(new Uri("http://localhost"), request[1]).AbsolutePath);
				if (answer == null) { status = 404; answer = Encoding.UTF8.GetBytes("not found"); }
				byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Not Found")}\r\nContent-Length: {answer.Length}\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(answer, 0, answer.Length);
			}
		}

		static string ReadLine(Stream stream)
		{
			var sb = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
			return sb.ToString();
		}

		byte[] Answer(string path)
		{
			string[] p = path.Trim('/').Split('/');
			if (path == new Uri(store.servers["cache_url"].ToString()).AbsolutePath) return Encoding.UTF8.GetBytes(store.configText);
			if (p.Length >= 6 && p[1] == "getServers") return Compress(ServerList(Uri.UnescapeDataString(p[5])));
			if (p.Length >= 10 && p[1] == "loginServer")
			{
				string name = Uri.UnescapeDataString(p[5]);
				string sign = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(p[3] + name + p[7]))).ToLowerInvariant();
				return Encoding.UTF8.GetBytes(new JsonObject { ["ok"] = sign == p[9] ? 1 : 0 }.ToJsonString());
			}
			return null;
		}

		/// <summary>Every server, and the servers where the account has a role with when it last entered.</summary>
		string ServerList(string userName)
		{
			var list = new JsonObject();
			var self = new JsonObject();
			JsonObject roles = store.accounts[userName] as JsonObject;
			foreach (JsonObject s in store.servers["list"].AsArray())
			{
				string id = s["id"].ToString();
				var info = (JsonObject)s.DeepClone();
				info["ip"] = "127.0.0.1";
				info["port"] = Servers.Port((int)s["id"]);
				list[id] = info;
				if (roles?[id] != null)
				{
					var mine = (JsonObject)info.DeepClone();
					mine["time"] = roles[id]["entered"].DeepClone();
					self[id] = mine;
				}
			}
			var answer = new JsonObject { ["list"] = list, ["self"] = self };
			foreach (string key in new[] { "qq", "vip" })
				if (store.servers[key] != null) answer[key] = store.servers[key].DeepClone();
			return answer.ToJsonString(json);
		}

		public static byte[] Compress(string text)
		{
			var output = new MemoryStream();
			using (var zlib = new ZLibStream(output, CompressionLevel.Optimal, true))
			{
				byte[] b = Encoding.UTF8.GetBytes(text);
				zlib.Write(b, 0, b.Length);
			}
			return output.ToArray();
		}
	}
}
