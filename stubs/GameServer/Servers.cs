// Starts the stand-ins for the game's servers in this process: the web server and one socket
// server for each game server of the list, all on 127.0.0.1 with ports the system picks.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Servers
	{
		public static Store store;
		public static WebServer web;
		static readonly Dictionary<int, SocketServer> sockets = new Dictionary<int, SocketServer>();

		/// <summary>Starts them once; returns the web server's address, to use as the HTTP proxy.</summary>
		public static string Start()
		{
			if (store == null)
			{
				store = new Store();
				foreach (JsonObject s in store.servers["list"].AsArray())
					sockets[(int)s["id"]] = new SocketServer(store, (int)s["id"]);
				web = new WebServer(store);
			}
			return "http://127.0.0.1:" + web.port;
		}

		public static int Port(int serverId) => sockets[serverId].port;
	}
}
