/*
 * Runs the leaderboard screen: the content slides in from y 1364, and a click slides it out to
 * -1364 and loads Title or MainMenu, using the same flags as the title screen. Scores are filled
 * by polling: OnClickBtnToggleCategory puts "Downloading scores..." in the names text and starts
 * Leaderboards.LoadGlobalScores. On each Update, Scores waits while that text is shown and
 * connection is nonzero, then writes the rows or a status line. Start shows the saved personal
 * best.
 */
using UnityEngine;

[System.Serializable]
public class TopScores : MonoBehaviour {
	
	private GameObject content;
	private string selected = string.Empty;
	private bool entered = false;
	private bool exited = false;
	private TextMesh txtNames;
	private TextMesh txtScores;
	private string category = string.Empty;
	private GameObject btnToggleCategory;
	
	public TopScores() {
		selected = string.Empty;
		category = string.Empty;
	}
	
	public virtual void  Awake(){
		Startup.Init();
		SingleTouch.Instance().EnableInput(false);
		content = transform.Find("Content").gameObject;
		Vector3 position = content.transform.localPosition;
		// Content starts at y 1364 and AnimateEnter eases it down to 0.
		position.y = 1364;
		content.transform.localPosition = position;
		txtNames = (TextMesh)content.transform.Find("TxtNames").gameObject.GetComponent(typeof(TextMesh));
		txtScores = (TextMesh)content.transform.Find("TxtScores").gameObject.GetComponent(typeof(TextMesh));
		btnToggleCategory = content.transform.Find("BtnToggleCategory").gameObject;
		// category is still empty here, so this call passes the in-progress guard and always
		// starts a "Game" download.
		OnClickBtnToggleCategory();
	}
	
	public virtual void  Start(){
		string p = string.Empty;
		int s = PlayerPrefs.GetInt("PersonalBest");
		// A best of 0, which is also what a missing pref returns, shows "N/A".
		if  ((s != 0))
		{
			p = (Math2.GetIntFormatted(s) + "  yds");
		}
		else
		{
			p = "N/A";
		}
		((TextMesh)content.transform.Find("TxtPlayer").gameObject.GetComponent(typeof(TextMesh))).text=p;
	}
	
	public virtual void  Update(){
		AnimateEnter();
		AnimateExit();
		Scores();
	}
	
	public virtual void  AnimateEnter(){
		if  (entered)
		{
			return;
		}
		if  ((selected != string.Empty))
		{
			return;
		}
		float target = 0;
		// Speed is 15 times the remaining distance, clamped to 100..2500 per second; the slide
		// starts at 2500 and slows near 0.
		float off = Mathf.Abs((content.transform.localPosition.y - target));
		off *= 15;
		if  ((off > 2500))
		{
			off = 2500;
		}
		if  ((off < 100))
		{
			off = 100;
		}
		float y = (content.transform.localPosition.y - (off * Time.deltaTime));
		if  ((y <= target))
		{
			y = target;
			entered = true;
		}
		Vector3 position = content.transform.localPosition;
		position.y = y;
		content.transform.localPosition = position;
		if  ((entered == false))
		{
			return;
		}
		// Input, turned off in Awake, returns only once the content reaches 0.
		SingleTouch.Instance().EnableInput(true);
	}
	
	public virtual void  AnimateExit(){
		if  (exited)
		{
			return;
		}
		if  ((selected == string.Empty))
		{
			return;
		}
		float target = -1364;
		// Speed grows with the distance travelled from 0: it starts at 100 and reaches the 2500
		// cap after about 167 units.
		float off = (Mathf.Abs(target) - Mathf.Abs((content.transform.localPosition.y - target)));
		off *= 15;
		if  ((off > 2500))
		{
			off = 2500;
		}
		if  ((off < 100))
		{
			off = 100;
		}
		float y = (content.transform.localPosition.y - (off * Time.deltaTime));
		if  ((y <= target))
		{
			y = target;
			exited = true;
		}
		Vector3 position = content.transform.localPosition;
		position.y = y;
		content.transform.localPosition = position;
		if  (exited)
		{
			OnExit();
		}
	}
	
	public virtual void  OnClick(string target){
		// No clicks are taken before the slide-in ends, and only the first click counts.
		if  ((entered == false))
		{
			return;
		}
		if  ((selected != string.Empty))
		{
			return;
		}
		// Any name is stored, but OnExit loads a scene only for BtnHome and BtnBack.
		selected = target;
		Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
		for (int i = 0; (i < colliders.Length); i++)
		{
			((Collider)colliders[i]).enabled=false;
		}
		Sound.Instance().sfxClickButton.Play();
	}
	
	public virtual void  OnExit(){
		string switchValue = selected;
		if  ((switchValue == "BtnHome"))
		{
			Scenes.Instance().LoadScene("Title");
		}
		else
		if  ((switchValue == "BtnBack"))
		{
			Scenes.Instance().LoadScene("MainMenu");
		}
	}
	
	private void  Scores(){
		// The placeholder text doubles as the waiting flag; once it is replaced, this method does
		// nothing until the next toggle sets it again.
		if  (txtNames.text == "Downloading scores...")
		{
			// A connection of 0 is taken as finished. The result is then either globalScores or,
			// when that is empty, the raw reply.
			if  (Leaderboards.Instance().connection == 0)
			{
				if  ((Leaderboards.Instance().globalScores.Length != 0))
				{
					txtNames.text = string.Empty;
					txtScores.text = string.Empty;
					for (int i = 0; (i < Leaderboards.Instance().globalScores.Length); i++)
					{
						ScoreData score = Leaderboards.Instance().globalScores[i];
						if  ((i > 0))
						{
							txtNames.text +=  "\n";
							txtScores.text +=  "\n";
						}
						string name = score.player;
						// Names are cut to their first three characters, and scores above
						// 9,999,999 are capped at that value before formatting.
						if  ((name.Length > 3))
						{
							name = name.Substring(0, 3);
						}
						txtNames.text +=  name;
						if  ((score.score > 9999999))
						{
							score.score = 9999999;
						}
						txtScores.text +=  (Math2.GetIntFormatted((int)score.score) + "  yds");
					}
				}
				else
				{
					// A raw reply of "none" leaves an empty list; any other empty result shows the
					// error text.
					if  ((Leaderboards.Instance().globalScoresRaw == "none"))
					{
						txtNames.text = string.Empty;
					}
					else
					{
						txtNames.text = "Unable to download.";
					}
				}
			}
		}
	}
	
	public virtual void  OnClickSocialMedia(string target){
		// Missing best reads as 0 and is shared as is.
		int best = PlayerPrefs.GetInt("PersonalBest");
		string switchValue = target;
		if  ((switchValue == "BtnFacebook"))
		{
			SocialMedia.FacebookShareBest(best);
		}
		else
		if  ((switchValue == "BtnTwitter"))
		{
			SocialMedia.TwitterShareBest(best);
		}
	}
	
	public virtual void  OnClickBtnToggleCategory(){
		// A toggle is ignored while a download is in progress, so requests never overlap. The first
		// call starts one even so: a download left running by an earlier visit died with its scene.
		if  ((Leaderboards.Instance().connection != 0) && (category != string.Empty))
		{
			return;
		}
		// Both texts are cleared, and the placeholder re-arms Scores for the new download.
		txtNames.text = string.Empty;
		txtScores.text = string.Empty;
		txtNames.text = "Downloading scores...";
		// The toggle alternates Game and Monthly; from empty it picks Game.
		if  ((category == "Game"))
		{
			category = "Monthly";
		}
		else
		if  ((category == "Monthly"))
		{
			category = "Game";
		}
		if  ((category == string.Empty))
		{
			category = "Game";
		}
		StartCoroutine(Leaderboards.Instance().LoadGlobalScores(category));
		string switchValue = category;
		// The button texture is shifted by half its width for Monthly and reset for Game, so each
		// category shows a different half.
		if  ((switchValue == "Game"))
		{
			Vector2 offset = btnToggleCategory.renderer.material.mainTextureOffset;
			offset.x = 0;
			btnToggleCategory.renderer.material.mainTextureOffset = offset;
		}
		else
		if  ((switchValue == "Monthly"))
		{
			Vector2 offset = btnToggleCategory.renderer.material.mainTextureOffset;
			offset.x = 0.5f;
			btnToggleCategory.renderer.material.mainTextureOffset = offset;
		}
	}
}
