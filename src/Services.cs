/*
 * Holds the game server's base address and makes cache-busting suffixes, as a query or as a path
 * part, from the clock plus a per-run call counter.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Services : MonoBehaviour
{
	/// <summary>
	/// The game's server.
	/// </summary>
	static public string host = "http://game-service.example/";
	[System.NonSerialized]
	static private int requests;

	/************************************************************
	A query suffix that differs on every call, so no cache answers the request.
	************************************************************/
	static public string GetNoCache() {
		return "?nocache=" + GetNumber();
	}

	/************************************************************
	The same as a path part, for addresses that take no query.
	************************************************************/
	static public string GetNoCache2() {
		return "/" + GetNumber();
	}

	static private string GetNumber() {
		requests++;
		// The counter keeps calls within one clock tick apart: two calls at tick T with the
		// counter at 0 give T+1 and T+2.
		return (DateTime.Now.Ticks + requests).ToString();
	}
}
