/*
 * Runs the shop scene by building product rows from the shop XML resource, enabling or dimming
 * their buttons from coin, slot and ownership values in PlayerPrefs, and applying purchases back
 * to those values. Awake builds the rows, Update slides the content in and counts the coin display
 * towards its target, and each purchase or character choice re-runs RenderProducts. A click on a
 * navigation button stores its name in selected, which blocks further clicks and starts the slide
 * out; when that finishes, OnExit loads the matching scene.
 */
using UnityEngine;


[System.Serializable]
public class Shop : MonoBehaviour
{
	public GameObject prefabProduct;
	public GameObject prefabProductCharacter;
	public AudioSource sfxBuy;
	
	GameObject content;
	/// <summary>
	/// Empty until a navigation button is clicked; a non-empty value stops the enter animation and
	/// drives the exit animation.
	/// </summary>
	string selected;
	bool entered;
	bool exited;
	TextMesh txtCoins;
	float currentCoinsDisplay;
	float targetCoinsDisplay;
	
	
	public Shop() {
		selected = string.Empty;
	}
	
	
	public virtual void Awake()
	{
		Startup.Init();
		
		SingleTouch.Instance().EnableInput(false);
		content = transform.Find("Content").gameObject;
		txtCoins = (TextMesh)GameObject.Find("Coins").GetComponent(typeof(TextMesh));
		
		LoadProducts();
		Vector3 contentPos = content.transform.localPosition;
		// Starts the content one full height (1364) above its resting place so AnimateEnter can
		// slide it down to 0.
		contentPos.y = 1364;
		content.transform.localPosition = contentPos;
		RenderProducts();
		
		CalculateTargetCoins();
		// Setting current equal to target shows the saved balance at once instead of counting up
		// from zero on entry.
		currentCoinsDisplay = targetCoinsDisplay;
		AnimateCoins();
	}
	
	
	public virtual void Start()
	{
		// Each element below is moved up by this same amount, read once from the returned value.
		float height = SingleTouch.Instance().GetCroppedPixels3();
		Vector3 pos;
		
		float posY = content.transform.Find("MaskBottom").position.y+height;
		pos = content.transform.Find("MaskBottom").position;
		pos.y = posY;
		content.transform.Find("MaskBottom").position = pos;
		
		Transform topLayer = content.transform.Find("TopLayer");
		posY = topLayer.Find("BtnHome").position.y+height;
		pos = topLayer.Find("BtnHome").position;
		pos.y = posY;
		topLayer.Find("BtnHome").position = pos;
		
		posY = topLayer.Find("BtnRedeemCode").position.y+height;
		pos = topLayer.Find("BtnRedeemCode").position;
		pos.y = posY;
		topLayer.Find("BtnRedeemCode").position = pos;
		
		
		Transform scroll = content.transform.Find("ScrollPaneAccessories");
		
		posY = scroll.Find("MaskBottom").position.y+height;
		pos = scroll.Find("MaskBottom").position;
		pos.y = posY;
		scroll.Find("MaskBottom").position = pos;
		
		posY = scroll.Find("Below").position.y+height;
		pos = scroll.Find("Below").position;
		pos.y = posY;
		scroll.Find("Below").position = pos;
	}
	
	
	public virtual void Update()
	{
		AnimateEnter();
		AnimateExit();
		AnimateCoins();
	}
	
	
	public virtual void AnimateEnter()
	{
		// Input stays disabled from Awake until this slide reaches 0.
		if(entered) return;
		if(selected.Length > 0) return;
		
		float target = 0;
		// Speed is 15 times the remaining distance, clamped to 100..2500 units per second, so it
		// eases in; from 1364 it starts at the 2500 cap and slows to 100 near 0.
		float speed = Mathf.Abs(content.transform.localPosition.y-target);
		speed *= 15;
		if(speed > 2500) speed = 2500;
		if(speed < 100) speed = 100;
		float dy = content.transform.localPosition.y-speed*Time.deltaTime;
		
		if(dy <= target)
		{
			dy = target;
			entered = true;
		}
		
		Vector3 pos = content.transform.localPosition;
		pos.y = dy;
		content.transform.localPosition = pos;
		if(entered) SingleTouch.Instance().EnableInput(true);
	}
	
	
	public virtual void AnimateExit()
	{
		if(exited) return;
		if(selected.Length == 0) return;
		
		float target = -1364;
		// Speed grows as the content moves away from 0: at y 0 it is 1364-1364=0, clamped up to
		// 100; by y -682 it is 682*15, clamped to 2500, so the exit accelerates.
		float speed = Mathf.Abs(target)-Mathf.Abs(content.transform.localPosition.y-target);
		speed *= 15;
		if(speed > 2500) speed = 2500;
		if(speed < 100) speed = 100;
		float dy = content.transform.localPosition.y-speed*Time.deltaTime;
		
		if(dy <= target)
		{
			dy = target;
			exited = true;
		}
		
		Vector3 pos = content.transform.localPosition;
		pos.y = dy;
		content.transform.localPosition = pos;
		if(exited) OnExit();
	}
	
	
	public virtual void OnClick(string target)
	{
		if(!entered) return;
		// Only the first click is taken; disabling every child collider and the scroll pane below
		// freezes the shop while it slides out.
		if(selected.Length > 0) return;
		
		selected = target;
		
		Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
		for(int i=0; i<colliders.Length; i++) (colliders[i] as Collider).enabled = false;
		
		UIScrollPane sp = (UIScrollPane)GameObject.Find("ScrollPane").GetComponent(typeof(UIScrollPane)); 
		sp.enabled = false;
		
		
		Sound.Instance().sfxClickButton.Play();
	}
	
	
	public virtual void OnExit()
	{
		// Names other than these two leave the scene where it is.
		switch(selected)
		{
			case "BtnHome":
				Scenes.Instance().LoadScene("Title");
				break;
			
			case "BtnBack":
				Scenes.Instance().LoadScene("MainMenu");
				break;
		}
	}
	
	
	public virtual void CalculateTargetCoins()
	{
		int coins = PlayerPrefs.GetInt("Coins");
		targetCoinsDisplay = coins;
	}
	
	
	void LoadProducts()
	{
		// Each row is first placed 58 units below the scroll pane origin, then moved to its
		// predecessor's height when there is one.
		float offsetY = 58f;
		
		UIScrollPane sp = (UIScrollPane)GameObject.Find("ScrollPane").GetComponent(typeof(UIScrollPane));
		Vector3 spPos = sp.transform.localPosition;
		spPos.y = 236;
		sp.transform.localPosition = spPos;
		sp.DestroyChildren();
		
		string xml = ((TextAsset)Resources.Load("XML/shop", typeof(TextAsset))).text;
		
		XMLParser parser = new XMLParser();
		XMLNode document = parser.Parse(xml);
		XMLNodeList nodes = document.GetNodeList("doc>0>products>0>product");
		
		GameObject itemNext = null;
		GameObject itemPrev = null;
		GameObject itemSlot = null;
		bool first = true;
		for(int i=0; i<nodes.length; i++)
		{
			XMLNode node = nodes[i] as XMLNode;
			string type = node.GetValue("@type");
			
			// Only "Character" rows use the character prefab; every other type uses the general
			// product prefab.
			if(type == "Character") itemNext = (GameObject)Object.Instantiate(prefabProductCharacter);
			else itemNext = (GameObject)Object.Instantiate(prefabProduct);
			
			itemNext.transform.parent = sp.transform;
			itemNext.transform.localPosition = new Vector3(0, -offsetY, 0);
			
			if(itemPrev)
			{
				// Every "Slot" row after the first takes the first slot row's height, so slot
				// offers stack at one place and RenderProducts shows one of them by shifting the
				// rest sideways.
				if(type == "Slot" && itemSlot)
				{
					float posY = itemSlot.transform.position.y;
					Vector3 pos = itemNext.transform.position;
					pos.y = posY;
					itemNext.transform.position = pos;
				}
				else
				{
					float posY = itemPrev.transform.position.y;
					Vector3 pos = itemNext.transform.position;
					pos.y = posY;
					itemNext.transform.position = pos;
				}
			}
			
			// Holds the first slot row for the whole loop.
			if(type == "Slot" && !itemSlot) itemSlot = itemNext;
			
			string label1 = node.GetValue("@label1");
			TextMesh txt1 = (TextMesh)itemNext.transform.Find("Label1").gameObject.GetComponent(typeof(TextMesh));
			txt1.text = label1;
			
			TextMesh txt2 = (TextMesh)itemNext.transform.Find("Label2").gameObject.GetComponent(typeof(TextMesh));
			txt2.text = node.GetValue("@label2");
			
			string description = node.GetValue("@description");
			description = Text2.AddLineBreaks(description, 42);
			TextMesh txtDescription = (TextMesh)itemNext.transform.Find("Description").gameObject.GetComponent(typeof(TextMesh));
			txtDescription.text = description;
			
			string cost = node.GetValue("@cost");
			TextMesh txtCost = (TextMesh)itemNext.transform.Find("Cost").gameObject.GetComponent(typeof(TextMesh));
			// A cost of "0" leaves the cost label empty; any other value must parse as an int or
			// int.Parse throws.
			if(cost == "0") txtCost.text = string.Empty;
			else txtCost.text = "Cost: " + Math2.GetIntFormatted(int.Parse(cost));
			
			UIButton bb = (UIButton)itemNext.transform.Find("BtnBuy").gameObject.GetComponent(typeof(UIButton));
			bb.upArgument = node.GetValue("@type");
			
			string image = node.GetValue("@image");
			itemNext.transform.Find("Icon").gameObject.renderer.material.mainTexture = (Texture2D)Resources.Load("Shop/" + image, typeof(Texture2D));
			
			// Rule1 is hidden on the first row and on every slot row after the first.
			if(i == 0 || (type == "Slot" && !first))
			{
				itemNext.transform.Find("Rule1").gameObject.renderer.enabled = false;
			}
			if(type == "Slot") first = false;
			
			// The next row is lined up with this Rule2 child's world height, which chains the rows
			// downwards.
			itemPrev = itemNext.transform.Find("Rule2").gameObject;
			itemPrev.renderer.enabled = false;
			
			bb = (UIButton)itemNext.transform.Find("BtnBuy").gameObject.GetComponent(typeof(UIButton));
			// The buy argument is packed as type_cost_label, which RenderProducts and
			// OnClickProduct split on "_".
			bb.upArgument = node.GetValue("@type") + "_" + cost + "_" + label1;
			bb.outArgument = image;
			
			Transform bs = itemNext.transform.Find("BtnSelect");
			if(bs) ((UIButton)bs.gameObject.GetComponent(typeof(UIButton))).upArgument = label1;
		}
		
		// If there are items.
		if(itemNext && itemPrev) sp.InitSmooth(Camera.main, UIScrollPane.Axis.Vertical, new Vector2(0,  767-SingleTouch.Instance().GetCroppedPixels3()), new Vector2(0, Mathf.Abs(itemNext.transform.localPosition.y)+Mathf.Abs(itemPrev.transform.localPosition.y)));
	}
	
	
	/// <summary>
	/// Restyles the rows built by LoadProducts from PlayerPrefs; it runs on entry and after every
	/// purchase or character choice.
	/// </summary>
	public virtual void RenderProducts()
	{
		string type;
		int price;
		Color color;
		
		int coins = PlayerPrefs.GetInt("Coins");
		int slots = PlayerPrefs.GetInt("Slots");
		
		int index = 0;
		// index ends as the first empty slot number in 1..slots, or 0 when all owned slots are
		// filled.
		for(int i=1; i<=slots && index==0; i++)
		{
			type = PlayerPrefs.GetString("Slot_" + i);
			if(type == null || type == string.Empty || type.Length == 0) index = i;
		}
		
		Transform children;
		Transform objects;
		Transform transform;
		
		children = content.transform.Find("ScrollPane");
		foreach(object o in children)
		{
			objects = (o as Transform);
			
			UIButton btnBuy = (UIButton)objects.Find("BtnBuy").gameObject.GetComponent(typeof(UIButton));
			string[] args = btnBuy.upArgument.Split("_"[0]);
			type = args[0];
			price = int.Parse(args[1]);
			
			
			// Buying is dimmed to 0.25 alpha and its collider disabled when it costs more than the
			// balance, when it is a slot and 3 slots are owned, or when it is a non-character item
			// and no slot is free.
			if(price > coins || (type == "Slot" && slots >= 3) || (type != "Slot" && index == 0 && type != "Character"))
			{
				btnBuy.collider.enabled = false;
				color = btnBuy.renderer.material.color;
				color.a = 0.25f;
				btnBuy.renderer.material.color = color;
			}
			else
			{
				btnBuy.collider.enabled = true;
				color = btnBuy.renderer.material.color;
				color.a = 1;
				btnBuy.renderer.material.color = color;
			}
			
			
			if(type == "Slot")
			{
				// The slot number comes from the image name with "shopItems_slot" removed.
				int bID = int.Parse(btnBuy.outArgument.Replace("shopItems_slot", string.Empty));
				
				Vector3 pos = objects.localPosition;
				pos.x = 0;
				objects.localPosition = pos;
				
				// Only one slot offer stays at x 0 and the rest move 768 to the right: with 1 slot
				// owned, offer 2 is shown; with 2 or more, offer 3.
				if(slots >= 2)
				{
					if(bID != 3)
					{
						pos = objects.localPosition;
						pos.x = objects.localPosition.x+768;
						objects.localPosition = pos;
					}
				}
				else
				{
					if(bID != slots+1)
					{
						pos = objects.localPosition;
						pos.x = objects.localPosition.x+768;
						objects.localPosition = pos;
					}
				}
			}
			
			if(type == "Character")
			{
				TextMesh t = (TextMesh)objects.Find("Label1").gameObject.GetComponent(typeof(TextMesh));
				UIButton b = (UIButton)objects.Find("BtnSelect").gameObject.GetComponent(typeof(UIButton));
				
				// A character is owned when it is free or its type+label key is non-zero; owned
				// ones swap the buy button for a select button, marked selected when it matches
				// "Player".
				if(price == 0 || PlayerPrefs.GetInt(type + t.text) != 0)
				{
					btnBuy.collider.enabled = false;
					btnBuy.renderer.enabled = false;
					b.collider.enabled = true;
					b.renderer.enabled = true;
					
					if(PlayerPrefs.GetString("Player") == t.text) b.SetSelected(true);
					else b.SetSelected(false);
				}
				else
				{
					b.collider.enabled = false;
					b.renderer.enabled = false;
				}
			}
		}
		
		// Slots
		Transform slotsTransform = content.transform.Find("Slots");
		
		// Slot Backgrounds
		children = slotsTransform.Find("Backgrounds");
		foreach(object o in children)
		{
			transform = (o as Transform);
			// Child names are parsed as slot numbers; backgrounds up to the owned count are opaque
			// and the rest fade to 0.15.
			if(int.Parse(transform.gameObject.name) <= slots)
			{
				color = transform.gameObject.renderer.material.color;
				color.a = 1;
				transform.gameObject.renderer.material.color = color;
			}
			else
			{
				color = transform.gameObject.renderer.material.color;
				color.a = 0.15f;
				transform.gameObject.renderer.material.color = color;
			}
		}
		
		// Slot Items
		children = slotsTransform.Find("Powerups");
		foreach(object o in children)
		{
			transform = (o as Transform);
			
			type = PlayerPrefs.GetString("Slot_" + transform.gameObject.name);
			if(!string.IsNullOrEmpty(type) && type.Length != 0)
			{
				transform.gameObject.renderer.enabled = true;
				
				Texture2D texture = (Texture2D)Resources.Load("Powerups/Images/slot_" + type.ToLower(), typeof(Texture2D));
				transform.gameObject.renderer.material.mainTexture = texture;
				
				// Scale image to not go over maximum size.
				float scale = 1;
				Vector2 size = new Vector2(texture.width, texture.height);
				float maxSize = 86;
				
				// Only width is capped: a 172x100 texture gets scale 0.5 and becomes 86x50;
				// anything 86 wide or narrower keeps its pixel size.
				if(size.x > maxSize) scale = maxSize/size.x;
				transform.localScale = new Vector3(size.x*scale, size.y*scale, 1);
			}
			else transform.gameObject.renderer.enabled = false;
		}
		
		
		// Running this after every render shows any achievement queued by a purchase.
		OnPopupAchievementEarnedClosed();
	}
	
	
	public virtual void OnClickProduct(string value)
	{
		string[] args = value.Split("_"[0]);
		string type = args[0];
		// The balance is not checked here; buttons that cost more than it were disabled by
		// RenderProducts.
		int cost = int.Parse(args[1]);
		string name = args[2];
		int slots = PlayerPrefs.GetInt("Slots");
		
		if(type == "Slot" && slots >= 3) return;
		
		int sp = PlayerPrefs.GetInt("CoinsSpent")+cost;
		// The lifetime spent total is capped at 99999999 before the achievement check.
		if(sp > 99999999) sp = 99999999;
		PlayerPrefs.SetInt("CoinsSpent", sp);
		Achievements.Instance().CheckCoinsSpent(sp);
		
		int dest = PlayerPrefs.GetInt("Coins")-cost;
		PlayerPrefs.SetInt("Coins", dest);
		
		// The label then counts down to the new balance through AnimateCoins.
		targetCoinsDisplay = dest;
		sfxBuy.Play();
		
		if(type == "Slot")
		{
			StartCoroutine(GoogleAnalytics.Instance().Track("purchase"+type+cost, 1));
		
			PlayerPrefs.SetInt("Slots", slots+1);
			RenderProducts();
		}
		else if(type == "Character")
		{
			// Characters are marked owned under type+label and are not tracked in analytics.
			PlayerPrefs.SetInt(type + name, 1);
			RenderProducts();
		}
		else
		{
			StartCoroutine(GoogleAnalytics.Instance().Track("purchase"+type+cost, 1));
			
			string id;
			int index = 0;
			// Other item types go into the first empty slot, found the same way as in
			// RenderProducts.
			for(int i=1; i<=slots && index==0; i++)
			{
				id = PlayerPrefs.GetString("Slot_" + i);
				if(id == null || id == string.Empty || id.Length == 0)
				{
					index = i;
					break;
				}
			}

			PlayerPrefs.SetString("Slot_" + index, type);
			RenderProducts();
		}
	}
	
	
	public virtual void OnClickCharacter(string value)
	{
		Sound.Instance().sfxClickButton.Play();
		PlayerPrefs.SetString("Player", value);
		RenderProducts();
	}
	
	
	public virtual void AnimateCoins()
	{
		// The step is 60*deltaTime*max(1, gap*0.25): a gap of 400 gives 100 per frame at 60 frames
		// per second, shrinking as the gap closes.
		float acceleration = Mathf.Abs(currentCoinsDisplay-targetCoinsDisplay)*0.25f;
		if(acceleration < 1) acceleration = 1;
		currentCoinsDisplay = Mathf.MoveTowards(currentCoinsDisplay, targetCoinsDisplay, Time.deltaTime*60*acceleration);
		txtCoins.text = Math2.GetIntFormatted((int)currentCoinsDisplay);
	}
	
	
	public virtual void OnPopupAchievementEarnedClosed()
	{
		// Closes the current popup, then opens the achievement popup again while any remain
		// queued.
		Popups.Instance().Close(string.Empty);
		if(Achievements.Instance().GetAmountInQueue() != 0) Popups.Instance().Open("Popups/PopupAchievementEarned");
	}
	
	
	public virtual void OnClickBtnRedeemCode()
	{
		Popups.Instance().Open("Popups/PopupRedeemCode");
	}
} // class Shop
