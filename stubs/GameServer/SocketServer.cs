// Stand-in for one game socket server. Each message is a 4-byte big-endian length and then JSON;
// the client sends {"cmd", "data"}, the server answers zlib-compressed {"cmd", "code", "data"}
// with code 0, or an error code and no data. It pushes Role_version when a client connects.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class SocketServer
	{
		readonly Store store;
		readonly int serverId;
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public int port => ((IPEndPoint)listener.LocalEndpoint).Port;

		class Error : Exception { public readonly int code; public Error(int code) { this.code = code; } }

		public SocketServer(Store store, int serverId)
		{
			this.store = store;
			this.serverId = serverId;
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		void Accept()
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			string userName = null;
			using (client)
			{
				NetworkStream stream = client.GetStream();
				try
				{
					lock (store.sync)
						Write(stream, "Role.version", 0, new JsonObject { ["version"] = store.serverVersion, ["cache"] = store.cacheVersion });
					var head = new byte[4];
					while (true)
					{
						stream.ReadExactly(head, 0, 4);
						var body = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
						stream.ReadExactly(body, 0, body.Length);
						var msg = (JsonObject)JsonNode.Parse(Encoding.UTF8.GetString(body));
						string cmd = msg["cmd"].ToString();
						var data = msg["data"] as JsonObject ?? new JsonObject();
						try
						{
							JsonObject answer;
							lock (store.sync) answer = Handle(cmd, data, ref userName);
							Write(stream, cmd, 0, answer);
						}
						catch (Error e)
						{
							Write(stream, cmd, e.code, new JsonObject());
						}
					}
				}
				catch (System.IO.IOException) { }
			}
		}

		static void Write(NetworkStream stream, string cmd, int code, JsonObject data)
		{
			byte[] body = WebServer.Compress(new JsonObject { ["cmd"] = cmd, ["code"] = code, ["data"] = data }.ToJsonString(WebServer.json));
			var frame = new byte[body.Length + 4];
			frame[0] = (byte)(body.Length >> 24); frame[1] = (byte)(body.Length >> 16); frame[2] = (byte)(body.Length >> 8); frame[3] = (byte)body.Length;
			body.CopyTo(frame, 4);
			stream.Write(frame, 0, frame.Length);
		}

		JsonObject Handle(string cmd, JsonObject data, ref string userName)
		{
			if (cmd == "Role.logins")
			{
				userName = data["userName"]?.ToString() ?? throw new Error(1003);
				return Login(userName);
			}
			if (cmd == "Notice.getinfo") return (JsonObject)store.notice.DeepClone();
			if (userName == null) throw new Error(1003);
			JsonObject account = store.Account(userName);
			if (cmd == "Role.register") return Register(account, data);
			var role = account[serverId.ToString()] as JsonObject ?? throw new Error(1004);
			switch (cmd)
			{
				case "WorldWar.setRune": return SetRune(role, data);
				case "WorldWar.reportList":
					var list = new JsonArray();
					foreach (JsonObject r in role["reports"].AsArray())
						list.Add(new JsonObject
						{
							["id"] = r["id"].DeepClone(), ["attack"] = r["detailList"][0]["attack"]["name"].DeepClone(),
							["defend"] = r["detailList"][0]["defend"]["name"].DeepClone(), ["x"] = r["x"].DeepClone(),
							["y"] = r["y"].DeepClone(), ["time"] = r["time"].DeepClone()
						});
					return new JsonObject { ["list"] = list };
				case "WorldWar.reportDetail": return (JsonObject)Report(role, data).DeepClone();
				case "WorldWar.replyCombat":
					JsonNode round = Report(role, data)["detailList"].AsArray().FirstOrDefault(d => d["combat_id"]?.ToString() == data["combatid"]?.ToString() && d["combat_id"].ToString() != "")
						?? throw new Error(3002);
					return new JsonObject { ["id"] = data["id"].DeepClone(), ["from"] = data["from"]?.DeepClone(), ["record"] = round.DeepClone() };
				case "WorldWar.shareReport":
					return new JsonObject { ["id"] = Report(role, data)["id"].DeepClone() };
			}
			throw new Error(1000);
		}

		static JsonObject Report(JsonObject role, JsonObject data) =>
			role["reports"].AsArray().OfType<JsonObject>().FirstOrDefault(r => (int)r["id"] == (int)data["id"]) ?? throw new Error(3001);

		JsonObject Login(string userName)
		{
			JsonObject account = store.Account(userName);
			var answer = new JsonObject
			{
				["version"] = store.cacheVersion, ["server_id"] = serverId, ["clientv"] = store.clientv,
				["server_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
			};
			foreach (string key in new[] { "client", "client_url", "cache_url", "download_link_ios", "download_link_android" })
				answer[key] = store.servers[key].DeepClone();
			if (!(account[serverId.ToString()] is JsonObject role))
			{
				answer["create"] = 1;
				return answer;
			}
			role["entered"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			answer["role"] = role["role"].DeepClone();
			var heroes = new JsonArray();
			foreach (JsonObject hero in role["heroes"].AsArray()) heroes.Add(HeroRunes(role, hero, true));
			answer["heroes"] = heroes;
			answer["lineup"] = role["lineup"].DeepClone();
			var runes = new JsonArray();
			foreach (JsonObject rune in role["runes"].AsArray())
			{
				var r = (JsonObject)rune.DeepClone();
				r["heroid"] = Wearer(role, (int)rune["id"]);
				runes.Add(r);
			}
			answer["runes"] = runes;
			return answer;
		}

		JsonObject Register(JsonObject account, JsonObject data)
		{
			string roleName = data["roleName"]?.ToString() ?? "";
			if (roleName.Trim() == "") throw new Error(1001);
			if (account[serverId.ToString()] != null) throw new Error(1005);
			foreach (var a in store.accounts)
				if (a.Value[serverId.ToString()]?["role"]["role_name"].ToString() == roleName) throw new Error(1002);
			int major = (int)data["major"];
			JsonObject heroRow = store.Row("hero_info", major);
			int pid = store.NextId();
			string uid = store.NextId().ToString();
			JsonObject server = store.servers["list"].AsArray().OfType<JsonObject>().First(s => (int)s["id"] == serverId);
			account[serverId.ToString()] = new JsonObject
			{
				["entered"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
				["role"] = new JsonObject
				{
					["uid"] = uid, ["role_name"] = roleName, ["level"] = 1, ["zone_id"] = serverId.ToString(),
					["zone_name"] = server["name"].DeepClone(), ["fight_max"] = 3, ["alliance_id"] = ""
				},
				["heroes"] = new JsonArray(new JsonObject
				{
					["pid"] = pid, ["sysid"] = major, ["name"] = heroRow["name"].DeepClone(), ["quality"] = heroRow["appraise"].DeepClone(),
					["level"] = 1, ["mod"] = "hero" + major, ["runes"] = new JsonObject()
				}),
				["lineup"] = new JsonObject { ["1"] = pid },
				["runes"] = new JsonArray(),
				["reports"] = new JsonArray()
			};
			return new JsonObject { ["uid"] = uid, ["role_name"] = roleName };
		}

		/// <summary>Equips (type 1) or takes off (type 2) a rune, and answers the slots of the heroes it changed.</summary>
		JsonObject SetRune(JsonObject role, JsonObject data)
		{
			int type = (int)data["type"], heroid = (int)data["heroid"], pos = (int)data["pos"], id = (int)data["id"];
			JsonObject hero = Hero(role, heroid) ?? throw new Error(2001);
			JsonObject rune = role["runes"].AsArray().OfType<JsonObject>().FirstOrDefault(r => (int)r["id"] == id) ?? throw new Error(2002);
			var slots = (JsonObject)hero["runes"];
			string slot = pos.ToString();
			var answer = new JsonObject { ["id"] = id };
			var changed = new JsonArray();
			if (type == 1)
			{
				if ((int)rune["shape"] != pos) throw new Error(2003);
				int wearer = Wearer(role, id);
				if (wearer != 0 && wearer != heroid)
				{
					JsonObject other = Hero(role, wearer);
					var otherSlots = (JsonObject)other["runes"];
					otherSlots.Remove(otherSlots.First(s => (int)s.Value == id).Key);
					changed.Add(HeroRunes(role, other, false));
				}
				if (slots[slot] != null && (int)slots[slot] != id) answer["oldid"] = (int)slots[slot];
				slots[slot] = id;
			}
			else
			{
				if (slots[slot] == null || (int)slots[slot] != id) throw new Error(2004);
				slots.Remove(slot);
			}
			changed.Add(HeroRunes(role, hero, false));
			answer["heroes"] = changed;
			return answer;
		}

		static JsonObject Hero(JsonObject role, int pid) => role["heroes"].AsArray().OfType<JsonObject>().FirstOrDefault(h => (int)h["pid"] == pid);

		static int Wearer(JsonObject role, int runeId)
		{
			foreach (JsonObject hero in role["heroes"].AsArray())
				if (((JsonObject)hero["runes"]).Any(s => (int)s.Value == runeId)) return (int)hero["pid"];
			return 0;
		}

		/// <summary>A hero with its slots, the power of its runes and the suit tier each suit reaches (2 runes: 1, 4 runes: 2), or null for no suit.</summary>
		JsonObject HeroRunes(JsonObject role, JsonObject hero, bool whole)
		{
			var result = whole ? (JsonObject)hero.DeepClone() : new JsonObject { ["pid"] = hero["pid"].DeepClone(), ["runes"] = hero["runes"].DeepClone() };
			int cpi = 0;
			var suits = new System.Collections.Generic.SortedDictionary<int, int>();
			foreach (var s in (JsonObject)hero["runes"])
			{
				JsonObject rune = role["runes"].AsArray().OfType<JsonObject>().First(r => (int)r["id"] == (int)s.Value);
				cpi += (int)rune["cpi"];
				int suit = (int)store.Row("wow_rune_info", (int)rune["sysid"])["suit_id"];
				suits[suit] = suits.TryGetValue(suit, out int n) ? n + 1 : 1;
			}
			var rune_suit = new JsonObject();
			foreach (var s in suits.Where(s => s.Value >= 2)) rune_suit[s.Key.ToString()] = s.Value >= 4 ? 2 : 1;
			result["rune_cpi"] = cpi;
			result["rune_suit"] = rune_suit.Count > 0 ? rune_suit : null;
			return result;
		}
	}
}
