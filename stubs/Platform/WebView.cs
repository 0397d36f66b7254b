// Stand-ins for WebViewObject (gree/unity-webview) and WebView, the game's native web-view bridge built on it. Headless:
// there is no page to show, so loading, margins and visibility change nothing and no script runs. The view holds the
// handlers the game adds for the page's commands, one table for the native bridge whichever view they were added on (a
// second handler for one command replaces the first); CallFromJS, the call the native side makes when a page sends a
// command, hands its parameters to that handler.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>
	/// Runs no script in this stub, unlike unity-webview, which evaluates the JavaScript in the
	/// loaded page.
	/// </summary>
	public void EvaluateJS(string js)
	{
	}
}

public class WebView : WebViewObject
{
	private static WebView sInstance = null;

	private static Dictionary<string, Action<Hashtable>> sHandlers = new Dictionary<string, Action<Hashtable>>();

	/** The one web view: the one created last, or a new one when there is none. */
	public static WebView SharedInstance()
	{
		if (sInstance == null) {
			new GameObject("WebView").AddComponent<WebView>();
		}
		return sInstance;
	}

	public static string GetUserAgent()
	{
		return "Mozilla/5.0 (" + Environment.OSVersion + ") WebView";
	}

	void Awake()
	{
		sInstance = this;
	}

	public void AddHandler(string command, Action<Hashtable> handler)
	{
		sHandlers[command] = handler;
	}

	/** A page's command as JSON {"command": name, "params": {...}}, its values decoded the MiniJSON way. */
	public void CallFromJS(string message)
	{
		Hashtable tMessage = MiniJSON.JsonDecode(message) as Hashtable;
		Action<Hashtable> tHandler;
		if (tMessage != null && tMessage["command"] is string && sHandlers.TryGetValue((string)tMessage["command"], out tHandler)) {
			tHandler((tMessage["params"] as Hashtable) ?? new Hashtable());
		}
	}

	public void LoadURL(string url)
	{
	}

	public void SetResponse(string baseUrl, string html, string mimeType, string encoding, Action<string> onNavigate)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visibility)
	{
	}

	public void AddView()
	{
	}

	public void RemoveFromSuperview()
	{
	}

	public void Destroy()
	{
		sHandlers.Clear();
		if (sInstance == this) {
			sInstance = null;
		}
	}
}
