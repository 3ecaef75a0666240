using UnityEngine;

[System.Serializable]
public class Skins : MonoBehaviour
{
	public Texture2D player;
	[System.NonSerialized]
	static private Skins instance;

	virtual public void Awake() {
		// The skin of the character chosen in the shop.
		player = (Texture2D)Resources.Load("Skins/" + PlayerPrefs.GetString("Player"), typeof(Texture2D));
	}

	static public Skins Instance() {
		// Not kept, so each game loads the skin of the character chosen since.
		if(instance == null) instance = new GameObject("Skins").AddComponent<Skins>();
		return instance;
	}
}
