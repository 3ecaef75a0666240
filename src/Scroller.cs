using UnityEngine;

[System.Serializable]
public class Scroller : MonoBehaviour
{
	private Gameplay gameplay;
	private Player player;
	private float startZ;
	private float nextZ;
	private int yards;

	/// <summary>
	/// One unit run forward is one yard.
	/// </summary>
	virtual public float GetYards() {
		if(!FindPlayer()) return 0;
		return player.transform.position.z - startZ;
	}

	virtual public void Update() {
		if(!FindPlayer()) return;

		int run = (int)GetYards();
		if(run > yards) {
			yards = run;
			Achievements.Instance().CheckYardsInOneRun(yards);
		}

		// Whatever the player has left more than 5 yards behind comes round again ahead.
		float behind = player.transform.position.z - 5;
		Enemy[] enemies = ObjectPools.Instance().GetEnemies();
		for(int i = 0; i < enemies.Length; i++) {
			if(enemies[i].transform.position.z >= behind) continue;
			Place(enemies[i].transform);
			enemies[i].Rearm();
		}
		Hole[] holes = ObjectPools.Instance().GetHoles();
		for(int i = 0; i < holes.Length; i++) {
			if(holes[i].transform.position.z < behind) Place(holes[i].transform);
		}
	}

	private void Place(Transform target) {
		// At least 20 yards ahead of the player and 5 to 10 past the last one placed, in a random lane.
		nextZ = Mathf.Max(nextZ, player.transform.position.z + 20) + Random.Range(5.0f, 10.0f);
		target.position = new Vector3(Random.Range(-1, 2) * gameplay.GetLaneSpacing(), 0, nextZ);
	}

	private bool FindPlayer() {
		if(!player) {
			gameplay = (Gameplay)GameObject.FindWithTag("Scene").GetComponent(typeof(Gameplay));
			player = gameplay.player;
			if(player) startZ = player.transform.position.z;
		}
		return player;
	}
}
