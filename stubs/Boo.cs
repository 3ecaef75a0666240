// Stand-in for the Boo runtime (Boo.Lang): the members the game's scripts call.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string left, object right)
		{
			return left + right;
		}
	}
}
