/*
 * Plain serializable record of one achievement's type, goal, coin reward, labels, description and
 * image name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public string type = string.Empty;
	public float goal;
	public int reward;
	public string label1 = string.Empty;
	public string label2 = string.Empty;
	public string description = string.Empty;
	public string image = string.Empty;
}
