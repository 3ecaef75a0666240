/*
 * Serializable pair of a player name and a score, starting as an empty name and 0.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScoreData
{
	public string player = string.Empty;
	public float score;
}
