/*
 * Serializable settings for one level: its colour, weather, holes, enemy and prop alternates,
 * draw-distance offset, jumbotron mode and type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Level
{
	public string name = string.Empty;
	public Color color = new Color(0,0,0,1);
	public string weather = string.Empty;
	public bool holes = true;
	public string[] enemyStationaryAlternates = new string[]{};
	public string[] enemyRunningAlternates = new string[]{};
	public string[] enemyDivingAlternates = new string[]{};
	public string[] props = new string[]{};
	public float drawDistanceOffset;
	public string jumbotronMode = "3d";
	public string type = string.Empty;

	public Level(string n)
	{
		name = n;
	}

	/// <summary>
	/// For example, with type YardsTotal the level named Field matches the bare type, while any
	/// other level matches YardsTotal followed by its name.
	/// </summary>
	public virtual string GetPrefSuffix()
	{
		string suffix = name;
		if(suffix == "Field") suffix = string.Empty;

		return suffix;
	}
}
