using UnityEngine;

[System.Serializable]
public class Gameplay : MonoBehaviour
{
	public int chancesToWin;
	public AudioSource sfxAww;
	public AudioSource sfxGameOver;
	[System.NonSerialized]
	public Player player;
	private bool gameOver;

	virtual public void Awake() {
		Startup.Init();
		// The character chosen in the shop runs this game; GR-366 when none was chosen.
		string character = PlayerPrefs.GetString("Player");
		if(character.Length == 0) character = "GR-366";
		GameObject instance = (GameObject)Instantiate(Resources.Load("Player/" + character, typeof(GameObject)));
		player = (Player)instance.GetComponent(typeof(Player));
		player.SetNewground(GameObject.Find("Newground"));
	}

	virtual public void LateUpdate() {
		// The jumbotron and the power-up bar follow the power-up in use.
		player.RenderCameraSpecials();
		// Bullet time runs the game at half speed until it ends; a popup's pause stays.
		if(Time.timeScale != 0) Time.timeScale = player.GetBulletTime() != 0 ? 0.5f : 1;
	}

	virtual public float GetLaneSpacing() {
		return 1.5f;
	}

	virtual public void OnGameOver() {
		if(gameOver) return;
		gameOver = true;

		int yards = (int)((Scroller)GameObject.Find("Scroller").GetComponent(typeof(Scroller))).GetYards();
		AddToTotal("Coins", player.GetMoney());
		if(yards > PlayerPrefs.GetInt("PersonalBest")) PlayerPrefs.SetInt("PersonalBest", yards);
		Achievements.Instance().CheckYardsTotal(AddToTotal("Yards" + Levels.Instance().selected.GetPrefSuffix(), yards));
		AddToTotal("EnemiesJumpedTotal", player.GetEnemiesJumped());
		AddToTotal("EnemiesKilledTotal", player.GetEnemiesKilled());
		AddToTotal("HolesJumpedTotal", player.GetHolesJumped());

		StartCoroutine(ColtsPromotion.Instance().OnGameOver());
	}

	private int AddToTotal(string key, int value) {
		// Saved totals stop at 99999999.
		int total = PlayerPrefs.GetInt(key) + value;
		if(total > 99999999) total = 99999999;
		PlayerPrefs.SetInt(key, total);
		return total;
	}

	virtual public void OnClick(string target) {
		// The way out of the field opens once the game is over.
		if(!gameOver) return;
		if(target == "BtnBack" || target == "BtnHome") Scenes.Instance().LoadScene("Title");
	}
}
