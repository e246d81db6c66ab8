/// <summary>
/// One side of a battle round: its hero, level and troops left.
/// </summary>
public class Wow3ReportHero : BaseMonoBehaviour
{
	public UISprite progressSp;
	public UILabel nameTxt;
	public UILabel lvTxt;
	public UILabel numTxt;

	public void show (WorldWarData.ReportHero side)
	{
		nameTxt.text = HeroConstants.getHeroName (side.name, side.quality);
		lvTxt.text = string.Format (Manager.Language.GetString ("Wow3ReportHero.lvTxt"), side.level);
		numTxt.text = string.Format ("{0}/{1}", side.num, side.maxnum);
	}
}
