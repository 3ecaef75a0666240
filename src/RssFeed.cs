/*
 * Fills this object's TextMesh with up to three item titles from the news feed on the game server.
 * LoadFeed is a coroutine and has to be started with StartCoroutine; the text is blanked before
 * any check, so an old feed never stays on screen.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RssFeed : MonoBehaviour
{
	/************************************************************
	Downloads the news feed and shows the titles of its newest items, one per line.
	Offline, or when the download fails, the feed stays blank.
	************************************************************/
	virtual public IEnumerator LoadFeed() {
		TextMesh text = GetComponent<TextMesh>();
		text.text = string.Empty;

		if(Application.internetReachability == NetworkReachability.NotReachable) yield break;

		WWW www = new WWW(Services.host + "rss/news.xml" + Services.GetNoCache());
		yield return www;

		if(string.IsNullOrEmpty(www.error)) {
			XMLNode xml = new XMLParser().Parse(www.text);
			XMLNodeList items = xml.GetNodeList("rss>0>channel>0>item");
			// A feed lists its newest items first.
			string feed = string.Empty;
			// E.g. a five-item feed shows items 0, 1 and 2 on three lines; a null list writes
			// nothing.
			for(int i = 0; items != null && i < items.length && i < 3; i++) {
				if(i > 0) feed += "\n";
				feed += (items[i] as XMLNode).GetValue("title>0>_text");
			}
			text.text = feed;
		}

		www.Dispose();
	}
}
