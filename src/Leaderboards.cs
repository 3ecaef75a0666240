using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Leaderboards : MonoBehaviour
{
	/// <summary>
	/// The real time that the running download started; 0 when none runs.
	/// </summary>
	public float connection;
	public ScoreData[] globalScores = new ScoreData[0];
	/// <summary>
	/// The server's reply as it came: rows of "NAME,SCORE", "none" for an empty board, or empty
	/// when the download failed.
	/// </summary>
	public string globalScoresRaw = string.Empty;
	[System.NonSerialized]
	static private Leaderboards instance;

	/************************************************************
	Downloads the "Game" or "Monthly" board.
	************************************************************/
	virtual public IEnumerator LoadGlobalScores(string category) {
		globalScores = new ScoreData[0];
		globalScoresRaw = string.Empty;

		if(Application.internetReachability == NetworkReachability.NotReachable) yield break;

		connection = Time.realtimeSinceStartup;
		// Zero means idle, so a start time of exactly 0 is nudged to 0.010.
		if(connection == 0) connection = 0.010f;

		WWW www = new WWW(Services.host + "leaderboards/" + category + Services.GetNoCache());
		yield return www;

		if(string.IsNullOrEmpty(www.error)) globalScoresRaw = www.text.Trim();

		List<ScoreData> scores = new List<ScoreData>();
		if(globalScoresRaw != "none") {
			foreach(string line in globalScoresRaw.Split('\n')) {
				string[] row = line.Trim().Split(',');
				if(row.Length < 2) continue;
				ScoreData score = new ScoreData();
				score.player = row[0];
				score.score = float.Parse(row[1], System.Globalization.CultureInfo.InvariantCulture);
				scores.Add(score);
			}
		}
		globalScores = scores.ToArray();

		www.Dispose();
		connection = 0;
	}

	static public Leaderboards Instance() {
		if(instance == null) {
			instance = new GameObject("Leaderboards").AddComponent<Leaderboards>();
			DontDestroyOnLoad(instance);
		}

		return instance;
	}
}
