// Stand-in for the Boo runtime (Boo.Lang): the members the game's scripts call.
using System.Collections;

namespace Boo.Lang
{
	public class Hash : Hashtable
	{
	}
}
