using UnityEngine;

public static class Graphics2
{
    	// Returns whether quality settings indicate low specs
    static public bool IsLowSpec()
    {
        // Always false whatever the quality settings are.
        return false; //try to keep graphics high at all times
    }
}
