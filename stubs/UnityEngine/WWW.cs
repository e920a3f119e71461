// Stand-in for the Unity engine's WWW download and the game's remote server (remote.example) behind it.
// The remote-code page hands out paid goods, so it grants nothing ("0,0,0,0,0") unless a test sets
// another grant; the beta-PIN page is a licence check and always refuses ("0"). Nothing else answers.
namespace UnityEngine
{
	public class WWW
	{
		public string text;

		public WWW(string url)
		{
			text = RemoteServer.Answer(url);
		}
	}

	public static class RemoteServer
	{
		public const string EMPTY_GRANT = "0,0,0,0,0";
		public static string remoteCodeGrant = EMPTY_GRANT;

		public static string Answer(string url)
		{
			if (url.Contains("/BETA/"))
				return "0";
			if (url.Contains("/RemoteV2.aspx"))
				return remoteCodeGrant;
			return string.Empty;
		}
	}
}
