// Stand-in for the game's server at http://game-service.example/: files are served from a folder,
// and contest reports are recorded.
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class GameServer
{
	static public string Root = Path.Combine(System.AppContext.BaseDirectory, "server");
	static public List<string> Reports = new List<string>();

	// Returns the reply's bytes, or null for a path the server does not hold.
	public static byte[] Answer(string url)
	{
		string path = url;
		int scheme = path.IndexOf("://");
		if(scheme >= 0)
		{
			path = path.Substring(scheme + 3);
			int slash = path.IndexOf('/');
			path = slash >= 0 ? path.Substring(slash + 1) : string.Empty;
		}
		int query = path.IndexOf('?');
		if(query >= 0) path = path.Substring(0, query);

		string[] parts = path.Split('/');
		if(path.StartsWith("push_notifications/services/game_on/") && parts.Length >= 5)
		{
			Reports.Add(parts[3] + " " + parts[4]);
			return Encoding.UTF8.GetBytes("1");
		}

		string file = Path.Combine(Root, path);
		if(!File.Exists(file)) return null;
		return File.ReadAllBytes(file);
	}
}
