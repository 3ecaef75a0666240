using UnityEngine;

[System.Serializable]
public class Hole : MonoBehaviour
{
	private BoxCollider boxCollider;

	virtual public void Awake() {
		boxCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		// Wider and longer than the player's circle, so a player running in its lane drops in.
		boxCollider.size = new Vector3(2, 0.1f, 3);
	}

	virtual public BoxCollider GetBoxCollider() {
		return boxCollider;
	}
}
