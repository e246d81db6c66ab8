/*
 * Connect opens one TcpClient and starts a background thread that reads frames from it, turns each
 * into JSON and queues it under a lock; Update drains that queue on the main thread every frame. A
 * message whose code is not 0 is shown as a Tip and reaches no callback; all others go to every
 * callback added for their cmd. Send frames the message and writes it on the caller's thread.
 * Awake sets Instance, so the static points at the most recently woken GameSocket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// The connection to the game server. Each message is a 4-byte big-endian length and then the
/// message: JSON from the client, zlib-compressed JSON from the server. Messages are read on a
/// background thread and handed to the callbacks on the main thread.
/// </summary>
public class GameSocket : MonoBehaviour
{
	public delegate void CallBack (JsonData msg);

	public static GameSocket Instance;

	private TcpClient client;
	private string host;
	private int port;
	private Queue<JsonData> messages = new Queue<JsonData> ();
	private Dictionary<string, List<CallBack>> handlers = new Dictionary<string, List<CallBack>> ();

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Connects to the server, unless already connected to it.
	/// </summary>
	public void Connect (string ip, int port)
	{
		// Connecting again to the same host and port while the link is up does nothing, so callers
		// may call Connect before every send.
		if (client != null && client.Connected && host == ip && this.port == port) {
			return;
		}
		Close ();
		host = ip;
		this.port = port;
		client = new TcpClient ();
		// Blocks until the connection is made, and throws if it fails, before any reader starts.
		client.Connect (ip, port);
		Thread reader = new Thread (Read);
		reader.IsBackground = true;
		// The reader gets its own client as state, so it keeps reading that client even after the
		// field points to a new one.
		reader.Start (client);
	}

	public void Close ()
	{
		if (client != null) {
			client.Close ();
			client = null;
		}
	}

	void OnDestroy ()
	{
		Close ();
	}

	private void Read (object state)
	{
		TcpClient c = (TcpClient)state;
		try {
			Stream stream = c.GetStream ();
			byte[] head = new byte[4];
			while (true) {
				stream.ReadExactly (head, 0, 4);
				// The length is big-endian: head bytes 00 00 01 2C give 300, and exactly that many
				// body bytes are read next.
				byte[] body = new byte[head [0] << 24 | head [1] << 16 | head [2] << 8 | head [3]];
				stream.ReadExactly (body, 0, body.Length);
				JsonData msg = JsonMapper.ToObject (Encoding.UTF8.GetString (decompression (body)));
				lock (messages) {
					messages.Enqueue (msg);
				}
			}
		} catch (Exception e) {
			// Any failure, such as the stream closing, ends the thread; the reader logs it only
			// while its client is still the current one.
			if (c == client) {
				Debug.Log ("socket closed: " + e.Message);
			}
		}
	}

	public void Send (string cmd)
	{
		Send (cmd, null);
	}

	public void Send (string cmd, object data)
	{
		if (client == null) {
			Debug.Log ("socket not connected: " + cmd);
			return;
		}
		JsonData msg = new JsonData ();
		msg ["cmd"] = cmd;
		JsonData body = data as JsonData;
		if (body == null) {
			// A JsonData is sent as it is, and null becomes an empty object. Any other object goes
			// through a JSON round trip, so its public members become the data.
			body = data == null ? JsonMapper.ToObject ("{}") : JsonMapper.ToObject (JsonMapper.ToJson (data));
		}
		msg ["data"] = body;
		byte[] bytes = Encoding.UTF8.GetBytes (msg.ToJson ());
		byte[] frame = new byte[bytes.Length + 4];
		// Uses the same big-endian prefix as incoming frames: a 300-byte body is preceded by 00 00
		// 01 2C.
		frame [0] = (byte)(bytes.Length >> 24);
		frame [1] = (byte)(bytes.Length >> 16);
		frame [2] = (byte)(bytes.Length >> 8);
		frame [3] = (byte)bytes.Length;
		Buffer.BlockCopy (bytes, 0, frame, 4, bytes.Length);
		client.GetStream ().Write (frame, 0, frame.Length);
	}

	public void addCallBack (string cmd, CallBack callBack)
	{
		if (!handlers.ContainsKey (cmd)) {
			handlers [cmd] = new List<CallBack> ();
		}
		handlers [cmd].Add (callBack);
	}

	public void removeCallBack (string cmd, CallBack callBack)
	{
		if (handlers.ContainsKey (cmd)) {
			handlers [cmd].Remove (callBack);
		}
	}

	// Drops every callback, for a screen that registers its own afresh.
	public void InitHandler ()
	{
		handlers.Clear ();
	}

	void Update ()
	{
		while (true) {
			JsonData msg;
			lock (messages) {
				if (messages.Count == 0) {
					return;
				}
				msg = messages.Dequeue ();
			}
			// Every message must carry a code. An error code is looked up by its boxed int value,
			// with a formatted fallback message when the table or the row is missing.
			int code = (int)msg ["code"];
			if (code != 0) {
				Hashtable errors = Data.Manager.Language.errorList;
				error_code error = errors == null ? null : (error_code)errors [code];
				Tip.show (error != null ? error.msg : string.Format (Data.Manager.Language.GetString ("GameSocket.error"), code));
				continue;
			}
			string cmd = msg ["cmd"].ToString ();
			if (handlers.ContainsKey (cmd)) {
				// The list is copied first, so a callback may add or remove callbacks for this cmd
				// while they are being called.
				foreach (CallBack callBack in handlers [cmd].ToArray ()) {
					callBack (msg);
				}
			}
		}
	}

	public static byte[] decompression (byte[] data)
	{
		using (MemoryStream output = new MemoryStream ())
		using (ZLibStream zlib = new ZLibStream (new MemoryStream (data), CompressionMode.Decompress)) {
			zlib.CopyTo (output);
			return output.ToArray ();
		}
	}
}
