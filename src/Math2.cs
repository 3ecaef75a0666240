using UnityEngine;

public static class Math2
{
	static Math2()
	{
	}
	
	/// <summary>
	/// Returns the point on the circumference of a circle
	/// </summary>
	public static Vector2 GetCircumferencePoint(Vector2 o, float r, float a)
	{
		// a is in degrees; e.g. a = 90 gives the point r above o.
		float x = o.x + r * Mathf.Cos(a*Mathf.PI/180);
	    float y = o.y + r * Mathf.Sin(a*Mathf.PI/180);
	    
	    return new Vector2(x, y);
	}
	
	/// <summary>
	/// Formats an int to add a comma and a length of 3 chrs
	/// </summary>
	public static string GetIntFormatted(int value)
    {
       if(value > 999)
       {
       	// "0,0" groups thousands with the current culture's separator; e.g. 12345 gives "12,345".
       	return value.ToString("0,0");
       }
       
       return value.ToString();
    }

    /// <summary>
    /// Determines whether a circle is inside a rectangle
    /// </summary>	
    public static bool IsCircleInsideRectangle(Vector2 origin, float radius, Rect rect)
	{
		// Strict comparisons, so a circle touching an edge counts as outside.
		if((origin.x + radius < rect.xMax) && (origin.x - radius > rect.xMin) && (origin.y + radius < rect.yMax) && (origin.y - radius > rect.yMin))
		{
			return true;
		}
		
		return false;
	}
}
