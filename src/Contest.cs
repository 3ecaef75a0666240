using System;
using UnityEngine;

[System.Serializable]
public class Contest : MonoBehaviour
{
	/// <summary>
	/// Names this install to the contest server; made once and kept in PlayerPrefs.
	/// </summary>
	public string key = string.Empty;
	/// <summary>
	/// The banner of a running contest, empty when none runs.
	/// </summary>
	public string currentContest = string.Empty;
	[System.NonSerialized]
	static private Contest instance;

	virtual public void Awake() {
		if(!PlayerPrefs.HasKey("ContestKey")) PlayerPrefs.SetString("ContestKey", Guid.NewGuid().ToString("N"));
		key = PlayerPrefs.GetString("ContestKey");
	}

	static public Contest Instance() {
		if(instance == null) {
			instance = new GameObject("Contest").AddComponent<Contest>();
			DontDestroyOnLoad(instance);
		}

		return instance;
	}
}
