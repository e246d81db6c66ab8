/*
 * initData copies the role fields from the login answer and keeps the answer. init later passes
 * its heroes, lineup and runes on to the hero and rune data, so initData must run first.
 */
using System;
using LitJson;

/// <summary>
/// The player's role, from the login answer.
/// </summary>
public class RoleData
{
	public string uid;
	public string role_name;
	public int level;
	public int server_id;
	public long server_time;
	public long local_time;
	public long record_server_time;
	public string zone_id;
	public string zone_name;
	public int fight_max;
	public bool isSuper;
	public bool isGm;

	private JsonData loginData;

	public T json2info<T> (JsonData data)
	{
		return JsonMapper.ToObject<T> (data.ToJson ());
	}

	public void initData (JsonData data)
	{
		loginData = data;
		JsonData role = data ["role"];
		uid = role ["uid"].ToString ();
		role_name = role ["role_name"].ToString ();
		level = (int)role ["level"];
		zone_id = role ["zone_id"].ToString ();
		zone_name = role ["zone_name"].ToString ();
		fight_max = (int)role ["fight_max"];
		// server_id and server_time are read through their text, so they parse whether the answer
		// holds them as numbers or as strings.
		server_id = Convert.ToInt32 (data ["server_id"].ToString ());
		server_time = Convert.ToInt64 (data ["server_time"].ToString ());
		// Writes into the current Data.worldWar; a later Data.clearAllData replaces that object
		// and loses this value.
		Data.worldWar.alliance_id = role ["alliance_id"].ToString ();
	}

	// Hands the heroes, the lineup and the runes of the login answer on.
	public void init ()
	{
		Data.hero.init (loginData ["heroes"], loginData ["lineup"]);
		Data.worldwarrune.init (loginData);
	}
}
