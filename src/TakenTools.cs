using System.Security.Cryptography;
using System.Text;

public static class TakenTools
{
	/// <summary>
	/// The MD5 of the text in lower-case hex, as the web server checks it.
	/// </summary>
	public static string getSign (string text)
	{
		byte[] hash = MD5.HashData (Encoding.UTF8.GetBytes (text));
		StringBuilder sb = new StringBuilder ();
		foreach (byte b in hash) {
			sb.Append (b.ToString ("x2"));
		}
		return sb.ToString ();
	}
}
