/*
 * A lazily made singleton, kept across scene loads, that owns two child audio sources, one for
 * button clicks and a looping one for music. Awake creates both before it applies the saved
 * volumes, so those volumes have sources to land on.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sound : MonoBehaviour
{
	public AudioSource sfxClickButton;
	public AudioSource music;
	[System.NonSerialized]
	static private Sound instance;

	virtual public void Awake() {
		sfxClickButton = new GameObject("SfxClickButton").AddComponent<AudioSource>();
		sfxClickButton.transform.parent = transform;
		music = new GameObject("Music").AddComponent<AudioSource>();
		music.transform.parent = transform;
		music.loop = true;

		// Only saved volumes apply; an unsaved one keeps the full volume.
		if(PlayerPrefs.HasKey("Sfx")) SetVolume("Sfx", PlayerPrefs.GetFloat("Sfx"));
		if(PlayerPrefs.HasKey("Music")) SetVolume("Music", PlayerPrefs.GetFloat("Music"));
	}

	/************************************************************
	Called by the Options sliders with "Sfx" or "Music" and a value in 0..1.
	************************************************************/
	virtual public void SetVolume(string type, float value) {
		// Any other type is ignored, and the value is neither clamped nor saved here.
		if(type == "Sfx") sfxClickButton.volume = value;
		else if(type == "Music") music.volume = value;
	}

	static public Sound Instance() {
		if(instance == null) {
			instance = new GameObject("Sound").AddComponent<Sound>();
			DontDestroyOnLoad(instance);
		}

		return instance;
	}
}
