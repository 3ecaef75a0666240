using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectPools : MonoBehaviour
{
	private Enemy[] enemies;
	private Hole[] holes;
	[System.NonSerialized]
	static private ObjectPools instance;

	/// <summary>
	/// One enemy of each of the selected level's alternates.
	/// </summary>
	virtual public Enemy[] GetEnemies() {
		if(enemies == null) {
			Level level = Levels.Instance().selected;
			List<string> names = new List<string>(level.enemyStationaryAlternates);
			names.AddRange(level.enemyRunningAlternates);
			names.AddRange(level.enemyDivingAlternates);
			enemies = new Enemy[names.Count];
			for(int i = 0; i < enemies.Length; i++) enemies[i] = (Enemy)Make("Enemies/" + names[i]).GetComponent(typeof(Enemy));
		}
		return enemies;
	}

	/// <summary>
	/// Two holes on a level with holes, none elsewhere.
	/// </summary>
	virtual public Hole[] GetHoles() {
		if(holes == null) {
			holes = new Hole[Levels.Instance().selected.holes ? 2 : 0];
			for(int i = 0; i < holes.Length; i++) holes[i] = (Hole)Make("Holes/Hole").GetComponent(typeof(Hole));
		}
		return holes;
	}

	private GameObject Make(string path) {
		GameObject made = (GameObject)Instantiate(Resources.Load(path, typeof(GameObject)));
		// Pooled objects wait far behind the start until the Scroller places them on the field.
		made.transform.position = new Vector3(0, 0, -1000);
		return made;
	}

	static public ObjectPools Instance() {
		// Not kept: each game makes its own pools with its level's objects.
		if(instance == null) instance = new GameObject("ObjectPools").AddComponent<ObjectPools>();
		return instance;
	}
}
