/*
 * Wraps text to a character limit. `<br>` and `<br/>` become newlines, and slashes get spaces
 * around them so they can break. If any line break exists, the first line is pulled out as a
 * heading, wrapped two characters narrower by recursion and put in bold tags above a blank line.
 * The rest is packed greedily, word by word, into lines of at most `limit` characters.
 */
using UnityEngine;

public static class Text2
{
	static Text2()
	{
	}
	
	/// <summary>
	/// Wrap a long string by inserting new line chrs.
	/// </summary>
	public static string AddLineBreaks(string value, int limit)
	{
		value = value.Replace("<br>", "\n");
		value = value.Replace("<br/>", "\n");
		value = value.Replace("/", " / ");
		
		// A newline becomes the `‼` marker so the heading can be cut off with one `Split`.
		value = value.Replace("\n", "‼");

		string[] firstSplit = value.Split('‼');
		string bold = string.Empty;
		    
		if(firstSplit.Length > 1)
		    bold =  firstSplit[0];
		
		// Removes every "heading + marker" occurrence, not just the first; other breaks are turned
		// back into newlines.
		value = value.Replace(bold + "‼", string.Empty);
		value = value.Replace("‼", "\n");
		
		// A text with no heading that already fits is returned without wrapping.
		if(value.Length <= limit && bold.Length == 0)
		{
			return value;
		}
		
		// The text splits only on spaces, so newlines left after the heading stay inside words and
		// count toward line length.
		string[] splitted = value.Split(' ');

		System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
		lines.Add(string.Empty);
		
		for(int i = 0; i < splitted.Length; i++)
		{
			string word = splitted[i];

			string lastLine = lines[lines.Count-1];
			
			string space = string.Empty;
			if(lastLine.Length != 0) space = " ";
			
			string newLine = lastLine + space + word;
			// With limit 10, "aaaa bbbb cccc" gives "aaaa bbbb" (9 characters), then "cccc". A
			// word longer than the limit still goes on its own line.
			if(newLine.Length > limit && lastLine.Length != 0)
			{
				lines.Add(word);
			}
			else
			{
				lines[lines.Count-1] = newLine;
			}
			
		}

		string output = string.Empty;
		
		for(int i = 0; i < lines.Count; i++)
		{
			if(i != 0) output += "\n";
			
			output += lines[i];
		}
		
		if(bold.Length != 0)
		    output = "<b>" + AddLineBreaks(bold, limit-2) + "</b>\n\n" + output;
		
		return output;
	}
}
