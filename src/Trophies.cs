/*
 * Builds the achievements screen. Awake writes the yard and coin totals from PlayerPrefs, then
 * LoadTrophies reads the achievements XML resource and stacks one prefab row per entry in the
 * scroll pane, marking each unlocked badge. Start raises the bottom masks and the home button by
 * the cropped pixel count. The content slides in and out as on the other menu screens, and a click
 * leads to Title or MainMenu.
 */
using UnityEngine;

[System.Serializable]
public class Trophies : MonoBehaviour {
	
	public GameObject prefabTrophy;
	public GameObject prefabContest;
	private GameObject content;
	private string selected = string.Empty;
	private bool entered = false;
	private bool exited = false;
	
	public Trophies() {
		selected = string.Empty;
	}
	
	public virtual void  Awake(){
		Startup.Init();
		SingleTouch.Instance().EnableInput(false);
		content = transform.Find("Content").gameObject;
		((TextMesh)GameObject.Find("Yards").GetComponent(typeof(TextMesh))).text=Math2.GetIntFormatted(PlayerPrefs.GetInt("Yards"));
		((TextMesh)GameObject.Find("YardsNewYork").GetComponent(typeof(TextMesh))).text=Math2.GetIntFormatted(PlayerPrefs.GetInt("YardsNewYork"));
		((TextMesh)GameObject.Find("Coins").GetComponent(typeof(TextMesh))).text=Math2.GetIntFormatted(PlayerPrefs.GetInt("CoinsSpent"));
		((TextMesh)GameObject.Find("LabelYards").GetComponent(typeof(TextMesh))).text=((TextMesh)GameObject.Find("LabelYards").GetComponent(typeof(TextMesh))).text + "\n Redstone Field";
		((TextMesh)GameObject.Find("LabelYardsNewYork").GetComponent(typeof(TextMesh))).text=((TextMesh)GameObject.Find("LabelYardsNewYork").GetComponent(typeof(TextMesh))).text + "\n NYC";
		LoadTrophies();
		Vector3 position = content.transform.localPosition;
		// Content is lifted to 1364 after the rows are built, and AnimateEnter then eases it down
		// to 0.
		position.y = 1364;
		content.transform.localPosition = position;
	}
	
	public virtual void  Start(){
		// The full cropped value is added to the world y of both MaskBottoms, BtnHome and Below.
		float cropped = SingleTouch.Instance().GetCroppedPixels3();
		Transform accessories;
		Vector3 position = content.transform.Find("MaskBottom").position;
		position.y = position.y + cropped;
		content.transform.Find("MaskBottom").position = position;
		position = content.transform.Find("TopLayer").Find("BtnHome").position;
		position.y = position.y + cropped;
		content.transform.Find("TopLayer").Find("BtnHome").position = position;
		accessories = content.transform.Find("ScrollPaneAccessories");
		position = accessories.Find("MaskBottom").position;
		position.y = position.y + cropped;
		accessories.Find("MaskBottom").position = position;
		position = accessories.Find("Below").position;
		position.y = position.y + cropped;
		accessories.Find("Below").position = position;
	}
	
	public virtual void  Update(){
		AnimateEnter();
		AnimateExit();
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
		// Speed is 15 times the remaining distance, clamped to 100..2500 per second: 2500 from y
		// 1364, and 100 for the last few units.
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
		// Input, turned off in Awake, is restored only once the content has arrived.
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
		// Speed is the distance travelled from 0 times 15: it starts at 100 and reaches 2500 after
		// about 167 units.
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
		if  ((entered == false))
		{
			return;
		}
		if  ((selected != string.Empty))
		{
			return;
		}
		selected = target;
		Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
		for (int i = 0; (i < colliders.Length); i++)
		{
			((Collider)colliders[i]).enabled=false;
		}
		((UIScrollPane)GameObject.Find("ScrollPane").GetComponent(typeof(UIScrollPane))).enabled=false;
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
	
	private void  LoadTrophies(){
		// Each new row is first placed 58 units below the pane's origin.
		float space = 58;
		UIScrollPane scroll = (UIScrollPane)GameObject.Find("ScrollPane").GetComponent(typeof(UIScrollPane));
		Vector3 scrollPosition = scroll.transform.localPosition;
		scrollPosition.y = 200;
		scroll.transform.localPosition = scrollPosition;
		// The pane is moved to local y 200 and emptied before the rows are rebuilt.
		scroll.DestroyChildren();
		string doc = ((TextAsset)Resources.Load("XML/achievements", typeof(TextAsset))).text;
		XMLParser parser = new XMLParser();
		XMLNode xml = parser.Parse(doc);
		GameObject last = null;
		// Path selects every achievement element inside the first doc and achievements nodes.
		XMLNodeList achievements = xml.GetNodeList("doc>0>achievements>0>achievement");
		for (int i = 0; (i < achievements.length); i++)
		{
			XMLNode achievement = (XMLNode)achievements[i];
			string type = achievement.GetValue("@type");
			GameObject trophy = null;
			if  ((type == "Contest"))
			{
				trophy = (GameObject)Object.Instantiate(prefabContest);
			}
			else
			{
				trophy = (GameObject)Object.Instantiate(prefabTrophy);
			}
			trophy.transform.parent = scroll.transform;
			// From the second row on, a row's world y is set to that of the previous row's Rule2,
			// so rows stack downward with the spacing set by the prefab.
			trophy.transform.localPosition = new Vector3(0, -space, 0);
			if  (last)
			{
				Vector3 trophyPosition = trophy.transform.position;
				trophyPosition.y = last.transform.position.y;
				trophy.transform.position = trophyPosition;
			}
			((TextMesh)trophy.transform.Find("Label1").gameObject.GetComponent(typeof(TextMesh))).text=achievement.GetValue("@label1");
			((TextMesh)trophy.transform.Find("Label2").gameObject.GetComponent(typeof(TextMesh))).text=achievement.GetValue("@label2");
			// Wrapped by Text2.AddLineBreaks with a limit of 42.
			string description = Text2.AddLineBreaks(achievement.GetValue("@description"), 42);
			((TextMesh)trophy.transform.Find("Description").gameObject.GetComponent(typeof(TextMesh))).text=description;
			string reward = achievement.GetValue("@reward");
			((TextMesh)trophy.transform.Find("Reward").gameObject.GetComponent(typeof(TextMesh))).text=("Reward: " + Math2.GetIntFormatted(int.Parse(reward)) + " coins");
			GameObject badge = trophy.transform.Find("Icon").gameObject;
			badge.renderer.material.mainTexture=(Texture2D)Resources.Load(("Trophies/" + achievement.GetValue("@image")), typeof(Texture2D));
			// Unlocked state comes from the pref named "Achievement" + type + goal. A nonzero
			// value shifts the badge texture by half its width.
			if  ((PlayerPrefs.GetInt((("Achievement" + type) + achievement.GetValue("@goal"))) != 0))
			{
				Vector2 offset = badge.renderer.material.mainTextureOffset;
				offset.x = 0.5f;
				badge.renderer.material.mainTextureOffset = offset;
			}
			// Rule1 is hidden on the first row and Rule2 on every row, so rules appear only above
			// rows after the first.
			if  ((i == 0))
			{
				trophy.transform.Find("Rule1").gameObject.renderer.enabled=false;
			}
			last = trophy.transform.Find("Rule2").gameObject;
			last.renderer.enabled=false;
			if  ((i == (achievements.length - 1)))
			{
				// Runs after the last row only, so an XML with no achievements never calls
				// InitSmooth. The extent sums the absolute local y of the last Rule2 and the last
				// row.
				scroll.InitSmooth(Camera.main, UIScrollPane.Axis.Vertical, new Vector2(0, (767 - SingleTouch.Instance().GetCroppedPixels3())), new Vector2(0, (Mathf.Abs(last.transform.localPosition.y) + Mathf.Abs(trophy.transform.localPosition.y))));
			}
		}
	}
}
