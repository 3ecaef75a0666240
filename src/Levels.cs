/*
 * Awake builds a fixed table of four levels, each a Level with its own enemy alternates, weather,
 * props, draw offset or type. Select then marks one entry, by name, as selected. Access goes
 * through Instance, which creates the component on first use and keeps it across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class Levels : MonoBehaviour {
	public Level selected;
	public Level[] levels;
	
	[System.NonSerialized]
	private static Levels instance;
	
	public Levels() {
		levels = new Level[0];
	}
	
	public virtual void  Awake(){
		global::UnityScript.Lang.Array levelList = new global::UnityScript.Lang.Array();
		Level level = null;
		level = new Level("Field");
		level.enemyStationaryAlternates = new string[] {
				"Referee", 
				"Bench"
			}
;
		level.enemyRunningAlternates = new string[] {
				"ChickenSuit"
			}
;
		level.enemyDivingAlternates = new string[] {
				"Cooler"
			}
;
		// Holes are turned off for Field and NewYork. Snow keeps the Level default.
		level.holes = false;
		levelList.Push(level);
		level = new Level("Snow");
		level.color = new Color((46f / 255f), (45f / 255f), (150f / 255f), 1);
		level.weather = "Snow";
		level.enemyStationaryAlternates = new string[] {
				"Referee", 
				"Bench"
			}
;
		level.enemyRunningAlternates = new string[] {
				"ChickenSuit"
			}
;
		level.enemyDivingAlternates = new string[] {
				"Cooler"
			}
;
		levelList.Push(level);
		level = new Level("NewYork");
		level.enemyStationaryAlternates = new string[] {
				"Policeman", 
				"Roadblock"
			}
;
		level.enemyRunningAlternates = new string[] {
				"ChickenSuit"
			}
;
		level.enemyDivingAlternates = new string[] {
				"Roadblock"
			}
;
		level.holes = false;
		level.props = new string[] {
				"g_tile1", 
				"g_tile2", 
				"g_tile3", 
				"g_tile4", 
				"g_tile5"
			}
;
		level.drawDistanceOffset = 15;
		level.jumbotronMode = "2d";
		levelList.Push(level);
		// Only type is set here, so FlappyBird keeps every other Level default.
		level = new Level("FlappyBird");
		level.type = "MiniGame";
		levelList.Push(level);
		levels = (Level[])levelList.ToBuiltin(typeof(Level));
		// Field is the default choice; Title.Start clears it again when more than one level
		// exists.
		Select("Field");
	}
	
	/// <summary>
	/// Linear search on level.name; a name matching no level, such as the empty string Title
	/// passes, leaves selected null, which Title reads as no level chosen.
	/// </summary>
	public virtual void  Select(string value){
		for (int i = 0; (i < levels.Length); i++)
		{
			Level level = levels[i];
			if  ((level.name == value))
			{
				selected = level;
				return;
			}
		}
		selected = null;
	}
	
	public static Levels Instance(){
		if  ((instance == null))
		{
			instance = (Levels)new GameObject("Levels").AddComponent(typeof(Levels));
			DontDestroyOnLoad(instance);
		}
		return instance;
	}
}
