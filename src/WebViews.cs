/*
 * Opens web pages by handing an address to the platform's URL opener, either as given or as a file
 * address under the app's Resources folder; one instance is made on first request and kept across
 * scene loads.
 */
using System;
using System.IO;
using UnityEngine;

[System.Serializable]
public class WebViews : MonoBehaviour
{
	[System.NonSerialized]
	static private WebViews instance;

	virtual public void OpenWebView(string url) {
		Application.OpenURL(url);
	}

	/************************************************************
	Opens a page that ships in the Resources folder, e.g. "WebViews/coltspromotion/terms.htm".
	************************************************************/
	virtual public void OpenLocalWebView(string path) {
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		Application.OpenURL("file://" + Path.GetFullPath(file));
	}

	static public WebViews Instance() {
		if(instance == null) {
			instance = new GameObject("WebViews").AddComponent<WebViews>();
			DontDestroyOnLoad(instance);
		}

		return instance;
	}
}
