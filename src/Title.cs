/*
 * Drives the title screen: Awake lifts the content to y 1364 and AnimateEnter slides it down to 0.
 * The logos then slide in from the left, one after another. Update runs the three animations every
 * frame, and the entered, selected and exited flags gate which ones act. A click stores the button
 * in selected and disables every collider; AnimateExit then slides the content down to -1364 and
 * OnExit loads the scene for that button.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Title : MonoBehaviour {
	
	public GameObject[] logos;
	private float time = 0.0F;
	private int index = -1;
	private GameObject content;
	private string selected = string.Empty;
	private bool entered = false;
	private bool exited = false;
	private RssFeed rssFeed;
	/// <summary>
	/// Compared with the saved "NewCharacters" pref. While the pref is lower, input waits for the
	/// second logo to land, then the player pref is set and this value is stored, so that path runs
	/// once.
	/// </summary>
	private int newCharactersVersion = 3;
	
	public Title() {
		logos = new GameObject[0];
		index = -1;
		selected = string.Empty;
		newCharactersVersion = 3;
	}
	
	public virtual void  Awake(){
		Startup.Init();
		SingleTouch.Instance().EnableInput(false);
		// Half the cropped pixel count; Middle is raised by 0.75 of it and Bottom by twice it.
		float cropped = SingleTouch.Instance().GetCroppedPixels3() * 0.5f;
		content = transform.Find("Content").gameObject;
		GameObject middle;
		GameObject bottom;
		Vector3 contentPosition = content.transform.localPosition;
		contentPosition.y = 1364;
		content.transform.localPosition = contentPosition;
		middle = content.transform.Find("Middle").gameObject;
		bottom = content.transform.Find("Bottom").gameObject;
		rssFeed = (RssFeed)bottom.transform.Find("Rss").Find("Feed").gameObject.GetComponent(typeof(RssFeed));
		Vector3 middlePosition = middle.transform.position;
		middlePosition.y = middlePosition.y + (cropped * 0.75f);
		middle.transform.position = middlePosition;
		Vector3 bottomPosition = bottom.transform.position;
		bottomPosition.y = bottomPosition.y + (cropped * 2);
		bottom.transform.position = bottomPosition;
		for (int i = 0; (i < logos.Length); i++)
		{
			Vector3 logoPosition = logos[i].transform.localPosition;
			// Each logo starts 788 units left of where it was placed, and AnimateLogos moves it
			// right until x reaches 0.
			logoPosition.x = logoPosition.x - 788;
			logos[i].transform.localPosition = logoPosition;
		}
	}
	
	public virtual void  Start(){
		// With several levels, the default Field choice is cleared so that Play opens the level
		// popup first.
		if  ((Levels.Instance().levels.Length > 1))
		{
			Levels.Instance().Select(string.Empty);
		}
	}
	
	public virtual void  Update(){
		AnimateLogos();
		AnimateEnter();
		AnimateExit();
	}
	
	public virtual void  AnimateLogos(){
		// Logos stay still until the slide-in ends, keep moving after a button is chosen, and stop
		// once the exit finishes.
		if  (((!entered) && ((selected == string.Empty))))
		{
			return;
		}
		if  (exited)
		{
			return;
		}
		time=time + Time.deltaTime;
		// index holds the highest logo that is moving: logo 0 starts at once and logo 1 after 0.5
		// s, so logos must hold at least two entries. time is capped at 10.
		if  (((index < 0) && (time >= 0)))
		{
			index++;
		}
		if  (((index < 1) && (time >= 0.5f)))
		{
			index++;
		}
		if  ((time > 10))
		{
			time = 10;
		}
		if  ((index < 0))
		{
			return;
		}
		// Speed is 20 times the remaining distance, clamped to 100..5000 per second. At x -788
		// that is 15760, clamped to 5000; at x -3 it is 60, raised to 100. Overshooting x is set
		// to exactly 0.
		for (int i = 0; (i <= index); i++)
		{
			GameObject logo = logos[i];
			float target = 0;
			float off = Mathf.Abs((logo.transform.localPosition.x - target));
			off *= 20;
			if  ((off > 5000))
			{
				off = 5000;
			}
			if  ((off < 100))
			{
				off = 100;
			}
			float x = (logo.transform.localPosition.x + (off * Time.deltaTime));
			if  ((x > target))
			{
				x = target;
			}
			Vector3 logoPosition = logo.transform.localPosition;
			logoPosition.x = x;
			logo.transform.localPosition = logoPosition;
			// The exact equality holds because x is assigned target on arrival.
			if  (((((i == 1) && ((x == target))) && (PlayerPrefs.GetInt("NewCharacters") < newCharactersVersion))))
			{
				SingleTouch.Instance().EnableInput(true);
				PlayerPrefs.SetString("Player", "GR-366");
				PlayerPrefs.SetInt("NewCharacters", newCharactersVersion);
			}
		}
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
		// Speed is 15 times the remaining distance, clamped to 100..2500. From y 1364 the first
		// frames move at 2500 per second; at y 5 the speed is 75, raised to 100.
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
		// Empty branch: on the first run input stays off here, and AnimateLogos enables it once
		// the second logo lands.
		if  ((PlayerPrefs.GetInt("NewCharacters") < newCharactersVersion))
		{
		}
		else
		{
			SingleTouch.Instance().EnableInput(true);
		}
		// Reached only on the frame entered becomes true, because later calls return at the top.
		StartCoroutine(OnEnter());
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
		// Speed grows with the distance already travelled from 0: off is 1364 - |y + 1364|. At y 0
		// that is 0, raised to 100; at y -500 it is 500 × 15 = 7500, capped at 2500.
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
			// Runs once, on the frame exited becomes true.
			OnExit();
		}
	}
	
	public virtual void  OnClick(string target){
		if  ((target == "BtnBack"))
		{
			// Back quits in any state, even during the slide-in.
			Application.Quit();
		}
		else
		{
			// Clicks before the slide-in ends, or after a button was chosen, are dropped, so only
			// one selection is made.
			if  ((entered == false))
			{
				return;
			}
			if  ((selected != string.Empty))
			{
				return;
			}
			string scheme;
			if  ((target == "BtnPlay"))
			{
				scheme = PlayerPrefs.GetString("ControlScheme");
				// An unset pref reads as an empty string, so Play opens the control-scheme popup
				// instead of leaving the screen.
				if  ((((scheme == null) || scheme == string.Empty) || (scheme == string.Empty)))
				{
					Sound.Instance().sfxClickButton.Play();
					Popups.Instance().Open("Popups/PopupDefaultControlScheme");
					return;
				}
				// With several levels and none selected, Play opens the level popup and the screen
				// stays.
				if  ((((Levels.Instance().levels.Length > 1) && (Levels.Instance().selected == null))))
				{
					Popups.Instance().Open("Popups/PopupSelectLevel");
					return;
				}
			}
			// Setting selected stops AnimateEnter and starts AnimateExit on the next frame.
			selected = target;
			Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
			for (int i = 0; (i < colliders.Length); i++)
			{
				((Collider)colliders[i]).enabled=false;
			}
			// Sound plays unless several levels exist and one is selected.
			if  ((((Levels.Instance().levels.Length < 2) || (Levels.Instance().selected == null))))
			{
				Sound.Instance().sfxClickButton.Play();
			}
		}
	}
	
	public virtual void  OnExit(){
		// Any other stored name finishes the exit without loading a scene.
		string switchValue = selected;
		if  ((switchValue == "BtnMore"))
		{
			Scenes.Instance().LoadScene("MainMenu");
		}
		else
		if  ((switchValue == "BtnPlay"))
		{
			Scenes.Instance().LoadScene("LoadingWebAdvertisement");
		}
		else
		if  ((switchValue == "BtnShop"))
		{
			Scenes.Instance().LoadScene("Shop");
		}
	}
	
	public virtual void  OnClickSocialMedia(string target){
		string switchValue = target;
		if  ((switchValue == "BtnFacebook"))
		{
			SocialMedia.FacebookShareGame();
		}
		else
		if  ((switchValue == "BtnTwitter"))
		{
			SocialMedia.TwitterShareGame();
		}
	}
	
	/// <summary>
	/// Waits 0.1 s after the slide-in, then starts the download on the RssFeed found in Awake.
	/// </summary>
	private IEnumerator OnEnter(){
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(rssFeed.LoadFeed());
	}
}
