// A row of the config table error_code.
public class error_code
{
	public int id;
	public string msg;
}
