using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 1591

/// <summary>
/// The received message send from HTML.
/// </summary>
public struct UniWebViewMessage {
	
	/// <summary>
	/// The raw message, which is the complete URL string.
	/// </summary>
	/// <value>The URL.</value>
	public string rawMessage { get; private set; }
	
	/// <summary>
	/// The scheme, defined by js in web page.
	/// </summary>
	/// <value>The scheme.</value>
	public string scheme { get; private set; }
	
	/// <summary>
	/// The path, defined be js in web page.
	/// </summary>
	/// <value>The path.</value>
	public string path { get; private set; }

	/// <summary>
	/// The dictionary of the args, defined by js as query string.
	/// </summary>
	/// <value>The arguments.</value>
	public Dictionary<string, string> args { get; private set; }

	public UniWebViewMessage(string rawMessage) {
		this.rawMessage = rawMessage;
		string[] loc = rawMessage.Split(new string [] { "://" }, 2, System.StringSplitOptions.None);
		if (loc.Length >= 2) {
			scheme = loc[0];
			string pathAndQuery = string.Empty;
			for (int i=1; i<loc.Length; i++) {
				pathAndQuery += loc[i];
			}
			// Only the text between the first and second '?' is read as the query; trailing
			// slashes are cut from the path.
			string[] pq = pathAndQuery.Split("?"[0]);
			path = pq[0].TrimEnd(new char[]{'/'});
			args = new Dictionary<string, string>();
			if (pq.Length > 1) {
				string[] pair = pq[1].Split("&"[0]);
				foreach (string q in pair) {
					string[] kv = q.Split("="[0]);
					// A pair without '=' is skipped, text after a second '=' is lost, a repeated
					// key keeps its last value, and only values are unescaped.
					if (kv.Length > 1) {
						args[kv[0]] = WWW.UnEscapeURL(kv[1]);
					}
				}
			}
		} else {
			// Without "://", scheme, path and args stay null.
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
}
