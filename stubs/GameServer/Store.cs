// Stand-in for the game servers' database: in-memory state seeded from the data files beside it
// (server list, accounts with their roles and reports, the notice and the config tables).
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Store
	{
		static readonly string dataPath = Path.Combine(AppContext.BaseDirectory, "server-data");
		public readonly object sync = new object();
		public JsonObject servers, accounts, notice, config;
		public string configText;
		/// <summary>The oldest client build the servers accept; a test may raise it.</summary>
		public int clientv;
		public int cacheVersion, serverVersion;
		int nextId = 90000;

		public Store() => Reset();

		public void Reset()
		{
			lock (sync)
			{
				servers = Read("servers.json");
				accounts = Read("accounts.json");
				notice = Read("notice.json");
				configText = File.ReadAllText(Path.Combine(dataPath, "config.json"));
				config = (JsonObject)JsonNode.Parse(configText);
				clientv = (int)servers["clientv"];
				cacheVersion = (int)servers["cache"];
				serverVersion = (int)servers["version"];
			}
		}

		static JsonObject Read(string name) => (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, name)));

		public int NextId() => ++nextId;

		public JsonObject Row(string table, int id) =>
			config[table].AsArray().OfType<JsonObject>().FirstOrDefault(r => (int)r["id"] == id);

		public JsonObject Account(string userName)
		{
			if (accounts[userName] == null) accounts[userName] = new JsonObject();
			return (JsonObject)accounts[userName];
		}
	}
}
