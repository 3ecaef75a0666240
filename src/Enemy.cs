using UnityEngine;

[System.Serializable]
public class Enemy : MonoBehaviour
{
	public int penalty = -10;
	private bool dead;
	private bool met;
	private Player player;

	virtual public void Update() {
		if(!player) player = ((Gameplay)GameObject.FindWithTag("Scene").GetComponent(typeof(Gameplay))).player;
		if(met || player.GetDead()) return;

		// Met when the player runs into it in its lane without jumping over it.
		Vector3 offset = player.transform.position - transform.position;
		if(Mathf.Abs(offset.x) >= 0.5f || Mathf.Abs(offset.z) > 0.5f || player.transform.position.y >= 0.5f) return;
		met = true;

		if(player.GetInvincible() != 0 || player.GetBoost() != 0) {
			dead = true;
			player.OnEnemyKilled();
		}
		else player.Damage("HitFront", 0, this);
	}

	virtual public bool GetDead() {
		return dead;
	}

	/// <summary>
	/// Alive again and ready to meet the player, when it is placed ahead once more.
	/// </summary>
	virtual public void Rearm() {
		dead = false;
		met = false;
	}
}
