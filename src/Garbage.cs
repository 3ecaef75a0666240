/*
 * Deactivates each object handed to Add and holds it in a list, then destroys the whole batch when
 * Empty runs. Empty can be called directly, runs from OnLevelLoaded, or runs once more than 500
 * objects are held.
 */
using UnityEngine;

[System.Serializable]
public class Garbage : MonoBehaviour {
	private 	global::UnityScript.Lang.Array garbage;
	
	[System.NonSerialized]
	private static Garbage instance;
	
	public Garbage() {
		garbage = new global::UnityScript.Lang.Array();
	}
	
	public virtual void  OnLevelLoaded(int level){
		Empty();
	}
	
	public virtual void  Add(GameObject obj){
		if  ((obj == null))
		{
			return;
		}
		// The object disappears at once, while its Destroy waits for the next Empty.
		obj.SetActiveRecursively(false);
		garbage.Push(obj);
		if  ((garbage.length > 500))
		{
			Empty();
		}
	}
	
	public virtual void  Empty(){
		GameObject[] objs = (GameObject[])garbage.ToBuiltin(typeof(GameObject));
		for (int i = 0; (i < objs.Length); i++)
		{
			// Entries already destroyed elsewhere compare equal to null under Unity's equality and
			// are skipped.
			if  ((objs[i] != null))
			{
				Object.Destroy(objs[i]);
			}
		}
		garbage = new global::UnityScript.Lang.Array();
	}
	
	public static Garbage Instance(){
		if  ((instance == null))
		{
			instance = (Garbage)new GameObject("Garbage").AddComponent(typeof(Garbage));
		}
		return instance;
	}
}
