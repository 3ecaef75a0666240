/*
 * Downloads jumbotron advertisement images from Services.host into slots 1 and 2, one request at a
 * time, and leaves slot 0 as set. Update watches the pending request and abandons it after three
 * seconds of real time or when the network is lost. loaded turns true when a request is abandoned
 * or when all downloads finish. GetLoadingWebAdvertisementIndex hands out slots 1 and 2 in turn,
 * and the instance persists across scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Advertisements : MonoBehaviour
{
	public bool loaded;
	/// <summary>
	/// Real time at which the pending request started; 0 means no request is pending.
	/// </summary>
	private float connection;
	public Texture2D[] jumbotron = new Texture2D[3];
	private int loadingWebAdvertisementIndex = 1;
	[System.NonSerialized]
	static private Advertisements instance;

	virtual public void Awake() {
		StartCoroutine(LoadJumbotron());
	}

	virtual public void Update() {
		if(connection != 0) {
			if(Application.internetReachability == NetworkReachability.NotReachable) connection = 0;
			else if(Time.realtimeSinceStartup >= connection + 3) connection = 0;
			if(connection == 0) loaded = true;
		}
	}

	IEnumerator LoadJumbotron() {
		for(int i = 1; i < jumbotron.Length; i++) {
			if(Application.internetReachability == NetworkReachability.NotReachable) continue;

			connection = Time.realtimeSinceStartup;
			// Keeps a request that starts at time 0 from looking idle.
			if(connection == 0) connection = 0.010f;

			string path = Services.host + "ingameads/jumbotron_ad" + i + ".png" + Services.GetNoCache();
			WWW www = new WWW(path);
			yield return www;

			// connection is 0 here if Update already timed out the request, so a late response is
			// dropped.
			// Each read of www.texture makes a new texture, so it is read once and destroyed after.
			Texture2D downloaded = (connection != 0 && www != null && string.IsNullOrEmpty(www.error)) ? www.texture : null;
			if(downloaded && Textures.IsTextureValid(downloaded)) {
				// Rebuilt as an RGB24 texture without mipmaps from the raw bytes.
				Texture2D texture = new Texture2D(downloaded.width, downloaded.height, TextureFormat.RGB24, false);
				texture.LoadImage(www.bytes);
				jumbotron[i] = texture;
			}
			if(downloaded) Destroy(downloaded);

			connection = 0;

			if(www != null) {
				www.Dispose();
				www = null;
			}
		}

		loaded = true;
	}

	virtual public int GetLoadingWebAdvertisementIndex() {
		int current = loadingWebAdvertisementIndex;
		loadingWebAdvertisementIndex++;
		// Calls return 1, 2, 1, 2 and so on.
		if(loadingWebAdvertisementIndex > 2) loadingWebAdvertisementIndex = 1;
		return current;
	}

	static public Advertisements Instance() {	
		if(instance == null) {
			instance = new GameObject("Advertisements").AddComponent<Advertisements>();
			DontDestroyOnLoad(instance);
		}
		
		return instance;
	}
}
