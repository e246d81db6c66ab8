using System.Collections.Generic;

/// <summary>
/// The world war: the player's alliance and the battle reports.
/// </summary>
public class WorldWarData
{
	// A report of the list.
	public class ReportInfo
	{
		public int id;
		public string attack;
		public string defend;
		public int x;
		public int y;
		public long time;
	}

	// A battle: the place, the target and the outcome of its last round.
	public class ReportDetail
	{
		public int id;
		public int x;
		public int y;
		public int count;
		public int type;
		public int tileid;
		public int win;
		public int hold;
		public int durable;
		public int limited;
		public int grab;
		public List<ReportDetailList> detailList;
	}

	// One round of a battle.
	public class ReportDetailList
	{
		public string combat_id;
		public ReportHero attack;
		public ReportHero defend;
		public string res;
		public int win;
		public int exploit;
		public int alliance_exp;
		public int exp;
		public List<ReportExp> expList;
	}

	// A side of a round: the role, its hero and its troops.
	public class ReportHero
	{
		public string id;
		public string name;
		public int quality;
		public int level;
		public int num;
		public int maxnum;
	}

	public class ReportExp
	{
		public int sysid;
		public int level;
		public int levelup;
	}

	public ReportDetail reDetail;
	public string alliance_id;
}
