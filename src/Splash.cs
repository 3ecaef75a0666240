/*
 * Waits on the splash screen until advertisements have loaded and then loads the title scene.
 * Before that it may open a rate-this-game popup, which stops the scene load.
 */
using UnityEngine;
using System;
using System.Globalization;


[System.Serializable]
public class Splash : MonoBehaviour
{
	string selected;
	float time;


	public Splash() {
		selected = string.Empty;
	}
	
	
	public virtual void Awake()
	{
		Startup.Init();
	}

	
	public virtual void Update()
	{
		// selected is set once, so the decision below is made a single time.
		if(selected.Length > 0) return;
		
		if(time > 0)
		{
			time -= Time.deltaTime;
			if(time <= 0) time = 0; else return;
		}
		if(!Advertisements.Instance().loaded) return;
		
		selected = "Title";
		PopupRateThisGame ratePopup = null;
		
		if(PlayerPrefs.GetInt("NeverRate") == 0)
		{
			// A stored rated version equal to this number skips the prompt.
			int version = 5;
			if(PlayerPrefs.GetInt("LastRatedVersion") != version)
			{
				string startDate = PlayerPrefs.GetString("DateSinceRatingPrompt");
				string endDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);
				int launches = PlayerPrefs.GetInt("LaunchesSinceRatingPrompt")+1;
				int count = 3;
				// Launches are counted up to a cap of 3.
				if(launches > count) launches = count;
				
				// Dates are kept in the invariant culture. One that does not read back (none stored,
				// or saved in another format) starts the count again from now.
				DateTime start;
				if(!DateTime.TryParse(startDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
				{
					start = DateTime.Now;
					PlayerPrefs.SetString("DateSinceRatingPrompt", endDate);
				}
				int diff = (int)Mathf.Round((float)(DateTime.Parse(endDate, CultureInfo.InvariantCulture)-start).TotalDays);
				// The prompt needs at least 3 launches, at least one day since the last prompt,
				// and a network connection; showing it resets both counters.
				if(launches >= count && diff >= 1 && Application.internetReachability != NetworkReachability.NotReachable)
				{
					PlayerPrefs.SetString("DateSinceRatingPrompt", endDate);
					PlayerPrefs.SetInt("LaunchesSinceRatingPrompt", 0);
					
					ratePopup = (PopupRateThisGame)Popups.Instance().Open("Popups/PopupRateThisGame").GetComponent(typeof(PopupRateThisGame));
					ratePopup.SetVersion(version);
				}
				else PlayerPrefs.SetInt("LaunchesSinceRatingPrompt", launches);
			}
		}
		
		// While the rate popup is open the scene stays, because selected now blocks Update.
		if(ratePopup) return;
		
		Scenes.Instance().LoadScene(selected);
	}
	
	
	public virtual void OnClick(string target)
	{
		if(target == "BtnBack") Application.Quit();
	}
} // class Splash
