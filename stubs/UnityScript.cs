// Stand-in for the UnityScript runtime (UnityScript.Lang): the members the game's scripts call.
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public Array()
		{
		}

		public Array(ICollection items) : base(items)
		{
		}

		public static implicit operator Array(System.Array items)
		{
			return new Array(items);
		}

		public int length
		{
			get { return Count; }
		}

		public void Push(object value)
		{
			Add(value);
		}

		public object Shift()
		{
			object first = this[0];
			RemoveAt(0);
			return first;
		}

		public System.Array ToBuiltin(System.Type type)
		{
			return ToArray(type);
		}
	}

	public static class UnityBuiltins
	{
		// Reads the leading integer, as "12px" gives 12.
		public static int parseInt(string value)
		{
			return int.Parse(Regex.Match(value, @"^\s*[-+]?\d+").Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
